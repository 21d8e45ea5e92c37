/*
 * A pooled pickup coin worth 1 or 10 that spins, is collected when a Car enters its trigger, and
 * then plays a flash-and-float effect before hiding. Init positions and shows it, optionally
 * following a transform each frame. PickUp computes the value, adds it to the currency and starts
 * PickUpCor, which ends in Hide. The pitch counter and last pickup time are static, so quick
 * pickups across all coins raise the sound together.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour 
{
	private Collider coll;
	private Transform trans;
	private Transform fbxTrans;
	private Transform txtTrans;
	private TextMesh txtMesh;
	
	private MeshRenderer x1FbxMesh;
	private MeshRenderer x10FbxMesh;
	private MeshRenderer x1WhiteFbxMesh;
	private MeshRenderer x10WhiteFbxMesh;
	private Material whiteMeshMaterial;
	private Color white0;
	private Color white1;

	private Transform mainCameraTrans;

	private static float coinSoundPitch = 1;

	public Vector3 rotSpeed;
	
	private Vector3 txtTransStartLocalPos;
	private Color txtMeshStartColor;
	private Transform startParent;
	
	public bool used;
	public int chunkID;
	
	private bool x10;
	private bool awaked;

	private static float lastPickupTime;
	private Transform transformToTrack;

	/// <summary>
	/// Guarded so that Init can call it directly on a coin whose object has never been active. It
	/// expects child 0 to be the model and child 1 the text, with the x1 and x10 meshes and their
	/// white children below.
	/// </summary>
	void Awake()
	{
		if(!awaked)
		{
			awaked = true;
			
			coll = GetComponent<Collider>();
			
			trans = transform;
			startParent = trans.parent;
			fbxTrans = trans.GetChild(0);
			txtTrans = trans.GetChild(1);

			x1FbxMesh = fbxTrans.GetChild(0).GetComponent<MeshRenderer>();
			x10FbxMesh = fbxTrans.GetChild(1).GetComponent<MeshRenderer>();

			x1WhiteFbxMesh = x1FbxMesh.transform.GetChild(0).GetComponent<MeshRenderer>();
			x10WhiteFbxMesh = x10FbxMesh.transform.GetChild(0).GetComponent<MeshRenderer>();

			whiteMeshMaterial = x1WhiteFbxMesh.material;
			// Both white meshes share one material instance, so PickUpCor fades whichever one is
			// shown by changing a single colour.
			x10WhiteFbxMesh.material = whiteMeshMaterial;

			white1 = Color.white;
			white0 = white1;
			white0.a = 0;

			txtMesh = txtTrans.GetComponent<TextMesh>();
			txtTransStartLocalPos = txtTrans.localPosition;
			txtMeshStartColor = txtMesh.color;
			
			mainCameraTrans = Camera.main.transform;
			
			Hide();
		}
	}

	public void ResetParent()
	{
		trans.parent = startParent;
	}

	public void Init(Transform transToTrack, bool _x10, int _chunkID)
	{
		// Tracking is set after the other overload runs, because that overload clears
		// transformToTrack.
		Init(transToTrack.position, Random.Range(0f, 360f), _x10, _chunkID);
		this.transformToTrack = transToTrack;
	}
	
	public void Init(Vector3 pos, float rotY, bool _x10, int _chunkID)
	{
		Awake();
		// A coin reused while its pickup animation still runs must not be hidden when it ends.
		StopCoroutine("PickUpCor");
		
		chunkID = _chunkID;
		x10 = _x10;
		x1FbxMesh.enabled = !x10;
		x10FbxMesh.enabled = x10;
		x1WhiteFbxMesh.enabled = false;
		x10WhiteFbxMesh.enabled = false;
		transformToTrack = null;

		fbxTrans.gameObject.SetActive(true);
		trans.position = pos;
		trans.rotation = Quaternion.Euler( new Vector3(0, rotY, 0));
		coll.enabled = true;
		enabled = true;

		txtTrans.localPosition = txtTransStartLocalPos;
		txtMesh.text = string.Empty;
		
		gameObject.SetActive(true);
		
		used = true;
	}
	
	public void PickUp(int carMultiplier)
	{
		coll.enabled = false;
		
		// The value is 1 or 10, times the car's multiplier: an x10 coin hit by a car with
		// multiplier 3 gives 30 and shows +30.
		int value = 1;

		if(x10)
			value *= 10;

		value *= carMultiplier;

		// Pickups less than 0.2 s apart raise the shared pitch by 0.0025 each (1.0025, 1.005,
		// ...); a longer gap resets it to 1.
		if(Time.time - lastPickupTime < 0.2f)
			coinSoundPitch += 0.0025f;
		else
			coinSoundPitch = 1;
		lastPickupTime = Time.time;
		
		FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.coin, 0.66f, coinSoundPitch);
		CurrencyManager.Instance.AddCoin(value, true);

		txtMesh.text = "+" + value;
		txtMesh.color = txtMeshStartColor;

		StartCoroutine("PickUpCor");
		
		// used is cleared at once, although the object stays active until PickUpCor ends.
		used = false;
	}
	
	IEnumerator PickUpCor()
	{
		whiteMeshMaterial.color = white1;
	
		if(x10)
		{
			x10FbxMesh.enabled = false;
			x10WhiteFbxMesh.enabled = true;
		}
		else
		{
			x1FbxMesh.enabled = false;
			x1WhiteFbxMesh.enabled = true;
		}

		Vector3 pos = txtTrans.position;
		float speed = 12;
		// The text rises at 12 units per unscaled second, so this first phase lasts about 13 / 12,
		// near 1.1 s.
		float yTrigger = pos.y + 13;

		txtTrans.rotation = Quaternion.LookRotation(txtTrans.position - mainCameraTrans.position); //orient only once

		// colorFactor starts at -1 and Lerp clamps it, so at speed 6 the flash stays fully white
		// for about 1/6 s and is transparent after about 1/3 s.
		float colorSpeed = 6;
		float colorFactor = -1;
		do
		{
			pos.y += Time.unscaledDeltaTime * speed;
			txtTrans.position = pos;
			colorFactor += Time.unscaledDeltaTime * colorSpeed;
			whiteMeshMaterial.color = Color.Lerp(white1, white0, colorFactor);
			yield return null;
		}
		while(pos.y < yTrigger);

		if(x10)
			x10WhiteFbxMesh.enabled = false;
		else
			x1WhiteFbxMesh.enabled = false;
		
		Color targetColor = txtMeshStartColor;
		targetColor.a = 0;
		do
		{
			pos.y += Time.unscaledDeltaTime * speed;
			txtTrans.position = pos;
			// Eases the text alpha toward zero and stops once it is below 0.1, then clears the
			// text and hides the coin.
			txtMesh.color = Color.Lerp(txtMesh.color, targetColor, Time.unscaledDeltaTime * speed);
			yield return null;
		}
		while(txtMesh.color.a > 0.1f);
		txtMesh.text = string.Empty;
		fbxTrans.gameObject.SetActive(false);
		Hide();
	}

	void Update()
	{
		if(transformToTrack != null)
		{
			trans.position = transformToTrack.position;
		}

		fbxTrans.Rotate(rotSpeed * Time.unscaledDeltaTime);
	}
	
	public void Hide()
	{
		used = false;
		
		gameObject.SetActive(false);
	}
	
	void OnTriggerEnter(Collider c)
	{
		Car car = c.GetComponent<Car>();
		if(car != null)
		{
			if(car.enabled)
			{
				PickUp(car.CoinMultiplier);
			}
		}
	}
}
