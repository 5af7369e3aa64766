/*
 * Logs once, on Init, whether the device reports any internet reachability.
 */
using UnityEngine;

public class DORMEZONetworkCheck : DORMEZOSingleton<DORMEZONetworkCheck>
{
	public void Init()
	{
		Debug.Log("DORMEZONetworkCheck reachable:" + (Application.internetReachability != NetworkReachability.NotReachable));
	}
}
