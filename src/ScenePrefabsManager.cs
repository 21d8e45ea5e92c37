using UnityEngine;

/// <summary>
/// Root of the "Levels" scene: the level's platforms and the chain of scenery pieces.
/// </summary>
public class ScenePrefabsManager : MonoBehaviour 
{
	public LevelPlatform[] levelPlatforms;
	public ScenePrefab[] scenePrefabs;

	void Start()
	{
		// Each scenery piece snaps to the end of the one before it.
		for(int i=0; i<scenePrefabs.Length; i++)
		{
			scenePrefabs[i].Init(i == 0 ? null : scenePrefabs[i-1]);
		}

		for(int i=0; i<levelPlatforms.Length; i++)
		{
			// One step of eight per platform and per level: level 0 gives 2, 6, 10 and 14 places.
			levelPlatforms[i].parking.InitParking(Mathf.Clamp01((LevelManager.currentLevelID + i) / 8f));

			// Trains from the third platform on wait until ExitAllCars enables them.
			if(i >= 2)
				levelPlatforms[i].DisableObjects();
		}

		MovingParking[] movingParkings = GetComponentsInChildren<MovingParking>(true);
		for(int i=0; i<movingParkings.Length; i++)
		{
			movingParkings[i].Init();
		}
	}

	public Vector3 GetSceneCenterPos()
	{
		Vector3 sum = Vector3.zero;
		for(int i=0; i<levelPlatforms.Length; i++)
		{
			sum += levelPlatforms[i].transform.position;
		}
		return sum / levelPlatforms.Length;
	}

	public int GetCarsAmountInAllPlatform()
	{
		int count = 0;
		for(int i=0; i<levelPlatforms.Length; i++)
		{
			count += levelPlatforms[i].parking.currentParkingPlacesTrans.Length;
		}
		return count;
	}
}
