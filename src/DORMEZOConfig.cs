using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's bundled config. It is read on first use, since Awake methods read it before Loading
/// calls Init.
/// </summary>
public class DORMEZOConfig
{
	private const string CONFIG_FILE = "config";

	static DORMEZOConfig _instance;
	DORMEZORemoteConfigAsFile _config;

	public static DORMEZOConfig Instance()
	{
		if(_instance == null)
		{
			_instance = new DORMEZOConfig();
			_instance.Init();
		}
		return _instance;
	}

	public void Init()
	{
		_config = DORMEZORemoteConfigAsFile.Create(string.Empty, CONFIG_FILE);
	}

	public T GetValue<T>(string key, T defaultValue)
	{
		return _config.GetValue(key, defaultValue);
	}

	public List<object> GetArray(string key)
	{
		return _config.GetArray(key);
	}
}
