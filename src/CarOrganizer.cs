/*
 * Trigger volume for one chunk: a Car that enters it and passes AbleToGetCoin is sent to lerp to
 * this transform with myChunk + 1. The game-run subscription made in Start is removed on destroy.
 */
using UnityEngine;

public class CarOrganizer : MonoBehaviour 
{
	private const int maxIndex = 9;

	public int myChunk;

	private Transform trans;
	public Transform Trans
	{
		get
		{
			if(trans == null)
				trans = transform;
			return trans;
		}
	}

	void Start () 
	{
		GameManager.Instance.OnGameRun += HandleGameRun;
	}

	void OnDestroy()
	{
		if(GameManager.Instance != null)
			GameManager.Instance.OnGameRun -= HandleGameRun;
	}

	void HandleGameRun ()
	{
	}

	void OnTriggerEnter(Collider c)
	{
		Car car = c.GetComponent<Car>();
		if(car != null)
		{
			if(car.AbleToGetCoin())
			{
				car.LerpToTransform(Trans, myChunk + 1);
			}
		}
	}
}
