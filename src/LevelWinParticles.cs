/*
 * Plays every child particle system when Show is called, at most once per level load: Show clears
 * allowShow, and LevelManager's OnLevelLoadIsDone sets it again. Start also logs the text of each
 * Text found under this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelWinParticles : MonoBehaviour {

	private static LevelWinParticles instance;

	public static LevelWinParticles Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<LevelWinParticles> ();
			}
			return instance;
		}
	}

	ParticleSystem[] particles;

	// Use this for initialization
	void Start () {
		List<Text> lobjsText = UnityProxy.FindComponents<Text>(gameObject);
		foreach (Text textScript in lobjsText)
		{
			Debug.Log("level win : "+textScript.text);
		}

		particles = GetComponentsInChildren<ParticleSystem>();
		LevelManager.Instance.OnLevelLoadIsDone+=HandleLevelLoadIsDone;
	}

	void HandleLevelLoadIsDone ()
	{
		allowShow = true;
	}

	bool allowShow = true;

	public void Show(){
		if (allowShow) {
			allowShow = false;
			for (int i = 0; i < particles.Length; i++) {
				particles [i].Play ();
			}
		}
	}

}
