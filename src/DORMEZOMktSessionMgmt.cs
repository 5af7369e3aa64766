using UnityEngine;

/// <summary>
/// Counts the marketing sessions, one for each start of the game.
/// </summary>
public class DORMEZOMktSessionMgmt : DORMEZOSingleton<DORMEZOMktSessionMgmt>
{
	private const string SESSION_KEY = "DORMEZOMktSessionMgmt.session";

	public void Init()
	{
		int session = DORMEZOPlayerPrefsWrapperSc.GetValue(SESSION_KEY, 0) + 1;
		DORMEZOPlayerPrefsWrapperSc.SetValue(SESSION_KEY, session);
		Debug.Log("DORMEZOMktSessionMgmt session:" + session);
	}
}
