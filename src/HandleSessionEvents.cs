/*
 * Reports app sessions and game runs as analytics events. Init starts timing the first session.
 * OnApplicationPause then ends the session on pause and starts the next one on resume, but it
 * ignores the pause caused by an interstitial ad. The session number, the runs in this session and
 * the last run's fuel, score and high score are kept in player preferences, so the end-of-session
 * event can still report them after a restart. RunStarted and RunEnded set the run flags that
 * AppCloseReason reads, and counts are turned into range strings before they are sent.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Singleton Class responsible for handling all session related events
/// </summary>
public class HandleSessionEvents : DORMEZOSingleton<HandleSessionEvents>
{
  #region Const

  // PLAYER PREFERENCES CONST

  private const string SESSION_COUNTER = "HandleSessionEvents.session";
  private const string RUN_PER_SESSION_COUNTER = "HandleSessionEvents.runPerSession";
  private const string FUEL = "HandleSessionEvents.lastRunFuel";
  private const string SCORE = "HandleSessionEvents.lastRunScore";
  private const string HIGHSCORE = "HandleSessionEvents.lastRunHighScore";

  #endregion

  #region Analytics Variables

  /// <summary>
  /// Starts at 1 and is passed as the default whenever the stored counter is read, so a first
  /// launch counts as session 1.
  /// </summary>
  private int _sessionEventNum = 1;
  private int _runPerSession = 0;
  private int _fuel;
  private int _score;
  private int _highscore;
  /// <summary>
  /// Largest cake count reported by a run. This code keeps it only in memory, unlike the other run
  /// values.
  /// </summary>
  private int _numOfCakes;
  /// <summary>
  /// Together with _inRun, this picks the close reason: during a run, after a run, or before any
  /// run.
  /// </summary>
  private bool _alreadyRunOnce;
  private bool _inRun;

  /// <summary>
  /// Set when a pause arrives while an interstitial is visible, so that one pause callback is
  /// ignored. The next callback clears it and is handled normally, and RunStarted also clears it.
  /// </summary>
  private bool onInterstitialImpression = false;

  #endregion

  #region Loops

  public void Init()
  {
    // Loop Entry Point
    SessionStartedEvent();
  }

  void OnEnable()
  {
  }

  void OnDisable()
  {

  }

  #endregion

  #region AnalyticsFunctions

  private void SessionStartedEvent()
  {
    // Reloads the counter that SessionEndedEvent raised, so each resume uses the new session
    // number and picks either the first-session timed event or the general one.
    _sessionEventNum = DORMEZOPlayerPrefsWrapperSc.GetValue(SESSION_COUNTER, _sessionEventNum);

    UnityEngine.Debug.Log("Flurry Session started event " + _sessionEventNum);

    if (_sessionEventNum == 1)
    {
      DORMEZOFlurrySc.LogTimedEvent("1st_session_duration");
    }
    else
    {
      DORMEZOFlurrySc.LogTimedEvent("session_duration");
    }
  }

  private void SessionEndedEvent()
  {
    _sessionEventNum = DORMEZOPlayerPrefsWrapperSc.GetValue(SESSION_COUNTER, _sessionEventNum);
    _runPerSession = DORMEZOPlayerPrefsWrapperSc.GetValue(RUN_PER_SESSION_COUNTER, _runPerSession);

    // Only the stored copy is incremented, and the field keeps the old number, so everything below
    // reports the session that is ending. Example: stored 3 sends events for session 3 and writes
    // 4 for the next start.
    DORMEZOPlayerPrefsWrapperSc.SetValue(SESSION_COUNTER, _sessionEventNum + 1);

    UnityEngine.Debug.Log("Flurry Session ended event " + _sessionEventNum);

    // Read back from preferences so that a run played before a restart is still reported.
    _fuel = DORMEZOPlayerPrefsWrapperSc.GetValue(FUEL, _fuel);
    _score = DORMEZOPlayerPrefsWrapperSc.GetValue(SCORE, _score);
    _highscore = DORMEZOPlayerPrefsWrapperSc.GetValue(HIGHSCORE, _highscore);

    // Event for Number of session per user
    string eventName = "Number_of_Sessions_Per_User";

    Dictionary<string, string> param = new Dictionary<string, string>();

    param.Add("Session", SessionRange(_sessionEventNum));

    DORMEZOFlurrySc.LogEvent(eventName, param);

    if (_sessionEventNum == 1)
    {
      DORMEZOFlurrySc.EndTimedEvent("1st_session_duration");
    }
    else
    {
      DORMEZOFlurrySc.EndTimedEvent("session_duration");
    }

    // End of session events
    if (_sessionEventNum == 1)
    {
      UnityEngine.Debug.Log("First session ended ");
      EndOfFirstSession();
    }
    else
    {
      // A stored counter of 0 or below sends no end-of-session event.
      if (_sessionEventNum > 1)
      {
        UnityEngine.Debug.Log("Rest session ended ");
        NonFirstSessionEnded();
      }
    }

    // Runs are counted per session, so the counter goes back to 0 once the end event has been
    // sent.
    _runPerSession = 0;

    DORMEZOPlayerPrefsWrapperSc.SetValue(RUN_PER_SESSION_COUNTER, _runPerSession);
  }

  /// <summary>
  /// Order matters: a visible interstitial wins even during a run, then an active run, then whether
  /// any run was started earlier in this launch.
  /// </summary>
  private string AppCloseReason()
  {
    // Evaluate the reason for the game to end.
    if (DORMEZOChartBoostSc.IsImpressionVisible())
    {
      UnityEngine.Debug.Log("Close Application on Interstitial");
      return "Got_Interstitial";
    }
    // Check if the user is currently in a run.
    else if (_inRun)
    {
      UnityEngine.Debug.Log("Close Application on in game");
      return "During_Game";
    }
    // Check if the user ended his last run without quitting the game.
    else if (!_inRun && _alreadyRunOnce)
    {
      UnityEngine.Debug.Log("Close Application on in game");
      return "Game_Over";
    }
    // Check if the user had no runs.
    else if (!_inRun && !_alreadyRunOnce)
    {
      UnityEngine.Debug.Log("Close Application on in game");
      return "Cover_Page";
    }

    return string.Empty;
  }

  /// <summary>
  /// Both bounds are inclusive. On a match rangeStr becomes "min-max"; otherwise it stays empty.
  /// Example: 25 with bounds 21 and 30 gives "21-30".
  /// </summary>
  private bool NumInRange(int i, int minNum, int maxNum, out string rangeStr)
  {
    rangeStr = string.Empty;

    if (i >= minNum && i <= maxNum)
    {
      rangeStr = minNum.ToString() + "-" + maxNum.ToString();
      return true;
    }
    return false;
  }

  /// <summary>
  /// Counts up to 20, including 0 or below, are sent as their own number. Higher counts fall into
  /// buckets of ten up to 50, then "51+". Example: 37 gives "31-40".
  /// </summary>
  private string SessionRange(int num)
  {
    string rangeStr = string.Empty;
    if (num <= 20)
    {
      return num.ToString();
    }
    else if (NumInRange(num, 21, 30, out rangeStr))
    {
      return rangeStr;
    }
    else if (NumInRange(num, 31, 40, out rangeStr))
    {
      return rangeStr;

    }
    else if (NumInRange(num, 41, 50, out rangeStr))
    {
      return rangeStr;

    }
    else if (num >= 51)
    {
      return "51+";

    }

    return rangeStr;
  }

  /// <summary>
  /// Fuel percentage buckets: 0 or below is sent as the number itself, then 1-5, 6-10, 11-100 and
  /// 101+. Example: 42 gives "11-100".
  /// </summary>
  private string FuelRanges(int num)
  {
    string rangeStr = string.Empty;
    if (num <= 0)
    {
      return num.ToString();
    }
    else if (NumInRange(num, 1, 5, out rangeStr))
    {
      return rangeStr;
    }
    else if (NumInRange(num, 6, 10, out rangeStr))
    {
      return rangeStr;

    }
    else if (NumInRange(num, 11, 100, out rangeStr))
    {
      return rangeStr;

    }
    else if (num >= 101)
    {
      return "101+";

    }

    return rangeStr;
  }

  private string NumOfRunsRange(int num)
  {
    string rangeStr = string.Empty;
    if (num <= 20)
    {
      return num.ToString();
    }
    else if (NumInRange(num, 21, 30, out rangeStr))
    {
      return rangeStr;
    }
    else if (NumInRange(num, 31, 40, out rangeStr))
    {
      return rangeStr;

    }
    else if (NumInRange(num, 41, 50, out rangeStr))
    {
      return rangeStr;

    }
    else if (num >= 51)
    {
      return "51+";

    }

    return rangeStr;
  }

  /// <summary>
  /// Example: 75 passes every bucket up to 60 and gives "61-100". A score of 1 or below is sent as
  /// the number itself, and above 300 as "301+".
  /// </summary>
  private string ScoreRange(int num)
  {
    string rangeStr = string.Empty;

    if (num <= 1)
    {
      return num.ToString();
    }
    else if (NumInRange(num, 2, 10, out rangeStr))
    {
      return rangeStr;
    }
    else if (NumInRange(num, 11, 20, out rangeStr))
    {
      return rangeStr;
    }
    else if (NumInRange(num, 21, 30, out rangeStr))
    {
      return rangeStr;
    }
    else if (NumInRange(num, 31, 40, out rangeStr))
    {
      return rangeStr;
    }
    else if (NumInRange(num, 41, 50, out rangeStr))
    {
      return rangeStr;
    }
    else if (NumInRange(num, 51, 60, out rangeStr))
    {
      return rangeStr;
    }
    else if (NumInRange(num, 61, 100, out rangeStr))
    {
      return rangeStr;
    }
    else if (NumInRange(num, 101, 150, out rangeStr))
    {
      return rangeStr;
    }
    else if (NumInRange(num, 151, 200, out rangeStr))
    {
      return rangeStr;
    }
    else if (NumInRange(num, 201, 300, out rangeStr))
    {
      return rangeStr;
    }
    else if (num >= 301)
    {
      return "301+";
    }
    return rangeStr;
  }

  /// <summary>
  /// The high score is sent as the raw number, while score, fuel, runs and cakes go through their
  /// range helpers.
  /// </summary>
  private void EndOfSessionAnalytics(string eventName)
  {
    // Send Flurry analytics

    string reason = AppCloseReason();

    Dictionary<string, string> param = new Dictionary<string, string>();
    param.Add("high_score", _highscore.ToString());
    param.Add("score", ScoreRange(_score));
    param.Add("fuel", FuelRanges(_fuel));
    param.Add("Num_of_runs", NumOfRunsRange(_runPerSession));
    param.Add("Num_of_Cakes", NumOfRunsRange(_numOfCakes));
    param.Add("App_closed", reason);
    DORMEZOFlurrySc.LogEvent(eventName, param);
  }

  private void EndOfFirstSession()
  {
    // Send Flurry analytics
  
    EndOfSessionAnalytics("end_of_1st_session");
  }

  private void NonFirstSessionEnded()
  {
    EndOfSessionAnalytics("End_Of_Session");
  }

  /// <summary>
  /// Marks a run in progress for AppCloseReason and starts timing it; RunEnded clears the flag and
  /// ends the timing.
  /// </summary>
  public void RunStarted()
  {
    _inRun = true;
    onInterstitialImpression = false;
    _alreadyRunOnce = true;

    DORMEZOFlurrySc.LogTimedEvent("run_duration");
  }

  // Run Analytics
  public void RunEnded(int score, int highscore, float fuel, bool newHighScore)
  {
    _inRun = false;

    DORMEZOFlurrySc.EndTimedEvent("run_duration");

    // Format Storage
    if (fuel <= 1f)
    {
      // Fuel arrives as a fraction and is stored as a rounded percentage, so 0.37 becomes 37. A
      // value above 1 leaves the previous fuel in place.
      _fuel = Mathf.RoundToInt(fuel * 100);
    }
    _score = score;
    _highscore = highscore;


    // The stored run count goes up by one while the field keeps the value it read;
    // SessionEndedEvent reloads the stored count anyway.
    _runPerSession = DORMEZOPlayerPrefsWrapperSc.GetValue(RUN_PER_SESSION_COUNTER, _runPerSession);
    DORMEZOPlayerPrefsWrapperSc.SetValue(RUN_PER_SESSION_COUNTER, _runPerSession + 1);

    DORMEZOPlayerPrefsWrapperSc.SetValue(FUEL, _fuel);
    DORMEZOPlayerPrefsWrapperSc.SetValue(SCORE, score);
    DORMEZOPlayerPrefsWrapperSc.SetValue(HIGHSCORE, highscore);
    _numOfCakes = Mathf.Max(_numOfCakes, GameMain.Instance.monsterCakeCount);

    // Record events are sent only from the second session on, using the session number read at
    // session start.
    if (newHighScore && _sessionEventNum > 1)
    {
      // Send Success Event: New Record In High Score
      string eventName = "New_Record_In_High_Score";
      Dictionary<string, string> param = new Dictionary<string, string>();
      param.Add("high_score", _highscore.ToString());

      DORMEZOFlurrySc.LogEvent(eventName, param);
    }
  }

  public void CompletedTutorials()
  {
    // Send Success Event
    string order = _sessionEventNum.ToString() + "_Session";

    // Session numbers above 4 share one label: session 2 gives "2_Session" and session 7 gives
    // "5_and_up_Session".
    if (_sessionEventNum > 4) order = "5_and_up_Session";

    string eventName = "Tutorials";
    Dictionary<string, string> param = new Dictionary<string, string>();
    param.Add("Completed_Tutorials", order);
    DORMEZOFlurrySc.LogEvent(eventName, param);
  }

  public void TutorialsStarted()
  {
    // Send Success Event
    string order = _sessionEventNum.ToString() + "_Session";

    if (_sessionEventNum > 4) order = "5_and_up_Session";

    string eventName = "Tutorials";
    Dictionary<string, string> param = new Dictionary<string, string>();
    param.Add("Got_1st_Tutorial", order);
    DORMEZOFlurrySc.LogEvent(eventName, param);
  }
  #endregion


  void OnApplicationPause(bool pause)
  {
    // The first pause while an ad is on screen only sets the flag and returns, so the ad itself
    // does not end the session.
    if (DORMEZOChartBoostSc.IsImpressionVisible() && !onInterstitialImpression)
    {
      onInterstitialImpression = true;
      return;
    }

    onInterstitialImpression = false;

    if (pause)
    {
      SessionEndedEvent();
    }
    else
    {
      SessionStartedEvent();
    }
  }
}
