/*
 * A click zeroes stored high scores for each object tagged PlayButton, then saves prefs.
 */
using UnityEngine;

public class ResetHighScore : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnMouseDown()
	{
        Debug.Log("Reset Button Pressed");
        GameObject[] buttons = GameObject.FindGameObjectsWithTag("PlayButton");
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i])
            {
                // Each tagged object must carry a PlayAgainBtn.
                PlayAgainBtn playBtn = buttons[i].GetComponent<PlayAgainBtn>();
                string hsKey = playBtn.buttonValue + "/HighScore";
                DORMEZOPlayerPrefsWrapperSc.SetValue(hsKey, 0);

                // This key uses the current playerPrefabName rather than the button, so every pass
                // resets the same key.
                hsKey = GameMainBase<GameMain>.playerPrefabName + "/GCHighScore";
                DORMEZOPlayerPrefsWrapperSc.SetValue(hsKey, 0);
            }
        }
        DORMEZOPlayerPrefsWrapperSc.Save();
	}
}
