/*
 * Toggles background music mute on click and shows the sprite that matches the mute state, both at
 * start and after every toggle.
 */
using UnityEngine;

public class MuteBtn : MonoBehaviour
{
  public Sprite muteOn;
  public Sprite muteOff;

  private SpriteRenderer _renderer;

  void Start()
  {
    _renderer = gameObject.GetComponent<SpriteRenderer>();

    _renderer.sprite = DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.Mute ? muteOn : muteOff;
  }

  void OnMouseDown()
  {
    DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.Mute = !DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.Mute;

    _renderer.sprite = DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.Mute ? muteOn : muteOff;
  }


}
