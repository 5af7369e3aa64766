using UnityEngine;

/// <summary>
///  Hold the score.
/// </summary>
public class MainScore : MonoBehaviour
{
  private TextMesh _tm;

	// Use this for initialization
	void Start ()
  {
    _tm = GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update ()
  {
    // Refreshes every frame from GameMain, so the text always shows the current score.
    _tm.text = GameMain.Instance.Score.ToString();	
	}
}
