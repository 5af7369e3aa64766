/*
 * Throttles interstitials with a minimum wait in seconds that depends on a stage count. The waits
 * come from the remote config array "InterstitialRatio", or the fallback 0, 300, 30. The last show
 * time and the stage are kept in prefs. Each show moves to the next stage until the last entry,
 * whose wait then applies to every later show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DORMEZOInterstitialRatioMng : DORMEZOSingleton<DORMEZOInterstitialRatioMng> {

	private const string LAST_INTERSTITIAL_TIME = "lastInterstitialShowed";
	private const string LAST_INTERSTITIAL_STAGE = "lastInterstitialStage";

	private const string INTERSTITIAL_REMOTE_CONFIG_KEY = "InterstitialRatio";

	private DateTime _lastInterstitialShowed;
	private int _lastInterstitialStage;
	/// <summary>
	/// Wait seconds indexed by stage; entries are objects and are parsed through ToString in
	/// IsTimeToShow.
	/// </summary>
	private List<object> _minWaitingBetweenInterstitialList;
	
	public DORMEZOInterstitialRatioMng()
	{
		// With no saved time it defaults to now, so stage 0's wait counts from construction.
		_lastInterstitialShowed = DateTime.Parse(DORMEZOPlayerPrefsWrapperSc.GetValue(LAST_INTERSTITIAL_TIME, DateTime.Now.ToString()));
		_lastInterstitialStage = DORMEZOPlayerPrefsWrapperSc.GetValue(LAST_INTERSTITIAL_STAGE, _lastInterstitialStage);

		UpdateFromConfig();
	}

	void UpdateFromConfig()
	{
		_minWaitingBetweenInterstitialList = DORMEZOConfig.Instance().GetArray(INTERSTITIAL_REMOTE_CONFIG_KEY);

		if(_minWaitingBetweenInterstitialList == null || _minWaitingBetweenInterstitialList.Count == 0)
		{
			_minWaitingBetweenInterstitialList = new List<object>();
			Debug.Log(this.name + " no interstitial dictionary ! InterstitialRatio");
			if(_minWaitingBetweenInterstitialList.Count == 0)
			{
				//hard coded backup
				_minWaitingBetweenInterstitialList.Add(0);
				_minWaitingBetweenInterstitialList.Add(300);
				_minWaitingBetweenInterstitialList.Add(30);
			}
		}
	}

	bool IsTimeToShow()
	{
		TimeSpan diff = DateTime.Now.Subtract(_lastInterstitialShowed);

		// With the fallback list and stage 1, this gives 300 seconds.
		int waitSeconds = int.Parse(_minWaitingBetweenInterstitialList[_lastInterstitialStage].ToString());
		Debug.Log("time left for interstitial waitSeconds:" + waitSeconds  + ", time left " + diff.TotalSeconds);

		// Strictly greater: an elapsed 300.0 seconds against a 300-second wait still returns
		// false.
		if(diff.TotalSeconds - waitSeconds > 0)
		{
			return true;
		}
	
		return false;
	}

	public void SaveNewTimeAndStage()
	{
		DORMEZOPlayerPrefsWrapperSc.SetValue(LAST_INTERSTITIAL_TIME, DateTime.Now.ToString());

		// With three entries the stage goes 0, 1, 2 and then stays at 2, so later shows are 30
		// seconds apart.
		if(_lastInterstitialStage < _minWaitingBetweenInterstitialList.Count -1)
		{
			_lastInterstitialStage++;

			DORMEZOPlayerPrefsWrapperSc.SetValue(LAST_INTERSTITIAL_STAGE, _lastInterstitialStage);
		}

	}

	public void ShowInterstitialIfNeeded(string location)
	{
		// Reread on every call because SaveNewTimeAndStage stores the new time only in prefs.
		// With none saved yet, the wait still counts from the constructor's time.
		_lastInterstitialShowed = DateTime.Parse(DORMEZOPlayerPrefsWrapperSc.GetValue(LAST_INTERSTITIAL_TIME, _lastInterstitialShowed.ToString()));

		if(IsTimeToShow())
		{
			DORMEZOChartBoostSc.ShowInterstitial(location);
			SaveNewTimeAndStage();
		}
	}
}
