/*
 * Shows a name label with a flag sprite at a world position, and sizes its background from the
 * measured text width. Awake hides it, and InitLabel fills it, places it and shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerLabel : MonoBehaviour {
  public TextMesh text;
  public SpriteRenderer flagRenderer;
  public Transform bgSprite;

	void Start () {
        var texts = UnityProxy.FindComponents<Text>(gameObject);
        if (texts != null)
            LanguageHelper.AddonTMPUGUI(texts);
	}
	
  void Awake() {
    Disable();
  }

  public void InitLabel(string name, Sprite sprite, Vector3 pos) {
    pos.z += 0.2f;
    text.text = name;
    flagRenderer.sprite = sprite;
    transform.position = pos;

    Vector3 localPos = bgSprite.localPosition;
    // The background's x offset follows the text width, so a width of 2 puts it at x = -5.7.
    localPos.x = -7.7f + GetWidth(text);
    bgSprite.localPosition = localPos;

    gameObject.SetActive(true);
  }

  /// <summary>
  /// Sums each character's advance from the font at the mesh's size and style, skipping characters
  /// the font lacks, then scales the total by characterSize and 0.1.
  /// </summary>
  public static float GetWidth(TextMesh mesh) {
    float width = 0;
    string s = mesh.text;
    foreach (char c in s) {
      CharacterInfo info;
      if (mesh.font.GetCharacterInfo(c, out info, mesh.fontSize, mesh.fontStyle)) {
        width += info.advance;
      }
    }

    return width * mesh.characterSize * 0.1f;
  }

  public void Disable() {
    gameObject.SetActive(false);
  }
}
