/*
 * Loads a remote config file named rc and logs reads of an int, a float, an array and a
 * dictionary, with defaults.
 */
using UnityEngine;

public class Testing : MonoBehaviour
{
	void Start ()
	{
		DORMEZORemoteConfigAsFile config = DORMEZORemoteConfigAsFile.Create(string.Empty, "rc");
		
		Debug.Log("int1:" + config.GetValue<int>("int1", 19));
		Debug.Log("float1:" + config.GetValue<float>("float1",19.1f));
		Debug.Log("array1 wrong:" + config.GetValue<int>("array1",19));
		Debug.Log("array1:" + config.GetArray("Array1").ToString());
		Debug.Log("array1 wrong:" + config.GetDict("dict1").ToString());		
	}
}
