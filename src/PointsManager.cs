/*
 * Counts points, shows them as text and pulses the text scale on each new point. Start caches the
 * scales, subscribes to level loading and turns Update off, and AddPoint restarts the pulse.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointsManager : MonoBehaviour {
  static PointsManager instance;
  public AnimationCurve animCurve;
  public Text pointTxt;
  Transform pointTxtTrans;

  Vector3 scale0;
  Vector3 scale1;

  /// <summary>
  /// Get the PointsManager instance
  /// </summary>
  public static PointsManager Instance {
    get {
      if (instance == null) {
        instance = (PointsManager)FindObjectOfType(typeof(PointsManager));
      }

      return instance;
    }
  }

  public int points;

  void Start() {
    pointTxtTrans = pointTxt.transform;

    scale0 = pointTxtTrans.localScale;
    scale1 = scale0 * 2;

    LevelManager.Instance.OnLevelLoadStarts += HandleLevelStartLoading;
    pointTxt.text = string.Empty;
    enabled = false;
  }

  void HandleLevelStartLoading() {
    // Points carry over between chunks and reset only when chunk 0 starts loading.
    if (LevelManager.currentLevelChunkID == 0) {
      points = 0;
      pointTxt.text = string.Empty;
    }

    enabled = false;
  }

  public void AddPoint() {
    points += 1;
    pointTxt.text = points.ToString();
    factor = 0f;
    enabled = true;
  }

  float factor;
  float speed = 1.5f;
  void Update() {
    // Disabling takes effect after this frame, so the frame that sees factor over 1 still sets the
    // scale; at speed 1.5 the pulse lasts about 0.67 unscaled seconds.
    if (factor > 1) {
      enabled = false;
    }

    pointTxtTrans.localScale = Vector3.Lerp(scale0, scale1, animCurve.Evaluate(factor));
    factor += Time.unscaledDeltaTime * speed;
  }
}
