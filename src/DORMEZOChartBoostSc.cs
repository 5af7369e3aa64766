/*
 * Keeps one Chartboost component alive across scenes. It starts the Chartboost binding on Android,
 * using ids from DORMEZOConfig, and offers static wrappers for showing and caching interstitials
 * and More Apps. Every static wrapper goes through Instance(), which finds or builds the component
 * and calls InitCB, so the first use of any wrapper also initializes Chartboost. Disabling or
 * pausing clears _cbinit, so the next enable, resume or Instance() call runs InitCB again and
 * raises chartboostInitialized once more. On Android the back key goes first to Chartboost, then
 * to a one-time More Apps offer, then to quitting the app.
 */
using UnityEngine;
using Chartboost;

public class DORMEZOChartBoostSc : MonoBehaviour 
{
	/// Use this to subscribe e.g to access Chartboost API after initialized
	public static event System.Action chartboostInitialized; //the main thing to do
	
	/// <summary>
	/// The inspector value is only the fallback: InitCB replaces it with the "chartboostId" config
	/// value, reading this field as the default.
	/// </summary>
	public string appId = "YOUR_CHARTBOOST_APP_ID";
	public string appSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";

	/// <summary>
	/// Set by the first Awake to run or by CreatePrefabs; any later copy destroys itself in Awake.
	/// </summary>
	static DORMEZOChartBoostSc _instance; //single instances of Chartboost
	/// <summary>
	/// Guards InitCB on this instance. False means the next InitCB call reloads the config ids and
	/// calls CBBinding.init again on Android.
	/// </summary>
	bool _cbinit=false;
    /// <summary>
    /// Once set, the back key quits instead of offering More Apps. Nothing in this class clears it,
    /// so the offer happens at most once per instance.
    /// </summary>
    bool _alreadyShowedMoreAppsOnExit=false;
	
	// Make sure that there's one instance of CBBinding when we switch scenes
	void Awake()
	{
		// A duplicate removes its whole GameObject and returns before InitCB, so only the first
		// instance initializes.
		if(_instance!=null && _instance!=this)
		{
			DestroyImmediate (this.gameObject);
            return;
		}
		
		DontDestroyOnLoad(gameObject);
		
		// When CreatePrefabs adds this component to an inactive object, Awake only runs at
		// SetActive(true). By then _instance already equals this, so this branch is skipped.
		if (_instance == null) 
		{
			_instance=this;
		}

        InitCB();
	}

#region EventManaging
    /// <summary>
    /// OnDisable clears _cbinit, so re-enabling initializes again here. On the first enable, Awake
    /// has already set the flag, so this call does nothing.
    /// </summary>
    void OnEnable()
    {
        InitCB();
        
        /// Subscribe to Interstitial Chartboost messages.
        CBManager.didFailToLoadInterstitialEvent += didFailToLoadInterstitialEvent;
        CBManager.didDismissInterstitialEvent += didDismissInterstitialEvent;
        CBManager.didCloseInterstitialEvent += didCloseInterstitialEvent;
        CBManager.didClickInterstitialEvent += didClickInterstitialEvent;
        CBManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
        CBManager.didShowInterstitialEvent += didShowInterstitialEvent;
        
        /// Subscribe to More Apps Chartboost messages.
        CBManager.didFailToLoadMoreAppsEvent += didFailToLoadMoreAppsEvent;
        CBManager.didDismissMoreAppsEvent += didDismissMoreAppsEvent;
        CBManager.didCloseMoreAppsEvent += didCloseMoreAppsEvent;
        CBManager.didClickMoreAppsEvent += didClickMoreAppsEvent;
        CBManager.didCacheMoreAppsEvent += didCacheMoreAppsEvent;
        CBManager.didShowMoreAppsEvent += didShowMoreAppsEvent;
    }
    
