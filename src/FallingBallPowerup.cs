/*
 * Moves a powerup along x and animates its first child. The 3D variant wraps from one edge to the
 * other and spins slowly. The 2D variant bounces between the edges, pulses its scale between 0.8
 * and 1 and spins at 70 degrees per second. Touching an object whose name contains Ball applies
 * the effect and deactivates the powerup.
 */
using UnityEngine;

public class FallingBallPowerup : MonoBehaviour {

	private Transform trans;
	private Vector3 currentPos;

	public float maxPosX = 11.6f;

	public float startSpeed = 12f;

	private float currentSpeedX = 4f;
	private float factorDelta = 1.25f;

	public enum Type {
		triple,
		bigger
	}
	public Type type;

	private Transform rotateTrans;

	private Vector3 rotSpeed = new Vector3 (0f, 0f, 70f);

	private float factor;

	private Vector3 scale0 = new Vector3 (0.8f, 0.8f, 0.8f);
	private Vector3 scale1 = new Vector3 (1f, 1f, 1f);

	public bool version3D = false;

	void Start () {
		currentSpeedX = startSpeed;
		trans = transform;
		currentPos = trans.position;
		factor = 0f;
		rotateTrans = trans.GetChild (0);
	}
	
	void Update () {
	
		currentPos.x += currentSpeedX * Time.deltaTime;

		if (version3D) {
			// Only the sign of startSpeed picks the wrap edge, since the 3D branch never changes
			// currentSpeedX.
			if (startSpeed > 0f) {
				if (currentPos.x > maxPosX) {
					currentPos.x = -maxPosX;
				}
			} else {
				if (currentPos.x < -maxPosX) {
					currentPos.x = maxPosX;
				}
			}
		} else {

			if (currentPos.x >= maxPosX) {
				currentPos.x = maxPosX;
				currentSpeedX = -Mathf.Abs (currentSpeedX);
			} else {
				if (currentPos.x <= -maxPosX) {
					currentPos.x = -maxPosX;
					currentSpeedX = Mathf.Abs (currentSpeedX);
				}
			}
		}

		trans.position = currentPos;

		// Ping-pongs between 0 and 1 at 1.25 per second, so one sweep takes 0.8 seconds.
		factor += factorDelta * Time.deltaTime;
		if (factor >= 1f) {
			factor = 1f;
			factorDelta = -Mathf.Abs (factorDelta);
		} else {
			if (factor <= 0f) {
				factor = 0f;
				factorDelta = Mathf.Abs (factorDelta);
			}
		}

		if (version3D) {

			rotateTrans.Rotate (0f, 0f, -33f * Time.deltaTime);

		} else {
			rotateTrans.localScale = Vector3.Lerp (scale0, scale1, factor);
			rotateTrans.Rotate (rotSpeed * Time.deltaTime);
		}
	}

	void OnCollisionEnter2D(Collision2D c) {
		var go = c.collider.gameObject;
		
		if (go.name.Contains ("Ball")) {
			
			switch (type) {
				case Type.triple:
					// Clones get the name with (Clone) appended, so they still match Ball.
					Instantiate(go);
					Instantiate(go);
					break;

				case Type.bigger:
					FallingBall ball = go.GetComponent<FallingBall>();
					ball.Bigger (true);
					break;
			}

			gameObject.SetActive (false);
		}
	}
}
