using UnityEngine;

/// <summary>
/// One instance for the whole game: the first use makes an object of its own, kept across scene
/// loads.
/// </summary>
public class DORMEZOSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T Instance
	{
		get
		{
			if(!_instance)
			{
				GameObject go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<T>();
			}
			return _instance;
		}
	}
}
