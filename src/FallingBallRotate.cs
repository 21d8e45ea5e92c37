using UnityEngine;

public class FallingBallRotate : MonoBehaviour {

	private Transform trans;

	public Vector3 rotateVector;

	private Transform target;

	// Use this for initialization
	void Start () {
		trans = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// rotateVector is in degrees per second.
		trans.Rotate (rotateVector * Time.deltaTime);
	}
}
