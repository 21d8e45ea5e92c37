/*
 * Keeps a car body model that can be switched off and parked elsewhere. The first Init records its
 * parent, local position and local rotation. SetBody(true) restores exactly those and hides the
 * glow object. SetBody(false) moves the body under disabledBodyParent before deactivating it.
 */
using UnityEngine;

public class CarBody : MonoBehaviour 
{
	public Transform bodyTrans;
	public Transform[] wheelsTrans;
	public Vector2 colliderSize;
	public float capsuleColliderHeight;
	public float capsuleColliderRadius;
	public float capsuleColliderCenterZ;
	public GameObject glowObject;
	public int myCoinMultiplier;

	private Vector3 myStartLocalPos;
	private Quaternion myStartLocalRot;
	private Transform myStartParent;
	private bool initialized;

	private Transform trans;
	public Transform disabledBodyParent;

	public bool bodyEnabled;

	void Awake()
	{
		if(!initialized)
			Init();
	}

	void Init()
	{
		initialized = true;
		trans = transform;
		myStartParent = trans.parent;
		myStartLocalPos = trans.localPosition;
		myStartLocalRot = trans.localRotation;
	}
	
	public void SetBody(bool setEnabled)
	{
		// SetBody can be called before Awake has run on an inactive object, so the start pose is
		// captured here lazily.
		if(!initialized)
			Init();

		if(setEnabled)
		{
			trans.parent = myStartParent;
			trans.localPosition = myStartLocalPos;
			trans.localRotation = myStartLocalRot;

			if(glowObject != null)
				glowObject.SetActive(false);
		}
		else
			trans.parent = disabledBodyParent;

		gameObject.SetActive(setEnabled);
		bodyEnabled = setEnabled;
	}
}
