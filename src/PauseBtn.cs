/*
 * Clicking this object pauses the game through PauseManager.
 */
using UnityEngine;

public class PauseBtn : MonoBehaviour
{
  void OnMouseUpAsButton()
  {
    PauseManager.Instance.IsPaused = true;
  }
}
