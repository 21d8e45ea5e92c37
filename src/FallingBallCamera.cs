/*
 * Drives the camera from a small state machine: LevelManager and GameManager events set State and
 * the follow target, and LateUpdate eases the camera toward an offset of that target each frame.
 * Offsets, rotations and smoothing speeds come from deltaPos, deltaRot and stateSpeed, indexed by
 * the State value. A platform transition holds the camera still for transitCameraDelay and then
 * follows with a speed that keeps growing. A win flies the camera to a point above the scene
 * center and tilts it to look straight down.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using System;

public class FallingBallCamera : MonoBehaviour 
{
	
	public bool showDebug = false;

	public float speed = 4f;
	public float transitCameraSpeedAcceleration = 4f;
	public float transitCameraDelay = 1f;

	public float winStartRotSpeed = 50;
	public float winRotSpeedDeceleration = 5;
	public float winRotSpeedMin = 5;

	private Transform trans;
	public Transform targetTrans;

	private float currentSpeed;

	public float fogStart;
	public float fogEnd;
	public float fogStartGameWin;
	public float fogEndGameWin;
	
	public bool SET_POS = true;
	public bool SET_ROT = true;

	private Vector3 startPos;
	private float startSpeed;

	/// <summary>
	/// Enum order matters: values are cast to int to index deltaPos, deltaRot and stateSpeed, so
	/// transitToNextChunk reads element 4 and those arrays need at least five entries.
	/// </summary>
	public enum State {
		mainMenu,
		gamePlay,
		gameOver,
		gameWin,
		transitToNextChunk
	}
	public State state;

	public Vector3[] deltaPos;
	public Vector3[] deltaRot;

	public float[] stateSpeed;

	private float transitCameraSpeed;

	private bool canShowDimmer = false;

	private Quaternion quaternionDelta;

	private float transitionSpeedMultiplier;
	private Transform transitionTargetTransform;

	public void SetMinPosY(float posY) {
	}

	void Start() {
		var textComponents = UnityProxy.FindComponents<Text> (this.gameObject);
		if (textComponents != null) {
			LanguageHelper.AddonTMPUGUI (textComponents);
		}
		startSpeed = speed;
		trans = this.transform;
		// Cleared so that LateUpdate only handles the win case until HandleLevelLoadIsDone
		// supplies a target.
		targetTrans = null;

		startPos = trans.position;

		LevelManager.Instance.OnLevelLoadStarts += HandleLevelLoadStarts;
		LevelManager.Instance.OnLevelLoadIsDone += HandleLevelLoadIsDone;
		LevelManager.Instance.OnLevelNextChunk += HandleLevelNextChunk;

		GameManager.Instance.OnGameOver += HandleGameOver;
		GameManager.Instance.OnGameWin += HandleGameWin;
		GameManager.Instance.OnGameRun += HandleLevelRun;

		GameManager.Instance.OnStartTransitToAnotherPlatform += HandleStartTransitionToAnotherPlatform;
		GameManager.Instance.OnEndTransitToAnotherPlatform += HandleEndTransitionToAnotherPlatform;

		currentSpeed = speed;

		quaternionDelta = Quaternion.Euler (-15f, 0f, 0f);

		state = State.mainMenu;
	}

	void OnDestroy() {
		if (GameManager.Instance != null) {
			GameManager.Instance.OnGameOver -= HandleGameOver;
			GameManager.Instance.OnGameWin -= HandleGameWin;
			GameManager.Instance.OnGameRun -= HandleLevelRun;
			
			GameManager.Instance.OnStartTransitToAnotherPlatform -= HandleStartTransitionToAnotherPlatform;
			GameManager.Instance.OnEndTransitToAnotherPlatform -= HandleEndTransitionToAnotherPlatform;
		}

		if (LevelManager.Instance != null) {
			LevelManager.Instance.OnLevelLoadStarts -= HandleLevelLoadStarts;
			LevelManager.Instance.OnLevelLoadIsDone -= HandleLevelLoadIsDone;
			LevelManager.Instance.OnLevelNextChunk -= HandleLevelNextChunk;
		}

	}
	
	private void HandleStartTransitionToAnotherPlatform() {
		if (showDebug) {
			Debug.LogError ("Camera :: HandleStartTransitionToAnotherPlatform");
		}
		// Prefers the upcoming platform's target and falls back to the current one when there is
		// none.
		if (CarsCannon.Instance.NextCameraTarget != null) {
			targetTrans = CarsCannon.Instance.NextCameraTarget;
		} else {
			targetTrans = CarsCannon.Instance.CurrentCameraTarget;
		}
		state = State.transitToNextChunk;
		// Seeds the accelerating transit speed from the transit state's entry. LateUpdate then
		// adds transitCameraSpeedAcceleration per real second, so with 4 the smoothing factor
		// grows by 4 each second.
		transitCameraSpeed = stateSpeed [(int) (state)];
		StartCoroutine (TransitionCor ());
	}

	private IEnumerator TransitionCor () {
		SET_POS = false;
		SET_ROT = false;
		// The wait is in real time, so the pause lasts transitCameraDelay seconds even when
		// Time.timeScale is changed or zero.
		yield return new WaitForSecondsRealtime (transitCameraDelay);
		SET_POS = true;
		SET_ROT = true;
	}

	private void HandleEndTransitionToAnotherPlatform() {
		if (showDebug) {
			Debug.LogError ("Camera :: HandleEndTransitionToAnotherPlatform");
		}

		targetTrans = CarsCannon.Instance.CurrentCameraTarget;
		// Without a current target the state stays transitToNextChunk.
		if (targetTrans != null) {
			state = State.gamePlay;
		}
	}

	private void HandleLevelRun() {
		if (showDebug) {
			Debug.LogError ("Camera :: HandleLevelRun");
		}

		canShowDimmer = true;
		state = State.gamePlay;
		Camera.main.backgroundColor = FallingBallColorManager.Instance.FogColorGameplay ();
		RenderSettings.fogColor = FallingBallColorManager.Instance.FogColorGameplay ();
	}

	private void HandleLevelLoadStarts() {
		if (showDebug) {
			Debug.LogError ("Camera :: HandleLevelLoadStarts");
		}

		speed = startSpeed;
		// Re-arms the win guard so the next level can run its win sequence again.
		gameWin = false;
		RenderSettings.fogStartDistance = fogStart;
		RenderSettings.fogEndDistance = fogEnd;
	}

	private void HandleLevelLoadIsDone() {
		if (showDebug) {
			Debug.LogError ("Camera :: HandleLevelLoadIsDone");
		}

		targetTrans = CarsCannon.Instance.CurrentCameraTarget;
		state = State.mainMenu;
		Camera.main.backgroundColor = FallingBallColorManager.Instance.FogColorMainMenu ();
		RenderSettings.fogColor = FallingBallColorManager.Instance.FogColorMainMenu ();
	}

	private void HandleLevelNextChunk() {
		if (showDebug) {
			Debug.LogError ("Camera :: HandleLevelNextChunk");
		}
	}

	private void HandleGameOver() {
		if (showDebug) {
			Debug.LogError ("Camera :: HandleGameOver");
		}

		state = State.gameOver;
	}

	private bool gameWin = false;

	private void HandleGameWin() {
		if (showDebug) {
			Debug.LogError ("Camera :: HandleGameWin");
		}

		// Guards against repeated win events starting several GameWinCor coroutines.
		if (!gameWin) {
			gameWin = true;
			StartCoroutine (GameWinCor ());
		}
	}

	private IEnumerator GameWinCor() {
		yield return new WaitForSecondsRealtime (0.75f);
		gameWinTargetPos = CarsCannon.Instance.GetSceneCenterPos ();
		// Fixed height above the scene center from which the camera looks down.
		gameWinTargetPos.y = 360;

		RenderSettings.fogStartDistance = fogStartGameWin;
		RenderSettings.fogEndDistance = fogEndGameWin;

		CarsCannon.Instance.DisableRoadInForFirstPlatform ();

		state = State.gameWin;
		winRotEuler = trans.rotation.eulerAngles;
		// A pitch of 90 degrees points the camera straight down while keeping its current yaw and
		// roll.
		winRotEuler.x = 90f;
		// Random.Range(0, 2) with ints returns 0 or 1, so the factor is -1 or +1 and winRotY is
		// plus or minus winStartRotSpeed; with 50 it is -50 or 50.
		winRotY = winStartRotSpeed * (UnityEngine.Random.Range (0, 2) * 2 - 1);
		winRotYDelta = Mathf.Sign (winRotY);
	}

	private Vector3 gameWinTargetPos;

	private Vector3 winRotEuler;
	private float winRotY;
	private float winRotYDelta;

	/// <summary>
	/// Runs after every Update, so targets moved this frame are followed without lag. Each Lerp
	/// closes a fraction unscaledDeltaTime times speed of the remaining gap, an ease-out that
	/// ignores timeScale; at speed 4 and 0.016 s per frame the camera closes 6.4% of the gap.
	/// </summary>
	void LateUpdate () {

		// The win pose does not depend on targetTrans, so it is handled before the null check.
		if (state == State.gameWin) {
			trans.position = Vector3.Lerp (trans.position, gameWinTargetPos, Time.unscaledDeltaTime * stateSpeed [(int)state]);
			trans.rotation = Quaternion.Lerp (trans.rotation, Quaternion.Euler(winRotEuler), Time.unscaledDeltaTime * stateSpeed [(int)state]);
			return;
		}

		if (targetTrans == null)
			return;

		if (SET_POS) {
			// During a platform transition the growing transitCameraSpeed replaces the state
			// speed, so the camera catches up faster the longer the transition lasts.
			if (GameManager.Instance.transitionToAnotherPlatform) {

				trans.position = Vector3.Lerp (trans.position, targetTrans.TransformPoint (deltaPos [(int)state]), Time.unscaledDeltaTime * transitCameraSpeed);
				transitCameraSpeed += transitCameraSpeedAcceleration * Time.unscaledDeltaTime;
			} else {
				trans.position = Vector3.Lerp (trans.position, targetTrans.TransformPoint (deltaPos [(int)state]), Time.unscaledDeltaTime * stateSpeed [(int)state]);
			}
		}

		if (SET_ROT) {
			if (GameManager.Instance.transitionToAnotherPlatform) {
				// The per-state Euler offset is applied in the target's local frame because it
				// multiplies on the right.
				trans.rotation = Quaternion.Lerp (trans.rotation, targetTrans.rotation * Quaternion.Euler (deltaRot [(int)state]), Time.unscaledDeltaTime * transitCameraSpeed);
			} else {
				trans.rotation = Quaternion.Lerp (trans.rotation, targetTrans.rotation * Quaternion.Euler (deltaRot[(int) state]), Time.unscaledDeltaTime * stateSpeed [(int) state]);
			}
		}
	}
}