    void OnDisable()
    {
        _cbinit = false; //force reinit, because re-enabling doesn't mean restart
       UnityEngine.Debug.Log("Disable Chartboost appId:"+appId);
        /// Remove event handlers
        
        CBManager.didFailToLoadInterstitialEvent -= didFailToLoadInterstitialEvent;
        CBManager.didDismissInterstitialEvent -= didDismissInterstitialEvent;
        CBManager.didCloseInterstitialEvent -= didCloseInterstitialEvent;
        CBManager.didClickInterstitialEvent -= didClickInterstitialEvent;
        CBManager.didCacheInterstitialEvent -= didCacheInterstitialEvent;
        CBManager.didShowInterstitialEvent -= didShowInterstitialEvent;
        
        CBManager.didFailToLoadMoreAppsEvent -= didFailToLoadMoreAppsEvent;
        CBManager.didDismissMoreAppsEvent -= didDismissMoreAppsEvent;
        CBManager.didCloseMoreAppsEvent -= didCloseMoreAppsEvent;
        CBManager.didClickMoreAppsEvent -= didClickMoreAppsEvent;
        CBManager.didCacheMoreAppsEvent -= didCacheMoreAppsEvent;
        CBManager.didShowMoreAppsEvent -= didShowMoreAppsEvent;
    }
    
/// Interstitial Chartboost handlers
void didFailToLoadInterstitialEvent(string location)
{
    UnityEngine.Debug.Log("didFailToLoadInterstitialEvent: " + location);
}

void didDismissInterstitialEvent(string location)
{
    UnityEngine.Debug.Log("didDismissInterstitialEvent: " + location);
 }

void didCloseInterstitialEvent(string location)
{
    UnityEngine.Debug.Log("didCloseInterstitialEvent: " + location);
 }

void didClickInterstitialEvent(string location)
{
    UnityEngine.Debug.Log("didClickInterstitialEvent: " + location);
 }

void didCacheInterstitialEvent(string location)
{
    UnityEngine.Debug.Log("didCacheInterstitialEvent: " + location);
 }

void didShowInterstitialEvent(string location)
{
    UnityEngine.Debug.Log("didShowInterstitialEvent: " + location);
}

/// Interstitial More Apps handlers
void didFailToLoadMoreAppsEvent()
{
    UnityEngine.Debug.Log("didFailToLoadMoreAppsEvent");
}

void didDismissMoreAppsEvent()
{
    UnityEngine.Debug.Log("didDismissMoreAppsEvent");
 }

void didCloseMoreAppsEvent()
{
    UnityEngine.Debug.Log("didCloseMoreAppsEvent");
 }

void didClickMoreAppsEvent()
{
    UnityEngine.Debug.Log("didClickMoreAppsEvent");
 }

void didCacheMoreAppsEvent()
{
    UnityEngine.Debug.Log("didCacheMoreAppsEvent");
 }

void didShowMoreAppsEvent()
{
    UnityEngine.Debug.Log("didShowMoreAppsEvent");
}


#endregion

    public void Update()
    {
        // On Android the Escape key code is the hardware back button.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape)) 
        {
            // When onBackPressed returns true the press stops here. Otherwise it falls through to
            // the More Apps or exit handling.
            if(Chartboost.CBBinding.onBackPressed())
            {
                return;
            }
            
            HandleMoreAppsOnAndroidBackButton();
        }
    }

    /// <summary>
    /// The first back press with no ad on screen and a cached More Apps page shows that page
    /// instead of quitting. A visible impression, an empty cache or any later press quits at once.
    /// </summary>
    private void HandleMoreAppsOnAndroidBackButton()
    {
        if (_alreadyShowedMoreAppsOnExit)
        {
            OpenExitWindow();
        }
        else
        {
            if (!CBBinding.isImpressionVisible() && HasCachedMoreApps())
            {
                _alreadyShowedMoreAppsOnExit = true;
                ShowMoreApps();
            }
            else
            {
                OpenExitWindow();
            }
        }
    }

    private void OpenExitWindow()
    {
        Application.Quit();
    }

    public static bool IsImpressionVisible()
    {
        return CBBinding.isImpressionVisible();
    }

#region StaticMethods

    public static DORMEZOChartBoostSc Instance()
    {   
        // Unity's Object bool test is also false for a destroyed component, so a destroyed
        // instance is rebuilt as well as a missing one.
        if(!_instance)
        {
            _instance=CreatePrefabs();
        }
        
        // Called on every access: it does nothing while _cbinit is set, but it re-initializes
        // after a pause or disable.
        _instance.InitCB();
        return _instance;
    }

    void InitCB()
    {
        if(!_cbinit)
        {
            _cbinit = true;

            // Both ids are read again on each re-initialization, with the current field values as
            // defaults.
            appId = DORMEZOConfig.Instance().GetValue("chartboostId", appId);
            appSignature = DORMEZOConfig.Instance().GetValue("chartboostSignature", appSignature);
            UnityEngine.Debug.Log("Initial Chartboost appId:"+appId);
             
            if (Application.platform == RuntimePlatform.Android)
            {
                CBBinding.init();
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
            }

            if (chartboostInitialized!=null)
            {
                chartboostInitialized(); //Call initialized event
            }
        }
    }
	
