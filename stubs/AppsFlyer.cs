// Stand-in for the AppsFlyer attribution SDK, not the SDK: each call is only logged.
using UnityEngine;

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key) { Debug.Log("AppsFlyer key " + key); }
	public static void setAppID(string appId) { Debug.Log("AppsFlyer app id " + appId); }
	public static void trackAppLaunch() { Debug.Log("AppsFlyer tracks the app launch"); }
}
