/*
 * Places the object by factor between two local heights, keeping the start x and z: factor 0 gives
 * posY0 and 1 gives posY1.
 */
using UnityEngine;

public class FallingBallParallax : MonoBehaviour {

	private Transform trans;

	public float posY0;
	public float posY1;

	private Vector3 p0;
	private Vector3 p1;

	// Use this for initialization
	void Start () {
		trans = transform;
		p0 = trans.localPosition;
		p0.y = posY0;
		p1 = p0;
		p1.y = posY1;
	}

	public void SetFactor (float factor) {
		trans.localPosition = Vector3.Lerp (p0, p1, factor);
	}
}
