/*
 * Plays a fireworks sound chosen by level chunk, then switches on its child particle objects one
 * at a time in random order. Awake collects all the children and hides them.
 */
using UnityEngine;
using System.Collections;

public class PlatformParticles : MonoBehaviour {
  GameObject[] particlesObjs;
	
  void Awake() {
    particlesObjs = new GameObject[transform.childCount];
    for (int i = 0; i < particlesObjs.Length; i++) {
      particlesObjs[i] = transform.GetChild(i).gameObject;
      particlesObjs[i].SetActive(false);
    }
  }

  public void ShowParticles() {
    if (LevelManager.currentLevelChunkID < 3) {
      // Chunks 0 and 2 use fireworks1 at 0.8; chunk 1 and every chunk from 3 up use fireworks2.
      switch (LevelManager.currentLevelChunkID % 2)
      {
        case 0:
          FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.fireworks1, 0.8f);
          break;
        case 1:
          FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.fireworks2);
          break;
      }
    } else {
      FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.fireworks2);
    }

    StartCoroutine(ShowParticlesCor());
  }

  IEnumerator ShowParticlesCor() {
    for (int i = 0; i < particlesObjs.Length; i++) {
      // Draws again until it hits a child that is still hidden, so each child is shown once; with
      // 5 children the sequence takes 1 real second.
      int rng = Random.Range(0, particlesObjs.Length);
      while (particlesObjs[rng].activeSelf) {
        rng = Random.Range(0, particlesObjs.Length);
      }

      particlesObjs[rng].SetActive(true);

      yield return new WaitForSecondsRealtime(0.2f);
    }
  }
}
