using UnityEngine;
using System.Collections;
using GallaRel;

/// <summary>
/// Runs one game: it makes the player, fills the pools, sends the first fruit, plays the sequences
/// and ends the run.
/// </summary>
public class GameMain : GameMainBase<GameMain>
{
  public enum enGameStates { Running, Crashed, GameOver }

  public const int GOLDEN_FRUIT_BONUS = 5;
  public const int RANDOM_ROWS = 20;

  public GameObject gameOverPanelGo;
  public PickUpMoving firstFruit;
  public PickUpMoving monsterCake;

  public int monsterCakeCount;

  private Transform _player;
  private MetaGameState _meta;
  private bool _sequencesStarted;

  public enGameStates GameState { get; private set; }

  public int Score { get; set; }

  void Start()
  {
    DORMEZOSingleton<DORMEZOEnergyMng>.Instance.UseEnergy();

    _player = ((GameObject)Instantiate(Resources.Load(playerPrefabName))).transform;

    SequenceBase.fruits = Pool<PickUpMoving>("Fruit");
    SequenceBase.birds = Pool<BirdSc>("Bird");
    SequenceBase.powerUps = Pool<PickUpMoving>("PowerUp");
    SequenceBase.goldenFruits = Pool<PickUpMoving>("GoldenFruit");

    // Made now, so that its Start restores the saved state before the first use.
    _meta = MetaGameState.Instance;

    PauseManager.Instance.SetActive(true);
    DORMEZOSingleton<HandleSessionEvents>.Instance.RunStarted();

    GameState = enGameStates.Running;
  }

  void Update()
  {
    // Until it is eaten, the first fruit comes again at the player's height each time it has left
    // the screen.
    if (!_sequencesStarted && GameState == enGameStates.Running && !firstFruit.renderer.enabled)
    {
      firstFruit.transform.position = new Vector3(130, _player.position.y, 0);
      firstFruit.StartMoving();
    }
  }

  static T[] Pool<T>(string tag)
  {
    GameObject[] found = GameObject.FindGameObjectsWithTag(tag);
    T[] pool = new T[found.Length];
    for (int i = 0; i < found.Length; i++)
      pool[i] = found[i].GetComponent<T>();
    return pool;
  }

  public void StartSequences()
  {
    if (_sequencesStarted)
      return;

    _sequencesStarted = true;
    StartCoroutine(PlaySequencesCoro());
  }

  /// <summary>
  /// One random stretch, its difficulty growing over the whole run, then the mid sequence that the
  /// tutorial state allows, again and again while running.
  /// </summary>
  IEnumerator PlaySequencesCoro()
  {
    RandomSequence random = new RandomSequence(RANDOM_ROWS, 1.2f);

    while (GameState == enGameStates.Running)
    {
      MetaGameState.enMetaStates state = _meta.State;

      if (state == MetaGameState.enMetaStates.AllOpen)
        random.SetDiffHard();
      else
        random.SetDiffEase();

      for (int row = 0; row < random.Frames && GameState == enGameStates.Running; row++)
      {
        random.ProgressDifficulty();
        random.CreateRow(row);
        yield return new WaitForSeconds(1 / random.Bpm);
      }

      if (state == MetaGameState.enMetaStates.OnlyRandom || GameState != enGameStates.Running)
        continue;

      if (_meta.TotalMidSequences == 0)
        DORMEZOSingleton<HandleSessionEvents>.Instance.TutorialsStarted();

      SequenceBase mid = MidSequence(state);
      for (int row = 0; row < mid.Frames && GameState == enGameStates.Running; row++)
      {
        mid.CreateRow(row);
        yield return new WaitForSeconds(1 / mid.Bpm);
      }

      if (GameState == enGameStates.Running)
        _meta.MidSequencePassed();
    }
  }

  static SequenceBase MidSequence(MetaGameState.enMetaStates state)
  {
    int pick;
    if (state == MetaGameState.enMetaStates.OneUp)
      pick = 0;
    else if (state == MetaGameState.enMetaStates.OneDown)
      pick = 1;
    else if (state == MetaGameState.enMetaStates.RandomUpDown)
      pick = Random.Range(0, 2);
    else
      pick = Random.Range(0, 7);

    switch (pick)
    {
      case 0: return new DiagonalSequence(20, 1.2f);
      case 1: return new ReverseDiagonalSequence(20, 1.2f);
      case 2: return new AllBirdsSequence(5, 1.2f);
      case 3: return new RowsSequence(20, 1.2f);
      case 4: return new ZigZagSequence(25, 1.2f);
      case 5: return new UpDownSequence(20, 1.2f);
      default: return new MinMaxSequence(new int[,] { { 1, 2, 1, 2 }, { 2, 3, 0, 1 }, { 0, 2, 1, 3 } }, 3, 1.2f, 20);
    }
  }

  /// <summary>
  /// A bonus, and the monster cake comes in from the right in a random lane.
  /// </summary>
  public void EatGoldenFruit()
  {
    Score += GOLDEN_FRUIT_BONUS;

    monsterCake.transform.position = new Vector3(130, SequenceBase.GRID[Random.Range(0, SequenceBase.GRID.Length)], 0);
    monsterCake.StartMoving();
    monsterCakeCount++;
    _meta.MonsterCakeAppeared();
  }

  /// <summary>
  /// A hit after the run has ended changes nothing.
  /// </summary>
  public void Crash()
  {
    if (GameState != enGameStates.Running)
      return;

    GameState = enGameStates.Crashed;
    PauseManager.Instance.SetActive(false);
  }

  public void GameOver()
  {
    if (GameState == enGameStates.GameOver)
      return;

    GameState = enGameStates.GameOver;
    PauseManager.Instance.SetActive(false);

    string hsKey = playerPrefabName + "/HighScore";
    int highScore = DORMEZOPlayerPrefsWrapperSc.GetValue(hsKey, 0);
    bool newHighScore = Score > highScore;

    if (newHighScore)
    {
      highScore = Score;
      DORMEZOPlayerPrefsWrapperSc.SetValue(hsKey, highScore);

      // The Game Center best is kept once the report succeeds.
      TabTaleSocial.GameCenter.SetPlayerScore(TabTaleSocial.GameCenter.Leaderboards.MAIN, highScore, ok =>
      {
        if (ok)
          DORMEZOPlayerPrefsWrapperSc.SetValue(playerPrefabName + "/GCHighScore", highScore);
      });
    }

    DORMEZOSingleton<HandleSessionEvents>.Instance.RunEnded(Score, highScore, 0, newHighScore);
    _meta.GamePlayed();
    DORMEZOPlayerPrefsWrapperSc.Save();

    gameOverPanelGo.GetComponent<BasePanel>().Show();
  }
}
