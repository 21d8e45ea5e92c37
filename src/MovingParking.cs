/*
 * Moves the object back and forth between two local positions while the game runs, and swaps the
 * color of its second material as it passes a threshold. Start turns Update off, and Update only
 * starts again when the game-run event fires after Init has subscribed to it. Init must therefore
 * run first, since Update uses the transform, material and colors that Init caches.
 */
using UnityEngine;

public class MovingParking : MonoBehaviour {
  public Vector3 pos0 = new Vector3(0, 0, 0);
  public Vector3 pos1 = new Vector3(0, 0.049f, 0);
  public float speed = 1f;
  private float factor = 0f;
  private float targetFactor = 0f;

  private Transform trans;
  private Material myMat;
  private Color c0;
  private Color c1;
  private bool allowToSetC1;

  void Start() {
    enabled = false;
  }

  public void Init() {
    trans = transform;
    // Renderer.materials returns per-renderer instances, so recoloring slot 1 changes only this
    // object; c0 is taken from slot 0 and c1 from slot 1's starting color.
    myMat = GetComponent<Renderer>().materials[1];

    c0 = GetComponent<Renderer>().materials[0].color;
    c1 = myMat.color;
    allowToSetC1 = true;

    GameManager.Instance.OnGameRun += HandleGameRun;
  }

  void OnDestroy() {
    if (GameManager.Instance != null) {
      GameManager.Instance.OnGameRun -= HandleGameRun;
    }
  }

  void HandleGameRun() {
    enabled = true;
  }

  void Update() {
    // On reaching either end the target flips, which gives a ping-pong; with speed 1 each leg
    // takes one unscaled second.
    if (factor == targetFactor) {
      if (targetFactor == 1f) {
        targetFactor = 0;
      }
      else {
        targetFactor = 1;
      }
    }

    factor = Mathf.MoveTowards(factor, targetFactor, Time.unscaledDeltaTime * speed);
    trans.localPosition = Vector3.Lerp(pos0, pos1, factor);

    // The flag makes the color change only once per crossing of 0.2: slot 1 gets c1 going up past
    // 0.2 and c0 coming back below it.
    if (allowToSetC1) {
      if (factor > 0.2f) {
        allowToSetC1 = false;
        myMat.color = c1;
      }
    } else {
      if (factor < 0.2f) {
        allowToSetC1 = true;
        myMat.color = c0;
      }
    }
  }
}
