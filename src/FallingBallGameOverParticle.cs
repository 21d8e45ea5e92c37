/*
 * Makes a pooled object reusable: the first enable caches its Rigidbody2D and start position, and
 * later enables reset its motion and position. Each enable deactivates the object again after a
 * random whole 2 to 7 seconds.
 */
using UnityEngine;

public class FallingBallGameOverParticle : MonoBehaviour {

	private Vector3 startLocalPos;

	private Rigidbody2D rigid;
	private Transform trans;

	private bool initialized;

	private void Init() {
		initialized = true;
		rigid = GetComponent<Rigidbody2D>();
		trans = transform;
		startLocalPos = trans.localPosition;
	}

	void OnEnable () {

		if (!initialized) {
			Init ();
		} else {
			rigid.velocity = Vector2.zero;
			rigid.angularVelocity = 0f;
			trans.localPosition = startLocalPos;
		}
		Invoke ("Disable", Random.Range (2, 8));
	}

	void Disable () {
		gameObject.SetActive (false);
	}
}
