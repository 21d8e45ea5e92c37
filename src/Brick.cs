/*
 * A brick that can be marked as a bomb, turning it red; pressing E then detonates it, pushing
 * nearby rigidbodies away before the brick deactivates.
 */
using UnityEngine;

public class Brick : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.E) && bomb)
		{
			Detonate();
		}
	}


	public bool bomb;
	public void MarkAsBomb()
	{
		GetComponent<Renderer>().material.color = Color.red;
		bomb = true;
	}

	public float power = 20f;
	public float radius = 5f;
	public float upForce = 1f;

	void Detonate()
	{
		
		Vector3 explPos = transform.position;
		
		// Every collider within radius whose object has a Rigidbody gets an impulse from the
		// brick's centre.
		Collider[] colliders = Physics.OverlapSphere(explPos , radius);
		
		foreach( Collider hit in colliders )
		{
			Rigidbody rb = hit.GetComponent<Rigidbody>();
			
			if(rb != null)
				rb.AddExplosionForce(power, explPos, radius, upForce, ForceMode.Impulse);
		}
		
		gameObject.SetActive(false);
	}
}
