/*
 * Alternates two groups of images, first frame0 and then frame1, switching every frameInterval
 * seconds of unscaled time so the animation keeps running while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class HandAnim : MonoBehaviour {

	public float frameInterval = 0.33f;
	public Image[] frame0;
	public Image[] frame1;

	private bool bFrame1;
	private float nextFrameChange;

	// Use this for initialization
	void Start () {
		ChangeFrame ();
	}
	
	// Update is called once per frame
	void Update () {
		if (nextFrameChange < Time.unscaledTime) {
			ChangeFrame ();
		}
	}

	private void ChangeFrame(){
		if (bFrame1) {
			for (int i = 0; i < frame0.Length; i++) {
				frame0[i].enabled = false;
			}
			for (int i = 0; i < frame1.Length; i++) {
				frame1[i].enabled = true;
			}
		} else {
			for (int i = 0; i < frame0.Length; i++) {
				frame0[i].enabled = true;
			}
			for (int i = 0; i < frame1.Length; i++) {
				frame1[i].enabled = false;
			}
		}
		bFrame1 = !bFrame1;
		nextFrameChange = Time.unscaledTime + frameInterval;
	}

}
