using UnityEngine;

/// <summary>
/// One chunk of a level: its barrier, spawn point, parking, organizer, coin places and trains.
/// </summary>
public class LevelPlatform : MonoBehaviour 
{
	public Szlaban szlaban;
	public Transform carSpawnPoint;
	public Parking parking;
	public PlatformParticles platformParticles;
	public CarOrganizer carOrganizer;
	public Transform roadIn;
	public Transform[] winCoinPlaces;
	public Train[] trains1;

	public void EnableObjects()
	{
		SetTrainsActive(true);
	}

	public void DisableObjects()
	{
		SetTrainsActive(false);
	}

	private void SetTrainsActive(bool active)
	{
		for(int i=0; i<trains1.Length; i++)
		{
			if(trains1[i] != null)
				trains1[i].gameObject.SetActive(active);
		}
	}

	public bool IsLastChunk()
	{
		ScenePrefabsManager manager = GetComponentInParent<ScenePrefabsManager>();
		return manager.levelPlatforms[manager.levelPlatforms.Length - 1] == this;
	}
}
