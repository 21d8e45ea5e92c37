/*
 * Animates a text-and-image popup: it rises by deltaY while growing from scale0 to scale1, then
 * fades and moves to scale2 before hiding itself. Init must run once to cache components, colors
 * and positions, and Show then restarts the animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class NearMissTxtAnim : MonoBehaviour {
  public float speed = 1.2f;
  public float deltaY = 800;

  private Transform trans;
  private float lerpFactor;
  private Image image;
  private Text text;
  private Color imageC0, imageC1;
  private Color textC0, textC1;
  private Vector3 showPos0, showPos1;
  public Vector3 scale0, scale1, scale2;

  public void Init() {
    trans = transform;
    image = GetComponentInChildren<Image>();
    text = GetComponentInChildren<Text>();

    imageC1 = image.color;
    imageC0 = imageC1;
    imageC0.a = 0;

    textC1 = text.color;
    textC0 = textC1;
    textC0.a = 0;

    showPos0 = trans.localPosition;
    showPos1 = showPos0;
    showPos1.y += deltaY;

    gameObject.SetActive(false);
  }

  void Update() {
      if (lerpFactor < 1) {
        // Easing toward 1.01 rather than 1 lets lerpFactor actually pass 1 and end this phase;
        // this uses scaled Time.deltaTime.
        lerpFactor = Mathf.Lerp(lerpFactor, 1.01f, Time.deltaTime * speed);

        trans.localPosition = Vector3.Lerp(showPos0, showPos1, lerpFactor);
        trans.localScale = Vector3.Lerp(scale0, scale1, lerpFactor);
      } else {
      lerpFactor = Mathf.Lerp(lerpFactor, 3.01f, Time.deltaTime * speed);

      // Lerp clamps its t, so the image fades over factors 1.5 to 2.5 while text and scale change
      // over 2 to 3; the object hides once past 3.
      if (lerpFactor > 1.5f) {
        image.color = Color.Lerp(imageC1, imageC0, lerpFactor - 1.5f);
        text.color = Color.Lerp(textC1, textC0, lerpFactor - 2f);
        trans.localScale = Vector3.Lerp(scale1, scale2, lerpFactor - 2f);
      }

      if (lerpFactor > 3f) {
        gameObject.SetActive(false);
      }
    }
  }

  public void Show() {
    trans.localPosition = showPos0;
    trans.localScale = scale0;
    image.color = imageC1;
    text.color = textC1;

    lerpFactor = 0;
    gameObject.SetActive(true);
  }
}
