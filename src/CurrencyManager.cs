using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The coin total, kept between sessions, and this run's coins and near misses.
/// </summary>
public class CurrencyManager : MonoBehaviour 
{
	private static CurrencyManager instance;

	public static CurrencyManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<CurrencyManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Fires with the new total after every change.
	/// </summary>
	public Action<int> OnCoinsChange;

	// Coins and near misses of the current run; GameManager resets them when a level starts.
	public int currentCoins;
	public int currentMisses;

	/// <summary>
	/// Stored with ObscuredPrefs so it persists between sessions.
	/// </summary>
	public int coinsValue
	{
		get
		{
			return ObscuredPrefs.GetInt("coinsValue", 0);
		}
		set
		{
			ObscuredPrefs.SetInt("coinsValue", value);
			if(OnCoinsChange != null)
				OnCoinsChange(value);
		}
	}

	public void AddCoin(int value, bool addToCurrent = false)
	{
		coinsValue += value;
		if(addToCurrent)
			currentCoins += value;
	}

	public void SpendCoint(int value)
	{
		coinsValue -= value;
	}

	public void AddNearMiss()
	{
		currentMisses++;
	}
}
