/*
 * Builds a fixed ring of GameOverParticle components in Awake, with the given object in slot 0 and
 * clones in the rest, and hands them out in turn; SetSprite forwards one sprite to every slot.
 */
using UnityEngine;

public class FallingBallGameOverParticleManager : MonoBehaviour {

	private static FallingBallGameOverParticleManager instance = null;

	public GameObject firstGameObjectObject;

	public int buforLength = 20;

	private GameOverParticle[] gameOverParticleBufor;
	private int buforIndex;

	public static FallingBallGameOverParticleManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType <FallingBallGameOverParticleManager> ();
			}
			return instance;
		}
	}

	void Awake () {
		gameOverParticleBufor = new GameOverParticle[buforLength];
		for (int i = 0; i < gameOverParticleBufor.Length; i++) {
			if (i == 0) {
				gameOverParticleBufor [i] = firstGameObjectObject.GetComponent <GameOverParticle> ();
			} else {
				gameOverParticleBufor [i] = Instantiate (firstGameObjectObject).GetComponent <GameOverParticle> ();
			}
			gameOverParticleBufor [i].Init ();
		}
	}

	public GameOverParticle GetGameOverParticle() {
		// Wraps after the last slot, so with 20 slots the 21st call returns slot 0 again, whether
		// or not it is still in use.
		if (buforIndex >= gameOverParticleBufor.Length) {
			buforIndex = 0;
		}
		return gameOverParticleBufor [buforIndex++];
	}

	public void SetSprite(Sprite sprite) {
		for (int i = 0; i < gameOverParticleBufor.Length; i++) {
			gameOverParticleBufor [i].SetSprite (sprite);
		}
	}
}
