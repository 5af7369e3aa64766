/*
 * Sends analytics events: on Android each call makes a handle to the Java agent class and calls
 * its static methods, while on other platforms it only logs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Analytics: on Android through the Flurry agent, elsewhere to the log.
/// </summary>
public class DORMEZOFlurrySc
{
	private const string FLURRY_AGENT = "com.flurry.android.FlurryAgent";

	public static void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// The Java call takes a map, so the entries are copied one by one into a
			// java.util.HashMap; an empty dictionary gives an empty map.
			AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap");
			foreach(KeyValuePair<string, string> p in parameters)
				map.Call("put", p.Key, p.Value);
			new AndroidJavaClass(FLURRY_AGENT).CallStatic("logEvent", eventName, map);
		}
		else
			Debug.Log("Flurry event " + eventName + " " + string.Join(", ", parameters));
	}

	public static void LogTimedEvent(string eventName)
	{
		if(Application.platform == RuntimePlatform.Android)
			new AndroidJavaClass(FLURRY_AGENT).CallStatic("logEvent", eventName, true);
		else
			Debug.Log("Flurry timed event " + eventName);
	}

	public static void EndTimedEvent(string eventName)
	{
		if(Application.platform == RuntimePlatform.Android)
			new AndroidJavaClass(FLURRY_AGENT).CallStatic("endTimedEvent", eventName);
		else
			Debug.Log("Flurry end timed event " + eventName);
	}
}
