using System;
using UnityEngine;

/// <summary>
/// Lives: five at most, one used for each run, and one back for every 20 minutes below the top.
/// </summary>
public class DORMEZOEnergyMng : DORMEZOSingleton<DORMEZOEnergyMng>
{
	public const int MAX_ENERGY = 5;
	public const int REFILL_MINUTES = 20;

	private const string ENERGY = "DORMEZOEnergyMng.energy";
	private const string REFILL_TIME = "DORMEZOEnergyMng.refillTime";

	public bool HasEnergy()
	{
		return Energy() > 0;
	}

	public void UseEnergy()
	{
		int energy = Energy();

		// The refill clock starts when the first life of a full stock is used.
		if(energy == MAX_ENERGY)
			DORMEZOPlayerPrefsWrapperSc.SetValue(REFILL_TIME, DateTime.Now.ToString());

		DORMEZOPlayerPrefsWrapperSc.SetValue(ENERGY, Math.Max(energy - 1, 0));
		Debug.Log("DORMEZOEnergyMng.UseEnergy left:" + Energy());
	}

	/// <summary>
	/// Gives back the lives earned since the refill clock started; the clock keeps the minutes left
	/// over.
	/// </summary>
	int Energy()
	{
		int energy = DORMEZOPlayerPrefsWrapperSc.GetValue(ENERGY, MAX_ENERGY);
		if(energy < MAX_ENERGY)
		{
			DateTime since = DateTime.Parse(DORMEZOPlayerPrefsWrapperSc.GetValue(REFILL_TIME, DateTime.Now.ToString()));
			int earned = (int)(DateTime.Now - since).TotalMinutes / REFILL_MINUTES;
			if(earned > 0)
			{
				energy = Math.Min(energy + earned, MAX_ENERGY);
				DORMEZOPlayerPrefsWrapperSc.SetValue(ENERGY, energy);
				DORMEZOPlayerPrefsWrapperSc.SetValue(REFILL_TIME, since.AddMinutes(earned * REFILL_MINUTES).ToString());
			}
		}
		return energy;
	}
}
