using UnityEngine;

/// <summary>
/// A message over the scene, hidden until Show.
/// </summary>
public class OverLaySc : DORMEZOScaneSingletone<OverLaySc>
{
  private bool _hideOnClick;

  void Start()
  {
    gameObject.SetActive(false);
  }

  void Update()
  {
    if (_hideOnClick && Input.GetMouseButtonDown(0))
      gameObject.SetActive(false);
  }

  public void Show(string text, bool hideOnClick)
  {
    GetComponent<TextMesh>().text = text;
    _hideOnClick = hideOnClick;
    gameObject.SetActive(true);
  }
}
