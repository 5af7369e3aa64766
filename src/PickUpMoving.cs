/*
 * A pickup that moves left by SPEED units per frame while started and not paused. Past x -130 it
 * jumps to (130, 0, 0) and stops. StopMoving runs at start and after a pickup, hiding the pickup
 * and disabling its collider until StartMoving.
 */
using UnityEngine;

public class PickUpMoving : PickUpBase
{
  public const float SPEED = 1.5f;

  private bool _isMoving;

  protected override void OnStart()
  {
    base.OnStart();

    StopMoving();
  }

  void Update ()
  {
    if (PauseManager.Instance.IsPaused)
      return;

    if (_isMoving)
      transform.position += Vector3.left * SPEED;

    if (transform.position.x < -130)
    {
      transform.position = new Vector3(130, 0, 0);

      StopMoving();
    }
  }

  protected override void Reset()
  {
    base.Reset();

    StopMoving();
  }

  public void StartMoving()
  {
    _isMoving = true;
    collider2D.enabled = true;
    renderer.enabled = true;
  }

  public void StopMoving()
  {
    _isMoving = false;
    collider2D.enabled = false;
    renderer.enabled = false;
  }
}
