/*
 * Drives one pooled car through a state machine run from Update: it drives from a spawn point,
 * drifts into a parking place, waits, turns toward an exit and accelerates away, or is pulled into
 * a queue slot or toward a transform. Init must run once before SetCarBody, which picks the
 * visible body and sizes the collider and skidmark slots; Go then launches the car. Parking raises
 * OnCarPark; hitting an enabled Train while driving forward ends the game, and entering its
 * trigger shows a near miss. Stop lights and skidmarks follow the state.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System;

public class Car : MonoBehaviour {

	public bool used;
	public bool debug;
	public bool waitForExit;

	public enum State
	{
		forward									= 0,
		lerpPositionAndRotationToParkingPlace	= 1,
		lerpRotationToExit						= 2,
		exitForwardToExitPoint					= 3,
		lerpToSpawnPoint						= 4,
		lerpToQueuePos							= 5,
		lerpToTransformCorutine					= 6,
	}

	/// <summary>
	/// Raised once the car snaps onto its place and Update stops.
	/// </summary>
	public System.Action<Car> OnCarPark = null;

	/// <summary>
	/// Reads the body chosen by SetCarBody, so SetCarBody must have run first.
	/// </summary>
	public int CoinMultiplier
	{
		get
		{
			return enabledBody.myCoinMultiplier;
		}
	}

	public Transform[]	wheels;
	public Transform[]	skidmarksPoints;

	public Color	 stopLightOn;

	public Color 	stopLightOff;
	
	private Material myStopLightMaterial;

	public Transform body;
	public Transform carParent;
	public SpriteRenderer stopLightGlow;

	private CapsuleCollider carCollider;

	private Transform		trans;
	private Transform		placeTrans;
	private Transform		spawnPointTrans;
	
	private float				speed;
	/// <summary>
	/// Distance to the place at which forward driving switches to the parking lerp.
	/// </summary>
	private float 				startRotateTrigger = 10f;
	private float 				startPositionTrigger = 5f;
	private float 				lerpSpeed = 6f;

	public float				driftDistance = 4f;
	public float				driftFactor = 20f;
	public float				driftAngleR = 30f;
	public float				driftAngleL = -30f;
	private Quaternion			driftR;
	private bool				bDriftR;
	private Quaternion			driftL;
	private Quaternion 			ident = Quaternion.Euler(0, 0, 0);
	/// <summary>
	/// Tilts of plus or minus 11 degrees about x, on top of the -90 yaw in bodyIdent, lean the
	/// model during a drift.
	/// </summary>
	private Quaternion 			bodyR = Quaternion.Euler(11, -90, 0);
	private Quaternion 			bodyL = Quaternion.Euler(-11, -90, 0);
	private Quaternion 			bodyIdent = Quaternion.Euler(0, -90, 0);

	public State				state = State.forward;
	private float 				currentLerpSpeed;
	private GameObject			go;

	private CarBody[]	carBodys;

	private CarBody		enabledBody;

	public string				stoplightMaterialName = "CarStoplight";
	public string				carMaterialName = "CarBody";

	private int[]				skidmarksID;
	private bool				showSkidmarks = false;
	private float				skidmarkIntensity = 0;
	private bool 				enabledStopLight = false;
	private bool				aimPlace = false;

	private Vector3				exitTargetPos = Vector3.zero;
	private Transform 			nextSpawnPoint;
	private float 				exitRotationSpeed;
	private int   carID = -1;
	private float exitSpeedAcceleration = 16;

	private Vector3 			inQueuePos;
	private Quaternion			inQueueRot;

	/// <summary>
	/// Caches components and shares one stop-light material instance across all bodies: the first
	/// matching slot becomes myStopLightMaterial and later matching slots are replaced by it, so a
	/// single colour change lights whichever body is visible.
	/// </summary>
	public void Init()
	{

		if (debug) Debug.LogError("Init");
		carCollider = 			GetComponent<CapsuleCollider>();

		driftR = Quaternion.Euler(0, driftAngleR, 0);
		driftL = Quaternion.Euler(0, driftAngleL, 0);

		trans = 				transform;
		go = 					gameObject;

		carBodys = new CarBody[body.childCount];
		for (int i = 0; i < carBodys.Length; i++) 
		{
			carBodys[i] = body.GetChild(i).GetComponent<CarBody>();
			var tMeshRenderer = carBodys[i].bodyTrans.GetComponent<MeshRenderer>();
			for (int j = 0; j < tMeshRenderer.sharedMaterials.Length; j++)
			{
				if (tMeshRenderer.sharedMaterials[j].name.Contains(stoplightMaterialName))
				{
					if (myStopLightMaterial == null)
					{
						myStopLightMaterial = tMeshRenderer.materials[j];
					}
					else
					{
						Material[] materials = tMeshRenderer.materials;
						materials[j] = myStopLightMaterial;
						tMeshRenderer.materials = materials;
					}
				}
			}
		}
		// Forced, since enabledStopLight may be false; it only takes effect once enabledBody is
		// set.
		DisableStopLights(true);
		DisableSkidmarks();
	}

	/// <summary>
	/// bodyID must be a child index, because enabledBody is read right after the loop.
	/// </summary>
	public void SetCarBody( int bodyID )
	{
		carID = bodyID;
		for (int i = 0; i < carBodys.Length; i++) 
		{
			
			carBodys[i].SetBody(i == bodyID);
			if (carBodys[i].bodyEnabled)
			{
				enabledBody = carBodys[i];
			}
		}
		// One skidmark id per wheel of the chosen body, read by EnableSkidmarks and Update.
		skidmarksID = new int[enabledBody.wheelsTrans.Length];
		carCollider.center = new Vector3(0, 0,enabledBody.capsuleColliderCenterZ);
		carCollider.radius = enabledBody.capsuleColliderRadius;
		carCollider.height = enabledBody.capsuleColliderHeight;
	}

	/// <summary>
	/// Resets the car for a new run: the place becomes the parking target, speed is in units per
	/// second, drift rotations are cleared and Update is enabled.
	/// </summary>
	public void Go( Transform _spawnPointTrans, Transform _placeTrans, float _speed )
	{
		if (debug) Debug.LogError("Go ::: " + name);
		if (debug) Debug.LogError("GO ::: this.enabled = " + enabled + ", state = " + state);
		spawnPointTrans = _spawnPointTrans;
		placeTrans =	_placeTrans;
		speed =			_speed;
		currentLerpSpeed = lerpSpeed;
		aimPlace = false;

		used =			true;

		trans.rotation = spawnPointTrans.rotation;
        state = State.forward;

        DisableSkidmarks();
        DisableStopLights(false);

        carParent.localRotation = ident;
		body.localRotation = bodyIdent;
		carCollider.enabled = true;

		enabled =		true;
		go.SetActive(true);

	}

	public void Disable( bool disableGameObject = true )
	{
		if (disableGameObject) 
		{
			go.SetActive(false);
		}
		DisableSkidmarks();
		DisableStopLights(false);
		enabled =		false;
		used =			false;
		waitForExit = false;
		carCollider.enabled = false;
	}

	void Update()
	{
		switch (state) 
		{
			// Moves 48 units per second and switches to forward only while used; otherwise it
			// stays at the spawn point.
			case State.lerpToSpawnPoint:
				trans.position = Vector3.MoveTowards(trans.position, spawnPointTrans.position, Time.deltaTime *48);

				if (used && Vector3.Distance(trans.position, spawnPointTrans.position) < 0.1f)
				{
					state = State.forward;
				}
				break;
			case State.forward:
                {
                    // Space.World moves along world z at speed units per second, independent of
                    // the car's rotation.
                    trans.Translate(0, 0, speed * Time.deltaTime, Space.World);
                    if (Vector3.Distance(trans.position, placeTrans.position) < startRotateTrigger)
                    {
                        state = State.lerpPositionAndRotationToParkingPlace;
                        myStopLightMaterial.color = stopLightOn;
                        EnableStopLights();
                        EnableSkidmarks();
                        // Drift side is right when the car's right vector points along the place's
                        // forward, for example a dot of 0.7 gives driftR.
                        bDriftR = Vector3.Dot(trans.right, placeTrans.forward) > 0;

                        FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.carDrift, UnityEngine.Random.Range(0.3f, 0.4f), 1.0f);
                    }
                    else if (aimPlace)
                    {
                        trans.rotation = Quaternion.RotateTowards(trans.rotation, Quaternion.LookRotation(placeTrans.position - trans.position), Time.deltaTime * 60f);
                    }
                }
				break;
			case State.lerpPositionAndRotationToParkingPlace:
                {
                    // t = deltaTime * 6 closes about 10% of the gap per frame at 60 fps, so the
                    // approach slows down and needs the 0.03 snap below.
                    trans.rotation = Quaternion.Lerp(trans.rotation, placeTrans.rotation, Time.deltaTime * lerpSpeed);
                    trans.position = Vector3.Lerp(trans.position, placeTrans.position, Time.deltaTime * lerpSpeed);

                    currentLerpSpeed += Time.deltaTime * 8;

                    // Beyond driftDistance the car leans into the drift, between 0.03 and
                    // driftDistance it straightens, and within 0.03 it snaps and parks.
                    if (Vector3.Distance(trans.position, placeTrans.position) > driftDistance)
                    {
                        if (bDriftR)
                        {
                            carParent.localRotation = Quaternion.Lerp(carParent.localRotation, driftR, Time.deltaTime * driftFactor);
                            body.localRotation = Quaternion.Lerp(body.localRotation, bodyR, Time.deltaTime * driftFactor);
                        }
                        else
                        {
                            carParent.localRotation = Quaternion.Lerp(carParent.localRotation, driftL, Time.deltaTime * driftFactor);
                            body.localRotation = Quaternion.Lerp(body.localRotation, bodyL, Time.deltaTime * driftFactor);
                        }
                    }
                    else if (Vector3.Distance(trans.position, placeTrans.position) < 0.03f)
                    {
                        if (debug) Debug.LogError("currentLerpSpeed = " + currentLerpSpeed);
                        trans.position = placeTrans.position;
                        trans.rotation = placeTrans.rotation;

                        // Update stops, so the car stays put until GoToExit or SetInQueue enables
                        // it again.
                        enabled = false;
                        waitForExit = true;
                        DisableSkidmarks();
                        DisableStopLights(false);

                        if (OnCarPark != null)
                        {
                            OnCarPark(this);
                        }
                    }
                    else
                    {
                        carParent.localRotation = Quaternion.Lerp(carParent.localRotation, ident, Time.deltaTime * driftFactor * .5f);
                        body.localRotation = Quaternion.Lerp(body.localRotation, bodyIdent, Time.deltaTime * driftFactor);
                    }
                }
				break;
			case State.lerpRotationToExit:
                {
                    // While turning, speed grows by 3.2 per second (16 * 0.2) until it reaches a
                    // tenth of carsSpeed.
                    if (speed < CarsCannon.Instance.carsSpeed * .1f)
                    {
                        speed += Time.deltaTime * exitSpeedAcceleration * .2f;
                    }
                    trans.rotation = Quaternion.RotateTowards(trans.rotation, Quaternion.LookRotation(exitTargetPos - trans.position), Time.deltaTime * exitRotationSpeed);
                    trans.Translate(0, 0, speed * Time.deltaTime, Space.World);

                    // The turn ends once the car faces exitTargetPos within 0.25 degrees; it then
                    // snaps to that heading.
                    if (Quaternion.Angle(trans.rotation, Quaternion.LookRotation(exitTargetPos - trans.position)) < .25f)
                    {
                        trans.rotation = Quaternion.LookRotation(exitTargetPos - trans.position);
                        state = State.exitForwardToExitPoint;
                    }
                }
				break;
			case State.exitForwardToExitPoint:
                {
                    if (speed < CarsCannon.Instance.carsSpeed)
                    {
                        speed += Time.deltaTime * exitSpeedAcceleration;
                    }
                    // There is no end check: the car accelerates by 16 per second up to carsSpeed
                    // and keeps driving until Disable, SetInQueue or another call changes its
                    // state.
                    trans.Translate(0, 0, speed * Time.deltaTime, Space.World);
                }



				break;

			case State.lerpToQueuePos:
                {
                    float dist = Vector3.Distance(trans.position, inQueuePos);

                    // Beyond 10 units the speed is constant, lerpSpeed times the multiplier, for
                    // example 6 * 8 = 48 units per second at index 0, because SetInQueue zeroes
                    // the acceleration; unscaled time keeps it moving when timeScale is 0.
                    if (dist > 10)
                    {
                        trans.position = Vector3.MoveTowards(trans.position, inQueuePos, Time.unscaledDeltaTime * lerpSpeed * lerpToQueueSpeedFactorMultiplier);
                        lerpToQueueSpeedFactorMultiplier += Time.unscaledDeltaTime * lerpToQueueSpeedFactorMultiplierAcceleration;
                        trans.rotation = Quaternion.Lerp(trans.rotation, inQueueRot, Time.unscaledDeltaTime * lerpSpeed * 6);
                    }
                    else if (dist > .1f)
                    {

                        // Stop lights come on within 1.33 units; below 0.1 units nothing moves,
                        // but the state stays lerpToQueuePos.
                        if (dist < 1.33f)
                        {
                            EnableStopLights();
                        }
                        trans.position = Vector3.Lerp(trans.position, inQueuePos, Time.unscaledDeltaTime * lerpSpeed);
                        trans.rotation = Quaternion.Lerp(trans.rotation, inQueueRot, Time.unscaledDeltaTime * lerpSpeed * 2);
                    }
                }
					break;
		}

		// Each wheel's returned id is passed back on the next frame so its strip continues;
		// intensity starts at 0.1, grows by 6 per second and stops growing once it reaches 1.
		if (showSkidmarks)
		{
			for (int i = 0; i < skidmarksID.Length; i++)
			{
				skidmarksID[i] = Skidmarks.Instance.AddSkidMark(enabledBody.wheelsTrans[i].position, skidmarkIntensity, skidmarksID[i]);
			}

			if (skidmarkIntensity < 1)
			{
				skidmarkIntensity += Time.deltaTime * 6;
			}

		}
	}

	private void EnableSkidmarks()
	{
		showSkidmarks = true;
		skidmarkIntensity = 0.1f;
		for (int i = 0; i < skidmarksID.Length; i++)
		{
			skidmarksID[i] = -1;
		}
	}

	private void DisableSkidmarks()
	{
		showSkidmarks = false;
	}

	/// <summary>
	/// The flag makes repeated calls cheap: only the first call sets the glow and colour.
	/// </summary>
	private void EnableStopLights()
	{
		if (!enabledStopLight)
		{
			enabledStopLight = true;
			if (enabledBody.glowObject != null)
			{
				enabledBody.glowObject.SetActive(true);
			}
			myStopLightMaterial.color = stopLightOn;
		}
	}


	/// <summary>
	/// Acts only if the lights are on or force is set, and only once enabledBody exists.
	/// </summary>
	private void DisableStopLights(bool force = false)
	{
		if ((enabledStopLight || force) && enabledBody != null)
		{
			enabledStopLight = false;
			if (enabledBody.glowObject != null)
			{
				enabledBody.glowObject.SetActive(false);
			}
			myStopLightMaterial.color = stopLightOff;
		}
	}

	/// <summary>
	/// Only a car still driving forward can crash; parked, exiting and queued cars ignore trains.
	/// </summary>
	void OnCollisionEnter(Collision c)
	{
		if (state == State.forward)
		{
			Train train = c.collider.GetComponentInParent<Train>();
			if (train != null)
			{
				if (train.enabledTrain)
				{
					// The car is disabled before the explosion and game over; crashedCars counts
					// crashes on the cannon.
					Disable();
					ExplosionManager.Instance.ShowExplosion(trans.position, 1f);
					GameManager.Instance.GameOver();
					NearMissAnimManager.Instance.CancelNearMiss();
					CarsCannon.Instance.crashedCars++;
				}
			}
		}
	}
	void OnTriggerEnter(Collider c)
	{
		if (state == State.forward)
		{
			Train train = c.GetComponentInParent<Train>();
			if (train != null)
			{
				if (train.enabledTrain)
				{
					// Entering an enabled train's trigger shows a near miss; if the collision
					// follows, OnCollisionEnter cancels it.
					NearMissAnimManager.Instance.ShowNearMiss();
				}
			}
		}
	}

	/// <summary>
	/// After this, forward driving turns the car toward its place at up to 60 degrees per second.
	/// </summary>
	public void AimPlace()
	{
		aimPlace = true;
	}

	public void GoToExit( Transform exitPoint, Transform _nextSpawnPoint)
	{
		used = false;
		waitForExit = false;
		// The exit starts at 2% of carsSpeed, and exitPoint replaces the parking place as the
		// target.
		speed =  CarsCannon.Instance.carsSpeed * 0.02f;
		placeTrans = exitPoint;
		nextSpawnPoint = _nextSpawnPoint;
		state = State.lerpRotationToExit;
		DisableStopLights(false);
		DisableSkidmarks();
		exitTargetPos = placeTrans.position;
		exitRotationSpeed = -48 * Vector3.Distance(trans.position, exitTargetPos) + 720;
		exitRotationSpeed = Mathf.Clamp(exitRotationSpeed, 120, 1000f);
		exitRotationSpeed = 120f;
		enabled = true;
	}

	/// <summary>
	/// Sends the car to a queue slot, and a disabled car is placed there at once. The multiplier
	/// comes from speedMiltiplierByIndex, using the last entry past its end: index 2 gives 10,
	/// index 7 gives 50, and faster doubles it.
	/// </summary>
	public void SetInQueue( Vector3 pos, Quaternion rot, int indexInQueue, bool force = false, bool faster = false)
	{
		if (!enabled)
		{
			force = true;
		}
		float minMultiplier = speedMiltiplierByIndex[speedMiltiplierByIndex.Length - 1];
		if (indexInQueue < speedMiltiplierByIndex.Length)
		{
			minMultiplier = speedMiltiplierByIndex[indexInQueue];
		}

		if (faster)
		{
			minMultiplier = minMultiplier * 2;
		}
		
		lerpToQueueSpeedFactorMultiplier = minMultiplier;
		lerpToQueueSpeedFactorMultiplierAcceleration = 0;
		inQueuePos = pos;
		inQueueRot = rot;
		state = State.lerpToQueuePos;
		DisableSkidmarks();
		EnableStopLights();
		carParent.localRotation = ident;
		body.localRotation = bodyIdent;
		if (force)
		{
			trans.position = pos;
			trans.rotation = rot;
		}
		enabled = true;
		gameObject.SetActive(true);
	}

	/**
	 *  Array that contains the speed Multiplier for the car fastest effect
	 *  we count the index on the Car and if the Index is further than the Array length we use always the last position.
	 * 
	 * */
	float[] speedMiltiplierByIndex = new float[5] { 8f, 9f,10f,11f,50f };
	
	/// <summary>
	/// Overwritten on every SetInQueue call.
	/// </summary>
	float lerpToQueueSpeedFactorMultiplier = 3;
	float lerpToQueueSpeedFactorMultiplierAcceleration = 3;

	/// <summary>
	/// Only an enabled car that is neither parking nor being pulled to a transform can collect
	/// coins; a parked car has Update disabled and returns false.
	/// </summary>
	public bool AbleToGetCoin()
	{
		if (!enabled)
		{
			return false;
		}

		if (state == State.lerpPositionAndRotationToParkingPlace)
		{
			return false;
		}

		if (state == State.lerpToTransformCorutine)
		{
			return false;
		}
		return true;
	}

	public void LerpToTransform(Transform t, int chunkID)
	{
		// The collider goes off and any earlier pull coroutine stops, so only one pull runs at a
		// time.
		carCollider.enabled = false;
		state = State.lerpToTransformCorutine;
		StopAllCoroutines(); 
		StartCoroutine(LerpToTransformCor(t, chunkID));
	}

	IEnumerator LerpToTransformCor( Transform t , int chunkID)
	{
		// Moves 25 units per second and steps each Euler angle by 25 degrees per second, using
		// unscaled time.
		float speed = 25;
		do
		{
			trans.position = Vector3.MoveTowards(trans.position, t.position, Time.unscaledDeltaTime * speed);
			trans.rotation = Quaternion.Euler(Vector3.MoveTowards(trans.rotation.eulerAngles, t.rotation.eulerAngles, Time.unscaledDeltaTime * speed));
			yield return null;
			// Checked after each frame, so any call that changes the state, such as SetInQueue,
			// ends the pull without queuing.
			if (state != State.lerpToTransformCorutine)
			{
				yield break;
			}
		}
		while (Vector3.Distance(trans.position, t.position) > 0.1f);
        // Reached only within 0.1 units of the target; hands the car to the cannon's next queue
        // for chunkID.
        CarsCannon.Instance.AddToNextQueue(this, chunkID);
	}
}
