/*
 * Writes the latest Chartboost interstitial event, and each chartboostInitialized signal, to a
 * TextMesh on the same object so they can be seen on the device. Handlers subscribe in OnEnable
 * and unsubscribe in OnDisable. Each message ends with a shared counter, so repeated identical
 * events can be told apart.
 */
using UnityEngine;
using Chartboost;

public class DORMEZOChartboostInterstitialDebugLine : MonoBehaviour {

	TextMesh _tm;
	
	void Awake ()
	{
		DontDestroyOnLoad (gameObject);
		 
		// Null when the object has no TextMesh; every handler checks _tm first and then does
		// nothing.
		_tm=GetComponent<TextMesh> ();
	}
	
	/// <summary>
	/// Static, so every instance shares it across scenes. The post-increment shows the value before
	/// bumping it, so the first message ends in 0, the next in 1.
	/// </summary>
	static int _counter=0;
	
	/// Subscribe to events
	void OnEnable()
	{
		// OnDisable removes exactly these handlers, so a disable and enable cycle does not double
		// the calls.
		DORMEZOChartBoostSc.chartboostInitialized += ChartboostInitialized;
		
		/// Subscribe to Chartboost Interstitial events
		CBManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
		CBManager.didShowInterstitialEvent += didShowInterstitialEvent;
		
		CBManager.didFailToLoadInterstitialEvent += didFailToLoadInterstitialEvent;
		CBManager.didDismissInterstitialEvent += didDismissInterstitialEvent;
		CBManager.didCloseInterstitialEvent += didCloseInterstitialEvent;
		CBManager.didClickInterstitialEvent += didClickInterstitialEvent;
	}
	
#region Remove event handlers
	
	/// Remove event handlers before the CBBinding game object is destroyed.
	void OnDisable()
	{
		UnregisterEvents ();
	}
	
    /// Remove event handlers 
    private void UnregisterEvents()
    {
		DORMEZOChartBoostSc.chartboostInitialized -= ChartboostInitialized;
		
		// Clears the event listeners
		CBManager.didCacheInterstitialEvent -= didCacheInterstitialEvent;
		CBManager.didShowInterstitialEvent -= didShowInterstitialEvent;

        CBManager.didFailToLoadInterstitialEvent -= didFailToLoadInterstitialEvent;
        CBManager.didDismissInterstitialEvent -= didDismissInterstitialEvent;
        CBManager.didCloseInterstitialEvent -= didCloseInterstitialEvent;
        CBManager.didClickInterstitialEvent -= didClickInterstitialEvent;
    }
	
#endregion
#region Chartboost event handlers

	void ChartboostInitialized()
	{
		if(_tm)
		{
			_tm.text="charboost intialized "+ _counter++;
		}
	}
	
	void didFailToLoadInterstitialEvent(string location)
	{
		if(_tm)
		{
			_tm.text="failed to load interstitial:"+location+" "+ _counter++;
		}
	}
	
	void didDismissInterstitialEvent(string location)
	{
		if(_tm)
		{
			_tm.text="Dismiss interstitial event:"+location+" "+ _counter++;
		}
	}
	
	void didCloseInterstitialEvent(string location)
	{
		if(_tm)
		{
			_tm.text="Closed interstitial event:"+location+" "+ _counter++;
		}
	}
	
	void didClickInterstitialEvent(string location)
	{
		if(_tm)
		{
			_tm.text="Clicked interstitial event:"+location+" "+ _counter++;
		}
	}

	void didCacheInterstitialEvent(string location)
	{
		if(_tm)
		{
			_tm.text="Cached interstitial:"+location+" "+ _counter++;
		}
	}

	void didShowInterstitialEvent(string location)
	{
		if(_tm)
		{
			_tm.text="Showed interstitial:"+location+" "+ _counter++;
		}
	}
#endregion	
}
