/*
 * Starts the looping cover music on load and saves stored prefs when the app pauses.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public AudioClip coverMusic;

	void Start()
	{
		DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.Play(coverMusic, true);
	}

	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			DORMEZOPlayerPrefsWrapperSc.Save();
		}
	}
}
