/*
 * Pulses this object's scale back and forth between minScale times its original scale and the
 * original, using unscaled time. Disable restores the original scale.
 */
using UnityEngine;

public class ScaleAnim : MonoBehaviour {

	Transform trans;
	Vector3 s0;
	Vector3 s1;

	public float minScale = 0.9f;
	float factor;
	float targetFactor;
	public float speed = 1;
	bool initialized;

	void Awake() {
		if (!initialized)
			Init ();
	}

	void Init() {
		trans = transform;
		s1 = trans.localScale;
		s0 = minScale * s1;
		initialized = true;
	}

	void Update () {
		// Reversing the target each time it is reached gives a ping-pong; with speed 1 and
		// minScale 0.9, the scale goes from 0.9x to 1x in one second and back in the next.
		if (factor == targetFactor) {
			if (targetFactor == 1)
				targetFactor = 0;
			else
				targetFactor = 1;
		}

		factor = Mathf.MoveTowards (factor, targetFactor, Time.unscaledDeltaTime*speed);

		trans.localScale = Vector3.Lerp (s0, s1, factor);
	}

	public void Enable() {
		if (!initialized)
			Init ();
		targetFactor = 0;
		factor = 0;
		enabled = true;
	}

	public void Disable() {
		if (!initialized)
			Init ();
		enabled = false;
		trans.localScale = s1;
	}
}
