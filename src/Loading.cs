using UnityEngine;

public class Loading : MonoBehaviour
{
	public AudioClip defaultBtnSound;
	
	void Start()
	{
		DORMEZOSingleton<DORMEZONetworkCheck>.Instance.Init();
		DORMEZOConfig.Instance().Init();
		DORMEZOSingleton<DORMEZOMktSessionMgmt>.Instance.Init();
		DORMEZOSingleton<HandleSessionEvents>.Instance.Init();
		GallaRel.TabTaleSocial.GameCenter.Authenticate(ok => Debug.Log("Game Center authenticated:" + ok));
		// Cached now, so the back button can offer More Apps before quitting.
		DORMEZOChartBoostSc.CacheMoreApps();

		// Without an assigned clip, the default button sound is left unchanged.
		if(defaultBtnSound != null)
			DORMEZOButtonPressedAnimSc.SetDefaultSound(defaultBtnSound);
	}
}
