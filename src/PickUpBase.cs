/*
 * A pickup that, when it touches the Player tag, plays its sound if it has one, disables its
 * collider and shrinks to nothing over 0.5 s. Reset then parks it at x 100 with normal scale.
 * Subclasses extend OnStart and Reset.
 */
using UnityEngine;

public class PickUpBase : MonoBehaviour
{
  protected AudioSource _audio;

  void Start()
  {
    OnStart();
  }

  protected virtual void OnStart()
  {
    _audio = gameObject.GetComponent<AudioSource>();
  }

  void OnTriggerEnter2D(Collider2D c)
  {
    if (c.gameObject.CompareTag("Player") )
    {
      if(_audio)
        _audio.Play();

      Die();
    }
  }

  void Die()
  {
    collider2D.enabled = false;

    DoDieAnim();
  }

  void DoDieAnim()
  {
    LeanTween.scale(gameObject, new Vector3(0, 0, 0), 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(Reset);
  }

  protected virtual void Reset()
  {
    gameObject.transform.position = Vector3.right * 100;
    gameObject.transform.localScale = new Vector3(1, 1, 1);
  }
}
