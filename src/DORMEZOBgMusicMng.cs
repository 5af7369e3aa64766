/*
 * Plays background music on one AudioSource added in Awake. The mute choice lives in player prefs,
 * so the getter reads the stored flag as 1 or 0, and the setter writes both prefs and the source.
 */
using UnityEngine;

/// <summary>
/// Background music on one source, muted as the player last chose.
/// </summary>
public class DORMEZOBgMusicMng : DORMEZOSingleton<DORMEZOBgMusicMng>
{
	private const string MUTE_KEY = "DORMEZOBgMusicMng.mute";

	AudioSource _audio;

	void Awake()
	{
		_audio = gameObject.AddComponent<AudioSource>();
		_audio.mute = Mute;
	}

	public void Play(AudioClip clip, bool loop)
	{
		_audio.clip = clip;
		_audio.loop = loop;
		_audio.Play();
	}

	public bool Mute
	{
		get
		{
			return DORMEZOPlayerPrefsWrapperSc.GetValue(MUTE_KEY, 0) == 1;
		}
		set
		{
			DORMEZOPlayerPrefsWrapperSc.SetValue(MUTE_KEY, value ? 1 : 0);
			_audio.mute = value;
		}
	}

	public void Pause(bool pause)
	{
		if(pause)
			_audio.Pause();
		else
			_audio.Play();
	}
}
