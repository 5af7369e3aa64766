/*
 * Runs the subclass animation every frame while moving and not paused.
 */
using UnityEngine;

public class ParallaxBase : MonoBehaviour
{
  private bool _isMoving = true;

  public bool IsMoving
  {
    get { return _isMoving; }
    set
    {
      _isMoving = value;
    }
  }

  void Update ()
  {
    if (_isMoving && !PauseManager.Instance.IsPaused)
      AnimateOnUpdate();
  }

  protected virtual void AnimateOnUpdate()
  {
  }
}
