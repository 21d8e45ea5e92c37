/*
 * Places scene pieces end to end: the first goes to a fixed pose, each later one to the previous
 * piece's end transform, and then the piece is activated.
 */
using UnityEngine;

public class ScenePrefab : MonoBehaviour {

	public Transform endTrans;
	Transform trans;
	Transform Trans {
		get {
			if (trans == null)
				trans = transform;
			return trans;
		}
	}

	public void Init(ScenePrefab prevPrefab) {
		if (prevPrefab == null) {
			Trans.position = new Vector3 (0, -63, 80);
			Trans.rotation = Quaternion.Euler (0, 134, 0);
		}
		else {
			Trans.position = prevPrefab.endTrans.position;
			// The trans field is already filled here by the Trans call on the line above.
			trans.rotation = prevPrefab.endTrans.rotation;
		}
		gameObject.SetActive (true);
	}

	public void Hide() {
		gameObject.SetActive (false);
	}

}
