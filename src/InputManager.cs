using UnityEngine;

public class InputManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Acts only on the frame of a button-0 press. The 3D raycast needs a main camera and a
		// collider on the brick.
		if (!Input.GetMouseButtonDown(0))
		{
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
		{
			Brick brick = hit.transform.GetComponent<Brick>();
			if (brick != null)
			{
				brick.MarkAsBomb();
			}
		}
	}

}
