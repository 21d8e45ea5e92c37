/*
 * Fires pooled cars from a queue into the current platform's parking places, and moves the
 * leftover cars on to the next platform when a platform fills. Start builds a pool of buforLength
 * cars, subscribes to level and game events and lines up carsQueueCount cars behind the chunk's
 * carSpawnPoint. Update turns a press or a held mouse button into ShootCar calls spaced by
 * shotInterval. ShootCar takes the front car, shifts the queue and refills its tail. When the car
 * aimed at the last parking place parks, ExitAllCars runs the transit: the chunk advances, waiting
 * cars drive out or are queued, and input comes back afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class CarsCannon : MonoBehaviour 
{
	/// <summary>
	/// Cached on first use of Instance; a failed scene search logs an error and returns null.
	/// </summary>
	private static CarsCannon instance;

	public float carsSpeed=50;
	public float exitCarsInterval=0.33f;
	public float shotInterval = 0.15f;
	public int carsQueueCount=10;
	public float queueCarDistance=5.5f;
	/// <summary>
	/// GetFirstCarFromQueue needs one free car outside a full queue, so the pool needs at least
	/// carsQueueCount + 1 cars.
	/// </summary>
	public int buforLength=32;

	/// <summary>
	/// Slot 0 is the next car to fire. Slot i sits queueCarDistance * i behind the spawn point, so
	/// with 5.5, slot 3 is 16.5 units back. Slots are null after ClearCarsQueue.
	/// </summary>
	private Car[] carsQueue;
	public GameObject firstCarObject;

	private Car[] carsBufor;
	private int buforIndex;
	private string[] wowTxts = {"赞!", "好赞!", "超赞!", "神赞!", "无敌赞!", "超级无敌赞!"};
	public Text wowTxtText;
	public GuiRectAnim wowTxtAnim;
	public float maxEndTransitDelay = 1.5f;
	/// <summary>
	/// True until the first HandleLevelLoadIsDone, which then skips EnableAllowInputCor and leaves
	/// input to Start's own sequence.
	/// </summary>
	private bool bypasFirst = true;

	private ScenePrefabsManager currentScenePrefabsManager;
	private bool _allowInput;

	public static CarsCannon Instance
	{
		get
		{
			if(instance==null)
			{
				instance=FindObjectOfType(typeof(CarsCannon)) as CarsCannon;
				if(instance==null)
				{
					Debug.LogError("[GalmeLor] CarsCannon not found!");
				}
			}
			return instance;
		}
	}


	/// <summary>
	/// The szlaban of the current chunk's platform, or null when no scene manager is known or the
	/// chunk index is past the last platform.
	/// </summary>
	private Szlaban CurrentSzlaban
	{
		get
		{
			if(currentScenePrefabsManager==null)
				return null;
			else if(LevelManager.currentLevelChunkID>=currentScenePrefabsManager.levelPlatforms.Length)
				return null;

			return currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].szlaban;
		}
	}

	public Transform CurrentCameraTarget
	{
		get
		{
			if(currentScenePrefabsManager==null)
				return null;
			else if(LevelManager.currentLevelChunkID>=currentScenePrefabsManager.levelPlatforms.Length)
				return null;

			return currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].transform;
		}
	}

	public Transform NextCameraTarget
	{
		get
		{
			if(LevelManager.currentLevelChunkID+1<currentScenePrefabsManager.levelPlatforms.Length)
				return currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID+1].transform;

			return null;
		}
	}

	public bool allowInput
	{
		get
		{
			return _allowInput;
		}
		set
		{
			_allowInput = value;
		}
	}

	/// <summary>
	/// Becomes true once NextChunk has moved the index past the last platform, as the last-chunk
	/// branch of ExitAllCarsCor does.
	/// </summary>
	public bool LastChunk()
	{
		return LevelManager.currentLevelChunkID >= currentScenePrefabsManager.levelPlatforms.Length;
	}

	public Car GetCar()
	{
		// Wraps round the pool: after index buforLength - 1 (31 by default), the next call returns
		// car 0 again, whether or not that car is in use.
		if(buforIndex >= carsBufor.Length)
			buforIndex = 0;

		return carsBufor[buforIndex++];
	}

	private Car GetCarNotQueuedAndNotUsed()
	{
		// Scans in pool order and returns the first car that is neither used nor queued. If none
		// is left, it logs an error and returns null.
		for(int i=0; i<carsBufor.Length; i++)
		{
			if(!carsBufor[i].used)
			{
				if(!IsInQueue(carsBufor[i]))
					return carsBufor[i];
			}
		}
		Debug.LogError("[GalmeLor] GetCarNotQueued ::: BŁĄD: All cars in bufor are in queue?!");
		return null;
	}
	
	IEnumerator Start()
	{
		List<Text> textsList = UnityProxy.FindComponents<Text>(gameObject);
		if(textsList!=null)
			LanguageHelper.AddonTMPUGUI(textsList);

		BoardManager.Instance.ShowBoard(BoardManager.Board.loadingScreen);

		carsBufor=new Car[buforLength];
		
		// Car 0 is the scene's own firstCarObject; the others are clones parented under this
		// object.
		for(int i=0; i<carsBufor.Length; i++)
		{
			if(i==0)
				carsBufor[i]=firstCarObject.GetComponent<Car>();
			else
			{
				carsBufor[i]=Instantiate(firstCarObject).GetComponent<Car>();
				carsBufor[i].transform.parent = transform;

			}
		}
		// Every car, including the scene one, is initialised and then disabled before any of them
		// is queued.
		for(int i=0; i<carsBufor.Length; i++)
		{
			carsBufor[i].Init();
			carsBufor[i].Disable(true);
		}
		
		carsQueue=new Car[carsQueueCount];
		
		LevelManager.Instance.OnLevelLoadStarts += HandleLevelLoadStarts;
		LevelManager.Instance.OnLevelLoadIsDone += HandleLevelLoadIsDone;
		LevelManager.Instance.OnLevelUnload += HandleLevelUnload;
		GameManager.Instance.OnStartTransitToAnotherPlatform += HandleStartTransitToAnotherPlatform;
		GameManager.Instance.OnGameContinue += HandleGameContinue;
		GameManager.Instance.OnGameOver += HandleGameOver;
		GameManager.Instance.OnGameWin += HandleGameWin;
		
		// Realtime waits ignore Time.timeScale. HandleLevelLoadStarts is called directly once to
		// give the fresh pool random bodies.
		yield return new WaitForSecondsRealtime(0.1f);
		HandleLevelLoadStarts();
		
		yield return new WaitForSecondsRealtime(1.1f);
		BoardManager.Instance.ShowBoard(BoardManager.Board.mainMenu);
		yield return new WaitForSecondsRealtime(0.1f);
		RateMeController.Instance.TryShow();
		// Input is enabled here only when InitDailyBonus returns false; otherwise this coroutine
		// leaves allowInput false.
		if(!DailyBonusManager.Instance.InitDailyBonus())
		{
			yield return new WaitForSecondsRealtime(0.5f);
			allowInput = true;
		}
	}

	void HandleGameWin ()
	{
		// Resets the rising shot pitch and plays the particles of the final platform, at index
		// Length - 1.
		shootCarPitch = 1;
		currentScenePrefabsManager.levelPlatforms[currentScenePrefabsManager.levelPlatforms.Length-1].platformParticles.ShowParticles();
	}

	void HandleLevelLoadStarts()
	{
		ShopManager.Instance.UpdateUnlockedItems();
		SetRandomCarBodys();
	}

	public void SetRandomCarBodys()
	{
		for(int i=0; i<buforLength; i++)
		{
			carsBufor[i].SetCarBody(ShopManager.Instance.GetUnlockedRandomCarID(true));
		}
	}

	void HandleGameContinue ()
	{
		// Gives back the parking places taken by crashed cars, removes any pending last-place
		// handler and subtracts the crashes from parkedCars. For example, 6 parked with 2 crashed
		// leaves 4 and rolls back 2 places. Input returns after EnableAllowInputCor's one-second
		// realtime delay.
		currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].parking.RollbackParkingPlace(crashedCars);
		ClearOnCarParkEvent();

		parkedCars -= crashedCars;
		crashedCars = 0;

		StartCoroutine("EnableAllowInputCor");
	}
	
	void HandleGameOver ()
	{
		allowInput = false;
		shootCarPitch = 1;
		// Removing ExitAllCars from every car stops a car still driving to the last parking place
		// from starting a transit after the game has ended.
		ClearOnCarParkEvent();
	}

	void ClearOnCarParkEvent()
	{
		for(int i=0; i<carsBufor.Length; i++)
		{
			Car car = carsBufor[i];
			// Removing a handler that was never added has no effect, so this runs on every pool
			// car without checking.
			car.OnCarPark -= ExitAllCars;
		}
	}

	void HandleLevelLoadIsDone()
	{
		parkedCars = 0;
		crashedCars = 0;

		// Looked up again on each load; all per-chunk data used below comes from it.
		currentScenePrefabsManager = FindObjectOfType<ScenePrefabsManager>();

		//Bypass OnLevelUnload(); because of Destroy();
		ResetAllCarsAndInitQueueAtLevelLoadIsDone();

		if(bypasFirst)
		{
			bypasFirst = false;
			return;
		}

		StartCoroutine("EnableAllowInputCor");
	}

	IEnumerator EnableAllowInputCor()
	{
		// Waits one realtime second, independent of Time.timeScale.
		yield return new WaitForSecondsRealtime(1f);
		allowInput = true;
	}

	void HandleStartTransitToAnotherPlatform()
	{
		allowInput = false;
	}

	void HandleLevelUnload()
	{
		for(int i=0; i<carsBufor.Length; i++)
		{
			carsBufor[i].Disable(true);
		}
		Skidmarks.Instance.ClearSkidmarks();
	}

	/// <summary>
	/// Pitch for the shot sound. It is reset to 1 on each new press, on game over and on win, and
	/// raised by 0.025 per shot while the button is held, so the fifth held shot plays at 1.1.
	/// </summary>
	private float shootCarPitch = 1;
	
	void Update ()
	{
		// Nothing here runs during a platform transit, not even closing the szlaban on release.
		if(GameManager.Instance.transitionToAnotherPlatform)
			return;

		// Releasing the button closes the szlaban even when input is not allowed or the game is
		// not running.
		if(Input.GetMouseButtonUp(0))
		{
			if(CurrentSzlaban!=null)
				CurrentSzlaban.Close();
		}

		if(!allowInput)	
			return;
		if(!GameManager.Instance.gameIsRunning)		
			return;

		if(Input.GetMouseButtonDown(0))
		{//shoot
			// A press before nextShotTime is not dropped: the shot is rescheduled for the moment
			// the interval ends, replacing any shot already pending, and the pitch is not reset.
			if(nextShotTime<Time.time)
			{
				shootCarPitch = 1;
				ShootCar();
			}
			else
			{
				CancelInvoke("ShootCar");
				Invoke("ShootCar", nextShotTime-Time.time);
			}
		}
		else
		{
			// Holding the button fires each time the interval has passed, about one shot per
			// shotInterval (0.15 s by default), checked once per frame.
			if(Input.GetMouseButton(0))
			{
				if(nextShotTime<Time.time)
				{
					ShootCar();
				}
			}
		}
	}

	private float nextShotTime;
	private int parkedCars;
	public int crashedCars;

	public void ShootCar()
	{
		// Set first, so that even a shot that returns early for lack of a target blocks the next
		// one for shotInterval.
		nextShotTime = Time.time + shotInterval;

		Transform targetTrans = null;
		// An exception from an out-of-range chunk or missing platform data is logged and leaves
		// targetTrans null, so no shot is fired.
		try
		{
			targetTrans = currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].
				parking.GetTargetParkingPlaceTrans();
		}
		catch(Exception e)
		{
			Debug.LogError("[GalmeLor] exception: " + e.Message + ", currentLevelChunkID = " + LevelManager.currentLevelChunkID);
		}

		if(targetTrans==null)
			return;

		// Shifts the queue forward and pulls a fresh pool car into the last slot.
		Car shootCar=GetFirstCarFromQueue();

		CurrentSzlaban.Open();

		shootCar.Go(currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].carSpawnPoint, 
		            targetTrans, carsSpeed);

		// Checked before SwitchToNextParkingPlace, so the handler goes on the car aimed at the
		// last place; when that car parks, ExitAllCars starts.
		if(currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].parking.LastParkingPlace())
			shootCar.OnCarPark += ExitAllCars;

		currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].parking.SwitchToNextParkingPlace();
		// Counts every fired car; crashes are subtracted later in HandleGameContinue.
		parkedCars++;

		FallingBallSfxManager.Instance.PlaySound(FallingBallSfxManager.ClipType.shootCar, 1, shootCarPitch);
		shootCarPitch += 0.025f;

		ParkIt.Vibration.PlaySlightVibe();
	}

	public int GetParkedCars()
	{
		// Outside a win, one is subtracted: 8 fired cars with no win reports 7.
		if(GameManager.Instance.gameWin)
			return parkedCars;
		else
			return parkedCars - 1;//parking mode and win and first crash
	}

	void ExitAllCars(Car car)
	{
		// Unsubscribed first so the handler runs only once for this car.
		car.OnCarPark -= ExitAllCars;

		// The objects and coins of the platform two ahead are enabled during the transit. With 5
		// platforms, chunk 2 enables index 4, the last valid one, while chunk 3 skips this.
		if(LevelManager.currentLevelChunkID + 2 < currentScenePrefabsManager.levelPlatforms.Length)
		{
			currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID + 2].EnableObjects();
			CoinsController.Instance.EnableCoins(LevelManager.currentLevelChunkID+2);
		}

		GameManager.Instance.StartTransitToAnotherPlatform();

		if(!currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].IsLastChunk())
		{
			currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].platformParticles.ShowParticles();
			wowTxtText.text = wowTxts[UnityEngine.Random.Range(0, wowTxts.Length)];
			wowTxtAnim.Show(null);
		}

		// A fresh empty queue means the old occupants no longer count as queued, and
		// ExitAllCarsCor fills the slots from the front with cars carried over.
		ClearCarsQueue();

		StartCoroutine(ExitAllCarsCor());
	}

	IEnumerator ExitAllCarsCor()
	{
		int counter = 0;
		float startTransitTime = Time.unscaledTime;

		if(LevelManager.currentLevelChunkID + 1 < currentScenePrefabsManager.levelPlatforms.Length)
		{
			// Both points are read before SwitchToNextChunk changes currentLevelChunkID: cars
			// leave through this chunk's organizer and are sent to the next chunk's spawn point.
			Transform getOutPoint = currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].carOrganizer.Trans;
			Transform carSpawnPoint = currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID + 1].carSpawnPoint;

			int waitForCarsCount = 7;

			SwitchToNextChunk();

			while(true)
			{	
				// After the switch, the search centres on the new chunk's organizer position.
				Car c = GetClosestCarWaitingForExit(currentScenePrefabsManager.
				                                    levelPlatforms[LevelManager.currentLevelChunkID].carOrganizer.Trans.position);

				// The first seven cars found (counter 0 to 6) drive out one per exitCarsInterval.
				// Each later car is disabled and placed straight into the next chunk's queue with
				// no wait. The loop ends when no car waits for exit.
				if(counter++ < waitForCarsCount)
				{
					if(c == null)
						break;
					
					c.GoToExit(getOutPoint, carSpawnPoint);

					yield return new WaitForSecondsRealtime(exitCarsInterval);
				}
				else
				{
					if(c == null)
						break;
					
					c.Disable(true);
					AddToNextQueue(c, LevelManager.currentLevelChunkID);
				}
			}
		}
		else//last chunk
		{
			SwitchToNextChunk();
		}

		// Pads the transit to maxEndTransitDelay. If the exits took 1.0 s of the default 1.5 s, it
		// waits 0.5 s more; a longer exit gives a non-positive wait that ends on its first check.
		float waitTime = maxEndTransitDelay - (Time.unscaledTime-startTransitTime);
		yield return new WaitForSecondsRealtime(waitTime);

		GameManager.Instance.EndTransitToAnotherPlatform();

		// The platform just left, at the current index - 1, has its objects and coins switched
		// off.
		if(LevelManager.currentLevelChunkID > 0)
		{
			currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID-1].DisableObjects();
			CoinsController.Instance.DisableCoins(LevelManager.currentLevelChunkID-1);
		}


		// Empty slots are refilled only while the game is not won.
		if(!GameManager.Instance.gameWin)
			FillQueueIfNeed();

		// Input is re-enabled only for chunk indices below 4; from index 4 on, it stays off after
		// a transit. If the button is already held, the szlaban is opened at once.
		if(LevelManager.currentLevelChunkID < 4)
		{
			allowInput = true;
			if(Input.GetMouseButton(0) && CurrentSzlaban!=null)
				CurrentSzlaban.Open();
		}

		wowTxtAnim.Hide(null);
	}

	private Car GetClosestCarWaitingForExit(Vector3 pos)
	{
		// Returns the pool car with waitForExit set that is nearest to pos, or null if there is
		// none; on a tie, the lower index wins.
		float minDist = float.MaxValue;
		int min = -1;

		for(int i=0; i<buforLength; i++)
		{
			if(carsBufor[i].waitForExit)
			{
				float dist = Vector3.Distance(carsBufor[i].transform.position, pos);

				if(dist < minDist)
				{
					min = i;
					minDist = dist;
				}
			}
		}

		if(min < 0)
			return null;

		return carsBufor[min];
	}

	private int GetCarWaitingForExitCount()
	{
		int count = 0;
		for(int i=0; i<buforLength; i++)
		{
			if(carsBufor[i].waitForExit)
			{
				count++;
			}
		}

		return count;
	}

	void SwitchToNextChunk()
	{
		LevelManager.Instance.NextChunk();
	}

	public Vector3 GetSceneCenterPos()
	{
		return currentScenePrefabsManager.GetSceneCenterPos();
	}

	public void DisableRoadInForFirstPlatform()
	{
		// Only platform 0's roadIn and szlaban are hidden.
		currentScenePrefabsManager.levelPlatforms[0].roadIn.gameObject.SetActive(false);
		currentScenePrefabsManager.levelPlatforms[0].szlaban.gameObject.SetActive(false);
	}

	private void ClearCarsQueue()
	{
		// Replaced with a new array of nulls; the previous occupants are not moved or disabled
		// here.
		carsQueue = new Car[carsQueueCount];
	}

	private void ResetAllCarsAndInitQueueAtLevelLoadIsDone()
	{
		// Slot i is placed queueCarDistance * i behind this chunk's spawn point, using the spawn
		// point's rotation.
		for(int i=0; i<buforLength; i++)
		{
			carsBufor[i].Disable(true);
		}
		
		for(int i=0; i<carsQueueCount; i++)
		{
			Car car = GetCarNotQueuedAndNotUsed();
			carsQueue[i]=car;
			carsQueue[i].SetInQueue(currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].
			               carSpawnPoint.position + queueCarDistance * i *
			               -currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].carSpawnPoint.forward,
			               currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].carSpawnPoint.rotation,
			               i, true, false);
		}
	}

	private bool IsInQueue(Car car)
	{
		for(int i=0; i<carsQueueCount; i++)
		{
			if(carsQueue[i]==car)
				return true;
		}
		return false;
	}

	public bool IsInQueueOrQueueIsFull(Car car)
	{
		// The queue is full when no slot is null.
		bool full = true;
		for(int i=0; i<carsQueueCount; i++)
		{
			if(carsQueue[i]==null)
				full = false;
			else if(carsQueue[i]==car)
				return true;
		}

		return full;
	}
	
	private Car GetFirstCarFromQueue()
	{
		// The replacement is looked up before shifting, while the old front car is still in slot
		// 0, so IsInQueue keeps it from being picked as its own replacement.
		Car firstCar=carsQueue[0];
		Car carNotQueued=GetCarNotQueuedAndNotUsed();
		for(int i=0; i<carsQueueCount; i++)
		{
			// Each car moves from slot i + 1 to slot i; with the default spacing, the car 11 units
			// back moves to 5.5. The last slot takes the fresh car.
			if(i+1 < carsQueueCount)
			{
				carsQueue[i]=carsQueue[i+1];
				carsQueue[i].SetInQueue(currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].
				                        carSpawnPoint.position + queueCarDistance * i *
				                        -currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].carSpawnPoint.forward,
				                        currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].carSpawnPoint.rotation,
				                        i, false, true);
			}
			else
			{
				carsQueue[i]=carNotQueued;
				carsQueue[i].SetInQueue(currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].
				                        carSpawnPoint.position + queueCarDistance * i * 
				                        -currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].carSpawnPoint.forward,
				                        currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].carSpawnPoint.rotation,
				                        i, true, false);
			}
		}
		return firstCar;
	}

	/// <summary>
	/// Uses chunkID's spawn point and fills the first empty slot. A car already queued is left
	/// alone, and with no empty slot the car is disabled instead.
	/// </summary>
	public void AddToNextQueue(Car car, int chunkID)
	{
		if(IsInQueue(car))
			return;

		for(int i=0; i<carsQueueCount; i++)
		{
			if(carsQueue[i] == null)
			{
				carsQueue[i] = car;
				carsQueue[i].SetInQueue(currentScenePrefabsManager.levelPlatforms[chunkID].
				                        carSpawnPoint.position + queueCarDistance * i * 
				                        -currentScenePrefabsManager.levelPlatforms[chunkID].carSpawnPoint.forward,
				                        currentScenePrefabsManager.levelPlatforms[chunkID].carSpawnPoint.rotation,
				                        i, false, false);
				return;
			}
		}

		car.Disable(true);
	}

	private void FillQueueIfNeed()
	{
		for(int i=0; i<carsQueueCount; i++)
		{
			if(carsQueue[i]==null)
			{
				Car carNotQueued = GetCarNotQueuedAndNotUsed();
				if(IsInQueue(carNotQueued))
				{
					carNotQueued.name += UnityEngine.Random.Range(10, 100);
					Debug.LogError("FillQueueIfNeed ::: car " + carNotQueued.name + " already is in queue!!!");
				}
				// The car first jumps to (carsQueueCount + 1) spacings behind the spawn point,
				// which is 11 * 5.5 = 60.5 units with the defaults and beyond the last slot.
				// SetInQueue then assigns it slot i.
				carNotQueued.transform.position = currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].
					carSpawnPoint.position + queueCarDistance * (carsQueueCount + 1) *
					-currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].carSpawnPoint.forward;

				carsQueue[i] = carNotQueued;
				carsQueue[i].SetInQueue(currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].
				                        carSpawnPoint.position + queueCarDistance * i * 
				                        -currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].carSpawnPoint.forward,
				                        currentScenePrefabsManager.levelPlatforms[LevelManager.currentLevelChunkID].carSpawnPoint.rotation,
				                        i, false, false);
			}
		}
	}
}
