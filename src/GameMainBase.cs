using UnityEngine;

public class GameMainBase<T> : DORMEZOScaneSingletone<T> where T : MonoBehaviour
{
  /// <summary>
  /// The player prefab for the next run, chosen in the main menu.
  /// </summary>
  public static string playerPrefabName;
}
