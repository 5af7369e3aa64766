/*
 * Static pass-through to PlayerPrefs, with int or string chosen by overload. GameMain.GameOver
 * calls Save after writing its keys.
 */
using UnityEngine;

public class DORMEZOPlayerPrefsWrapperSc
{
	public static int GetValue(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static string GetValue(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetValue(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static void SetValue(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}
}
