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

		// Without an assigned clip, the default button sound is left unchanged.
		if(defaultBtnSound != null)
			DORMEZOButtonPressedAnimSc.SetDefaultSound(defaultBtnSound);
	}
}
