using UnityEngine;

public class RotateLocal : MonoBehaviour {

	Transform trans;
	public Vector3 rotateSpeed;
	
	void Start () {
		trans = transform;
	}

	// Update is called once per frame
	void Update () {
		// rotateSpeed is in degrees per second per axis. Unscaled time keeps it turning while the
		// game is paused.
		trans.Rotate (rotateSpeed*Time.unscaledDeltaTime, Space.Self);
	}
}
