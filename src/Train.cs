using UnityEngine;

/// <summary>
/// A train on a platform. A car that hits it while enabledTrain is set crashes; one that only passes
/// through its zone gets a near miss. It is moved by the scene's FallingBallMove.
/// </summary>
public class Train : MonoBehaviour 
{
	public bool enabledTrain = true;
	public Transform coinPosHelperA;
	public Transform coinPosHelperB;

	/// <summary>
	/// Spots for coins that ride along with the train; either may be null.
	/// </summary>
	public Transform GetCoinPosHelperA()
	{
		return coinPosHelperA;
	}

	public Transform GetCoinPosHelperB()
	{
		return coinPosHelperB;
	}
}
