using UnityEngine;
using System;
public class DORMEZOAppsFlyer: MonoBehaviour
{
	private static bool _initialized = false;
	private static System.DateTime _appStartTime;
	private static System.DateTime _lastPausedTime;
	private static System.DateTime _lastResumedTime;
	public string AppsFlyerKey="YOUR_APPSFLYER_DEV_KEY";
    public string AppsFlyerAppId=string.Empty; //ios only
    public const int MAINMENU_LEVEL=1;
    public int EventSecondsFromResume=10;
    public int EventSecondsForRestart=3600;

	/// <summary>
	/// Config values override the inspector fields before use, so the key and timings come from
	/// DORMEZOConfig when it has them.
	/// </summary>
	void Awake()
	{
        //Apologizes for that. Just trying to work with Config library
        EventSecondsFromResume=DORMEZOConfig.Instance().GetValue("sessionSecondsFromResume",EventSecondsFromResume);
        EventSecondsForRestart=DORMEZOConfig.Instance().GetValue("sessionSecondsForRestart",EventSecondsForRestart);
        AppsFlyerAppId=DORMEZOConfig.Instance().GetValue("appsFlyerAppId",AppsFlyerAppId);
        AppsFlyerKey=DORMEZOConfig.Instance().GetValue("appsFlyerKey",AppsFlyerKey);

        DontDestroyOnLoad(this);

		// The flag is static, so only the first Awake in the process tracks a launch, even if
		// later scenes add more instances.
		if (!_initialized)
		{
			_initialized = true;
			_appStartTime=System.DateTime.Now;
            _lastPausedTime=_appStartTime;
            _lastResumedTime=_appStartTime;

			// No tracking in the macOS editor or when the key is empty.
			if(Application.platform!=RuntimePlatform.OSXEditor && AppsFlyerKey!=string.Empty)
			{
				AppsFlyer.setAppsFlyerKey (AppsFlyerKey);

                if (Application.platform==RuntimePlatform.IPhonePlayer) 
                {
                    Debug.Log ("AppsFlyer app-id:" + AppsFlyerAppId);
                    AppsFlyer.setAppID (AppsFlyerAppId); //pass your iTunes app id to method.
                } 
				AppsFlyer.trackAppLaunch ();   
			}
		}
    }

	void Start()
	{
	}

	void Update()
	{
	}
}
