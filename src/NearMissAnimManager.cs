/*
 * Plays near-miss feedback: a random horn sound, then, after a short real-time delay, a floating
 * text from a small pool and a near-miss credit to the currency manager. Start builds the pool
 * from firstObject and its clones, which share its parent and local position, and initializes each
 * entry. ShowNearMiss and CancelNearMiss both stop any pending delayed show, so only the latest
 * call can still take effect.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class NearMissAnimManager : MonoBehaviour {
  private static NearMissAnimManager instance;

  public GameObject firstObject;
  NearMissTxtAnim[] txtsBufor;
  public int buforLength = 1;
  int buforIndex = 0;

  /// <summary>
  /// Get the NearMissAnimManager instance
  /// </summary>
  public static NearMissAnimManager Instance {
    // The instance is found lazily by a scene search; this logs an error and returns null when
    // none exists.
    get {
      if (!instance) {
        instance = FindObjectOfType(typeof(NearMissAnimManager)) as NearMissAnimManager;
        if (!instance) {
          Debug.LogError("[GalmeLor] NearMissAnimManager not found!");
        }
      }
      return instance;
    }
  }


  // Use this for initialization
  void Start () {
    var texts = UnityProxy.FindComponents<Text>(gameObject);
    if (texts != null)
      LanguageHelper.AddonTMPUGUI(texts);

    Transform parent = firstObject.transform.parent;

    txtsBufor = new NearMissTxtAnim[buforLength];
    Vector3 localPos = Vector3.zero;
    for (int i = 0; i < txtsBufor.Length; i++) {
      if (i == 0) {
        txtsBufor[i] = firstObject.GetComponent<NearMissTxtAnim>();
        localPos = txtsBufor[i].transform.localPosition;
      } else {
        GameObject instObj = Instantiate(firstObject);
        txtsBufor[i] = instObj.GetComponent<NearMissTxtAnim>();
        txtsBufor[i].transform.parent = parent;
        txtsBufor[i].transform.localPosition = localPos;
      }
    }

    // Each Init caches its start state and hides the object until Show.
    for (int i = 0; i < txtsBufor.Length; i++) {
      txtsBufor[i].Init();
    }
  }

  NearMissTxtAnim GetTxtAnim() {
    // Round-robin: with buforLength 3 the calls return entries 0, 1, 2, 0 and so on, and a reused
    // entry restarts its animation.
    if (buforIndex >= txtsBufor.Length) {
      buforIndex = 0;
    }

    return txtsBufor[buforIndex++];
  }

  public void ShowNearMiss() {
    StopAllCoroutines();

    // Random.Range with int bounds excludes the maximum, so this picks 0, 1 or 2.
    switch (Random.Range(0, 3)) {
      case 0:      FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.trainHorn1, 0.1f); break;
      case 1:      FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.trainHorn2, 0.1f); break;
      case 2:      FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.trainHorn3, 0.15f); break;
    }

    StartCoroutine(ShowNearMissCor());
  }

  IEnumerator ShowNearMissCor() {
    yield return new WaitForSecondsRealtime(0.1f);
    GetTxtAnim().Show();
    CurrencyManager.Instance.AddNearMiss();
  }

  /// <summary>
  /// Stopping within the 0.1 s delay prevents both the text and the currency credit.
  /// </summary>
  public void CancelNearMiss() {
    StopAllCoroutines();
  }
}