	/// <summary>
	/// Reuses a scene object named "ChartboostManager" if one exists, adding CBManager and this
	/// component only where missing. Otherwise it builds a new object and keeps it inactive while
	/// both components are added. That way this component's Awake and InitCB only run at
	/// SetActive(true), after the empty-id defaults below are filled in.
	/// </summary>
	private static DORMEZOChartBoostSc CreatePrefabs()
	{
		GameObject go = GameObject.Find ("ChartboostManager");
		
		if (!go) 
		{
		    go=new GameObject ("ChartboostManager");
			go.SetActive (false);
			go.AddComponent<CBManager>();
			_instance=go.AddComponent<DORMEZOChartBoostSc>();
			
			
			if(_instance.appId==null||_instance.appId.Length==0)
			{
				_instance.appId = "YOUR_CHARTBOOST_APP_ID";
			}
			
			if(_instance.appSignature==null||_instance.appSignature.Length==0)
			{
				_instance.appSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
			}
			
			go.SetActive (true);
		} 
		else
		{
			// GameObject.Find returns only active objects, so a component added on this branch
			// gets its Awake straight away.
			CBManager cm=go.GetComponent<CBManager>();
			
			if(cm==null)
			{
				cm=go.AddComponent<CBManager>();
			}
			
            _instance=go.GetComponent<DORMEZOChartBoostSc>();
			
			if(_instance==null)
			{
                _instance=go.AddComponent<DORMEZOChartBoostSc>();
			}
		}

		return _instance;
	}

    #endregion
    #region MonoMethods
    /// <summary>
    /// A pause drops the flag, so resuming re-reads the config ids and re-runs CBBinding.init on
    /// Android.
    /// </summary>
    void OnApplicationPause(bool pause) 
    {
        if (pause) 
        {
            _cbinit=false; //force reinitialize the next time
        }
        else
        {
            InitCB();
        }
    }
    #endregion
    #region Instance Methods


	/// <summary>
	/// The no-ads check blocks showing and caching interstitials only; the More Apps methods do not
	/// check it.
	/// </summary>
	void ShowInterstitialImpl(string location = null)
	{
        if(DORMEZOAdsManagerSc.IsNoAds())
        {
            Debug.Log("NoAds, so no Interstitial !!");
            return;
        }
            
        Debug.Log("Show interstitial "+location);
		
		// After showing, the same location is cached again for the next request.
		CBBinding.showInterstitial(location);
		CBBinding.cacheInterstitial (location);
	}

	void ShowMoreAppsImpl()
	{
		Debug.Log("More  Apps ");
		
		CBBinding.showMoreApps();
		CBBinding.cacheMoreApps ();
	}
	
	void CacheMoreAppsImpl()
	{
        CBBinding.cacheMoreApps ();
	}
	
	bool HasCachedMoreAppsImpl()
	{
		return CBBinding.hasCachedMoreApps();
	}
	
	void CacheInterstitialImpl(string location = null)
	{
        if(DORMEZOAdsManagerSc.IsNoAds())
        {
            return;
        }

        CBBinding.cacheInterstitial (location);
	}

	public bool HasCacheInterstitialImpl(string location = null)
	{
		return CBBinding.hasCachedInterstitial(location);
	}
	
    #endregion
    #region Static methods

	/// <summary>
	/// Every static wrapper below goes through Instance(), so whichever is called first creates and
	/// initializes the manager if needed.
	/// </summary>
	public static void ShowInterstitial(string location = null)
	{
		Instance().ShowInterstitialImpl (location);
	}
	
	public static void CacheInterstitial(string location = null)
	{
		Instance().CacheInterstitialImpl (location);
	}


	public static void ShowMoreApps()
	{
		Instance ().ShowMoreAppsImpl ();
	}

	public static void CacheMoreApps()
	{
		Instance ().CacheMoreAppsImpl ();
	}

	public static bool HasCachedMoreApps()
	{
		return Instance ().HasCachedMoreAppsImpl();
	}
	
	public static bool HasCacheInterstitial(string location = null)
	{
		return Instance ().HasCacheInterstitialImpl (location);
	}
	
    #endregion
}
