/*
 * On Android and iPhone, requests a start-of-session interstitial once Chartboost reports it is
 * ready, then loads level 1 when that ad shows, fails to load, or six seconds pass without any
 * interstitial showing. On other platforms it loads level 1 at once. Chartboost events are
 * subscribed in OnEnable and removed just before the level load. The done,
 * _showedInterstitialEvent and _alreadyLoadedNextLevel flags keep caching and loading to one run
 * each.
 */
using System.Collections;
using Chartboost;
using UnityEngine;

public class DORMEZOChartboostOnStartSc : MonoBehaviour {
	private const string INTERSTITIAL_START_SESSION = "sessionStart";
	private const int MAIN_LEVEL = 1;
	private bool done;
	private bool _showedInterstitialEvent;
	private bool _alreadyLoadedNextLevel;

	private void Start()
	{
		StartCoroutine(showInterstitialCoro());
	}

	private IEnumerator showInterstitialCoro()
	{
		yield return new WaitForEndOfFrame();

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Called directly as well as through the chartboostInitialized event; the done flag
			// lets only the first of the two cache the ad.
			ChartboostInitialized();
			yield return new WaitForSeconds(6.0f);

			// If an interstitial showed, the show handler has already loaded the level; otherwise
			// this timeout does it, and LoadMainLevel's own guard stops a second load after a
			// failure.
			if(!_showedInterstitialEvent)
			{
				LoadMainLevel();
			}
		}
		else
		{
			LoadMainLevel();
		}
	}

	private void LoadMainLevel()
	{
		// Skips the load when level 1 is already active or a load was already started, so show,
		// failure and timeout can all call this safely.
		if(Application.loadedLevel != MAIN_LEVEL && !_alreadyLoadedNextLevel)
		{
			_alreadyLoadedNextLevel = true;
			// Unsubscribing first means later Chartboost callbacks no longer reach this component
			// once the level changes.
			UnregisterEvents();
			Application.LoadLevel(MAIN_LEVEL);
		}
	}

	void OnEnable()
	{
		DORMEZOChartBoostSc.chartboostInitialized += ChartboostInitialized;

		CBManager.didCacheInterstitialEvent += this.didCacheInterstitialEvent;
		CBManager.didShowInterstitialEvent += this.didShowInterstitialEvent;
		CBManager.didFailToLoadInterstitialEvent += this.didFailToLoadInterstitialEvent;
		CBManager.didDismissInterstitialEvent += this.didDismissInterstitialEvent;
		CBManager.didCloseInterstitialEvent += this.didCloseInterstitialEvent;
		CBManager.didClickInterstitialEvent += this.didClickInterstitialEvent;


	}

	void OnDisable()
	{
		UnregisterEvents();
	}

	private void UnregisterEvents()
	{
		DORMEZOChartBoostSc.chartboostInitialized -= ChartboostInitialized;

		CBManager.didCacheInterstitialEvent -= this.didCacheInterstitialEvent;
		CBManager.didShowInterstitialEvent -= this.didShowInterstitialEvent;
		CBManager.didFailToLoadInterstitialEvent -= this.didFailToLoadInterstitialEvent;
		CBManager.didDismissInterstitialEvent -= this.didDismissInterstitialEvent;
		CBManager.didCloseInterstitialEvent -= this.didCloseInterstitialEvent;
		CBManager.didClickInterstitialEvent -= this.didClickInterstitialEvent;

	}

	void ChartboostInitialized()
	{
		if(!done)
		{
			done = true;
			DORMEZOChartBoostSc.CacheInterstitial(INTERSTITIAL_START_SESSION);
		}
	}

	/// <summary>
	/// A load failure for the session location ends the wait early instead of waiting for the
	/// timeout.
	/// </summary>
	void didFailToLoadInterstitialEvent(string location)
	{
		if(INTERSTITIAL_START_SESSION == location)
		{
			LoadMainLevel();
		}
	}

	void didDismissInterstitialEvent(string location)
	{}

	void didCloseInterstitialEvent(string location)
	{}

	void didClickInterstitialEvent(string location)
	{}

	/// <summary>
	/// A cached ad for the session location is shown right away; other locations are ignored.
	/// </summary>
	void didCacheInterstitialEvent(string location)
	{
			if(INTERSTITIAL_START_SESSION == location)
			{	
				DORMEZOChartBoostSc.ShowInterstitial(location);
			}
	}

	void didShowInterstitialEvent(string location)
	{
		// Set for any location, so a show at another location also cancels the timeout's level
		// load.
		_showedInterstitialEvent = true;

		if(INTERSTITIAL_START_SESSION == location)
		{	
			LoadMainLevel();
		}
	}
}
