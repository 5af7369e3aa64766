/*
 * Setting IsPaused swaps the overlay and the pause button, sets Time.timeScale to 0 or 1 and
 * pauses the music. Any click while paused resumes.
 */
using UnityEngine;

public class PauseManager : DORMEZOScaneSingletone<PauseManager>
{
  public GameObject pauseBtn;
  public GameObject pauseOverley;

  protected bool _isPaused;
  
  void Start()
  {
    pauseOverley.SetActive(false);
    pauseBtn.SetActive(false);
  }

  void Update()
  {
    if (_isPaused && Input.GetMouseButtonDown(0))
      IsPaused = false;
  }

  public bool IsPaused
  {
    set
    {
      _isPaused = value;

      pauseOverley.SetActive( _isPaused);
      pauseBtn.SetActive(!_isPaused);

      if(_isPaused)
        Time.timeScale = 0;
      else
        Time.timeScale = 1;

      DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.Pause(_isPaused);
    }
    get
    {
      return _isPaused;
    }
  }

  public void SetActive(bool val)
  {
    pauseBtn.SetActive(val);

    // Only hiding affects the overlay; showing the button leaves the overlay as it was.
    if (!val)
      pauseOverley.SetActive(val);
  }
}
