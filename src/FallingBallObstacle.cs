/*
 * Slides an obstacle along x between -maxPosX and maxPosX, reversing at each edge, with y and z
 * kept at their start values. A startSpeed of 0 makes it static, and in the 3D variant a static
 * obstacle only spins. The 3D variant also hides the sprite, spins the model in step with its
 * speed and eases its trail to face the direction of travel. On a game-continue event the obstacle
 * destroys itself if a camera is rendering it.
 */
using UnityEngine;

[SelectionBase]
public class FallingBallObstacle : MonoBehaviour 
{
	public float maxPosX = 11.6f;

	public float startSpeed = 10f;

	private float currentSpeedX = 4f;
	private float trailScaleFactor = 1.5f;

	private Transform trans;
	private Vector3 currentPos;

	public bool version3D = false;
	private Transform object3D;
	private Transform trailParent;
	private Vector3 trailParentTargetScale;

	private bool staticObstacle;

	void Start () {

		staticObstacle = startSpeed == 0f;

		currentSpeedX = startSpeed;
		trans = transform;
		currentPos = trans.position;
		if (version3D) {
			// The first child is the model unless it is inactive; in that case the model is child
			// 1 and the trail is child 2.
			object3D = trans.GetChild (0);
			if (!object3D.gameObject.activeSelf) {
				object3D = trans.GetChild (1);
				trailParent = trans.GetChild (2);
			} else {
				trailParent = trans.GetChild (1);
			}
			GetComponent <SpriteRenderer> ().enabled = false;
			trailParentTargetScale = trailParent.localScale;
			if (staticObstacle) {
				trailParent.localScale = Vector3.zero;
			} else {
				if (startSpeed < 0f) {
					trailParentTargetScale.x *= -1f;
					trailParent.localScale = trailParentTargetScale;
				}
			}
		}
		GameManager.Instance.OnGameContinue += HandleGameContiune;
	}

	void OnDestroy() {
		if (GameManager.Instance) {
			GameManager.Instance.OnGameContinue -= HandleGameContiune;
		}
	}

	void HandleGameContiune () {
		// sprawdź czy element jest widziany przez kamerę, jeżeli tak to usuń
		if (GetComponentInChildren <MeshRenderer> ().isVisible) {
			Destroy (gameObject);
		}
	}
	
	void Update () {
		
		currentPos.x += currentSpeedX * Time.deltaTime;
		if (version3D) {
			if (staticObstacle) {
				object3D.Rotate (0f, 0f, -330f * Time.deltaTime);

			} else {

				// Spin follows speed: at 10 units per second this is -330 degrees per second, the
				// same rate a static obstacle uses.
				object3D.Rotate (0f, 0f, currentSpeedX * -33f * Time.deltaTime);

				if (currentPos.x >= maxPosX) {
					currentPos.x = maxPosX;
					currentSpeedX = -Mathf.Abs (currentSpeedX);
					trailParentTargetScale = new Vector3 (-1f, 1f, 1f);
				} else {
					if (currentPos.x <= -maxPosX) {
						currentPos.x = -maxPosX;
						currentSpeedX = Mathf.Abs (currentSpeedX);
						trailParentTargetScale = new Vector3 (1f, 1f, 1f);
					}
				}

				trailParent.localScale = Vector3.Lerp (trailParent.localScale, trailParentTargetScale, trailScaleFactor * Time.deltaTime);
			}
		} else {

			if (currentPos.x >= maxPosX) {
				currentPos.x = maxPosX;
				currentSpeedX = -Mathf.Abs (currentSpeedX);
				trans.localScale = new Vector3 (-1f, 1f, 1f);
			} else {
				if (currentPos.x <= -maxPosX) {
					currentPos.x = -maxPosX;
					currentSpeedX = Mathf.Abs (currentSpeedX);
					trans.localScale = new Vector3 (1f, 1f, 1f);
				}
			}
		}

		trans.position = currentPos;

	}
}
