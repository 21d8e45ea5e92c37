/*
 * Animates the end-of-level tally by adding parked cars, then near misses, then coins into the
 * shared point total in steps of ten. Each step updates the score text and plays a sound whose
 * pitch rises. A second coroutine pulses the coin and score transforms while addingPoints is true,
 * then finishes the current pulse and plays a one-shot scale curve. After the counting, a new best
 * score is saved and announced, and on the first level the daily bonus is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ResultScreenAnim : MonoBehaviour {

	public Transform[] coinsTrans;
	public Transform[] scoreTrans;
	public UnityEngine.UI.Text coinsTxt;
	public UnityEngine.UI.Text scoreTxt;
	Vector3[] coinsTransScale0;
	Vector3[] scoreTransScale0;

	public AnimationCurve scaleUpAnim;
	public AnimationCurve scaleUpLoopAnim;

	public ResultPageParticleController resultScreenParticles;
	public GuiRectAnim bestScoreAnim;

	/// <summary>
	/// Shared between the two coroutines: the tally sets it to false, and the scale coroutine
	/// leaves its looping phase when it sees that.
	/// </summary>
	bool addingPoints=true;

	public void ShowAnim() {
		StartCoroutine (ShowAnimCor ());
	}

	IEnumerator ShowAnimCor() {
		bool showDailyReward = LevelManager.currentLevelID == 0; 
		bestScoreAnim.HideImmediately ();
		resultScreenParticles.Enable ();
		int misses = CurrencyManager.Instance.currentMisses;
		int cars = CarsCannon.Instance.GetParkedCars();
		int coins = CurrencyManager.Instance.currentCoins;
		float pitch = 0.9f;
		// Step size for every counter. For example, 23 parked cars add 10, 10, then 3 over three
		// ticks, leaving pitch at 0.9225.
		int interval = 10;
		addingPoints = true;

		StartCoroutine (AnimCoinsTransScale ());

		while (cars > 0) {
			if (cars < interval) {
				PointsManager.Instance.points += cars;
				cars = 0;
			} else {
				PointsManager.Instance.points += interval;
				cars -= interval;
			}
			scoreTxt.text = PointsManager.Instance.points.ToString ();
			FallingBallSfxManager.Instance.PlaySound (FallingBallSfxManager.ClipType.scoreUp, 0.5f, pitch);
			pitch += 0.0075f;
			// Realtime waits keep the tally running even when Time.timeScale is zero.
			yield return new WaitForSecondsRealtime (0.05f);
		}

		int disableAnimTrigger = 5 * interval;

		while (misses > 0) {
			if (misses < interval) {
				PointsManager.Instance.points += misses;
				misses = 0;
			} else {
				PointsManager.Instance.points += interval;
				misses -= interval;
			}
			// The pulse ends once the near misses and coins still to add come to 5 * interval or
			// less; with no near misses it ends when the counting does.
			if (addingPoints && misses + coins <= disableAnimTrigger) {
				addingPoints = false;
			}
			scoreTxt.text = PointsManager.Instance.points.ToString ();
			FallingBallSfxManager.Instance.PlaySound (FallingBallSfxManager.ClipType.scoreUp, 0.5f, pitch);
			pitch += 0.0075f;
			yield return new WaitForSecondsRealtime (0.05f);
		}

		while (coins > 0) {
			if (coins < interval) {
				PointsManager.Instance.points += coins;
				coins = 0;
			} else {
				PointsManager.Instance.points += interval;
				coins -= interval;
			}
			scoreTxt.text = PointsManager.Instance.points.ToString ();
			FallingBallSfxManager.Instance.PlaySound (FallingBallSfxManager.ClipType.scoreUp, 0.5f, pitch);
			pitch += 0.0075f;
			yield return new WaitForSecondsRealtime (0.05f);
		}
		addingPoints = false;

		// The best score is stored in PlayerPrefs with a default of 0, so any positive first total
		// counts as a new best.
		if (PlayerPrefs.GetInt("BestScore", 0) < PointsManager.Instance.points) {
			PlayerPrefs.SetInt ("BestScore", PointsManager.Instance.points);
			bestScoreAnim.Show (null);
		}
		if (showDailyReward) {
			DailyBonusManager.Instance.ShowDailyBonusAfterFirstLevel ();
		}

	}

	IEnumerator AnimCoinsTransScale() {
		// Rest scales are captured at the start of each run, and every frame multiplies them by a
		// curve value, so the curves hold relative scale.
		coinsTransScale0 = new Vector3[coinsTrans.Length];
		scoreTransScale0 = new Vector3[scoreTrans.Length];
		for (int i = 0; i < coinsTrans.Length; i++) {
			coinsTransScale0 [i] = coinsTrans [i].localScale;
		}
		for (int i = 0; i < scoreTrans.Length; i++) {
			scoreTransScale0 [i] = scoreTrans [i].localScale;
		}
		float scaleFactor = 0;
		float scaleSpeed = 1;
		// One loop cycle lasts a third of a second of unscaled time at scaleSpeed 1, and the
		// looping phase samples the curve at scaleFactor modulo that length.
		float loopAnimLengthInSec = 0.3333333333f;
		do {
			scaleFactor += Time.unscaledDeltaTime * scaleSpeed;
			for (int i = 0; i < coinsTrans.Length; i++) {
				coinsTrans[i].localScale = coinsTransScale0[i] * scaleUpLoopAnim.Evaluate (scaleFactor%loopAnimLengthInSec);
			}
			for (int i = 0; i < scoreTrans.Length; i++) {
				scoreTrans[i].localScale = scoreTransScale0[i] * scaleUpLoopAnim.Evaluate (scaleFactor%loopAnimLengthInSec);
			}
			yield return null;
		} while(addingPoints);

		// Reducing to the position within the current cycle lets the next phase finish that cycle
		// instead of jumping. For example, 0.5 s elapsed becomes about 0.167, and the phase runs
		// until 0.333.
		scaleFactor %= loopAnimLengthInSec;
		do {
			scaleFactor += Time.unscaledDeltaTime * scaleSpeed;
			for (int i = 0; i < coinsTrans.Length; i++) {
				coinsTrans[i].localScale = coinsTransScale0[i] * scaleUpLoopAnim.Evaluate (Mathf.Clamp01(scaleFactor));
			}
			for (int i = 0; i < scoreTrans.Length; i++) {
				scoreTrans[i].localScale = scoreTransScale0[i] * scaleUpLoopAnim.Evaluate (Mathf.Clamp01(scaleFactor));
			}
			yield return null;
		} while(scaleFactor<loopAnimLengthInSec);

		// The final phase plays scaleUpAnim once over one second, clamped so the last frame
		// samples exactly 1.
		scaleFactor = 0;
		do {
			scaleFactor += Time.unscaledDeltaTime * scaleSpeed;
			for (int i = 0; i < coinsTrans.Length; i++) {
				coinsTrans[i].localScale = coinsTransScale0[i] * scaleUpAnim.Evaluate (Mathf.Clamp01(scaleFactor));
			}
			for (int i = 0; i < scoreTrans.Length; i++) {
				scoreTrans[i].localScale = scoreTransScale0[i] * scaleUpAnim.Evaluate (Mathf.Clamp01(scaleFactor));
			}
			yield return null;
		} while(scaleFactor<1);
	}

}
