using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Config read from a JSON resource bundled with the game. No caller passes a url, so only the
/// bundled file is read.
/// </summary>
public class DORMEZORemoteConfigAsFile
{
	Dictionary<string, object> _values;

	public static DORMEZORemoteConfigAsFile Create(string url, string fileName)
	{
		DORMEZORemoteConfigAsFile config = new DORMEZORemoteConfigAsFile();
		TextAsset asset = Resources.Load(fileName) as TextAsset;

		if(asset == null)
			Debug.LogWarning("DORMEZORemoteConfigAsFile no resource " + fileName);

		config._values = asset == null ? new Dictionary<string, object>() : (Dictionary<string, object>)FromJson(asset.text);
		return config;
	}

	/// <summary>
	/// The default comes back when the key is absent or holds another type; numbers convert
	/// between whole and decimal.
	/// </summary>
	public T GetValue<T>(string key, T defaultValue)
	{
		object value;
		if(_values.TryGetValue(key, out value))
		{
			if(value is T)
				return (T)value;
			if((value is long || value is double) && (typeof(T) == typeof(int) || typeof(T) == typeof(float)))
				return (T)System.Convert.ChangeType(value, typeof(T));
		}
		return defaultValue;
	}

	public List<object> GetArray(string key)
	{
		return GetValue<List<object>>(key, null);
	}

	public Dictionary<string, object> GetDict(string key)
	{
		return GetValue<Dictionary<string, object>>(key, null);
	}

	/// <summary>
	/// Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, whole numbers long and
	/// other numbers double.
	/// </summary>
	public static object FromJson(string text)
	{
		using(JsonDocument doc = JsonDocument.Parse(text))
			return ToObject(doc.RootElement);
	}

	static object ToObject(JsonElement e)
	{
		switch(e.ValueKind)
		{
		case JsonValueKind.Object:
			Dictionary<string, object> dict = new Dictionary<string, object>();
			foreach(JsonProperty p in e.EnumerateObject())
				dict[p.Name] = ToObject(p.Value);
			return dict;
		case JsonValueKind.Array:
			List<object> list = new List<object>();
			foreach(JsonElement item in e.EnumerateArray())
				list.Add(ToObject(item));
			return list;
		case JsonValueKind.String:
			return e.GetString();
		case JsonValueKind.Number:
			long whole;
			return e.TryGetInt64(out whole) ? (object)whole : e.GetDouble();
		case JsonValueKind.True:
		case JsonValueKind.False:
			return e.GetBoolean();
		default:
			return null;
		}
	}
}
