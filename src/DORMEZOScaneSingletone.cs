using UnityEngine;

/// <summary>
/// The scene's own instance, set when it wakes and gone with the scene.
/// </summary>
public class DORMEZOScaneSingletone<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance { get; private set; }

	void Awake()
	{
		Instance = this as T;
	}
}
