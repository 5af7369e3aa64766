/*
 * Keeps a saved progression state. It moves from OnlyRandom to OneUp after 3 monster cakes or 10
 * games, then one step per passed mid sequence to OneDown and RandomUpDown. It reaches AllOpen
 * once at least 5 mid sequences have passed in total, which also reports completed tutorials. The
 * counters read and write player preferences on every access, while State keeps a copy in a field
 * and saves it on each set.
 */
using UnityEngine;

/// <summary>
/// Installed once.
/// </summary>
public class MetaGameState : DORMEZOSingleton<MetaGameState>
{
  public enum enMetaStates
  {
    OnlyRandom,
    OneUp,
    OneDown,
    RandomUpDown,
    AllOpen
  };
  /// <summary>
  /// Public, so writing it directly skips the save done by the State setter.
  /// </summary>
  public enMetaStates _state; 

  public void Start()
  {
    _state = (enMetaStates)DORMEZOPlayerPrefsWrapperSc.GetValue("MetaState", (int)enMetaStates.OnlyRandom);
    Debug.Log("MetaGameState.Start State:" + State);
  }

  void Reset()
  {
    State = enMetaStates.OnlyRandom;
    TotalMonsterCake = 0;
    TotalGamesPlayed = 0;
    TotalMidSequences = 0;
  }

  public void GamePlayed()
  {
    TotalGamesPlayed++;

    CheckOnlyRandomPassed();

    Debug.Log("MetaGameState.GamePlayed TotalGamesPlayed:" + TotalGamesPlayed + ",State:" + State);
  }

  public void MonsterCakeAppeared()
  {
    TotalMonsterCake++;

    CheckOnlyRandomPassed();

    Debug.Log("MetaGameState.MonsterCakePassed TotalMonsterCake:" + TotalMonsterCake + ",State:" + State);
  }

  void CheckOnlyRandomPassed()
  {
    if (State == enMetaStates.OnlyRandom)
    {
      if (TotalMonsterCake >= 3 || TotalGamesPlayed >=10)
      {
        State = enMetaStates.OneUp;
      }
    }
  }

  public void MidSequencePassed()
  {
    TotalMidSequences++;

    // Each call advances at most one step, and sequences passed before OneUp also count. Starting
    // from OneUp with a total of 0, the second call reaches RandomUpDown and the fifth, with the
    // total at 5, reaches AllOpen.
    if (State == enMetaStates.OneUp)
      State = enMetaStates.OneDown;
    else if(State == enMetaStates.OneDown)
      State = enMetaStates.RandomUpDown;
    else if (State == enMetaStates.RandomUpDown && TotalMidSequences >= 5)
    {
      State = enMetaStates.AllOpen;
      DORMEZOSingleton<HandleSessionEvents>.Instance.CompletedTutorials();
    }
  }

  public int TotalGamesPlayed
  {
    get
    {
      return DORMEZOPlayerPrefsWrapperSc.GetValue("TotalGamesPlayed", 0);
    }
    private set
    {
      DORMEZOPlayerPrefsWrapperSc.SetValue("TotalGamesPlayed", value);
    }
  }

  public int TotalMonsterCake
  {
    get
    {
      return DORMEZOPlayerPrefsWrapperSc.GetValue("TotalMonsterCake", 0);
    }
    private set
    {
      DORMEZOPlayerPrefsWrapperSc.SetValue("TotalMonsterCake", value);
    }
  }

  public int TotalMidSequences
  {
    get
    {
      return DORMEZOPlayerPrefsWrapperSc.GetValue("TotalMidSequances", 0);
    }
    private set
    {
      DORMEZOPlayerPrefsWrapperSc.SetValue("TotalMidSequances", value);
    }
  }

  public enMetaStates State
  {
    get
    {
      return _state;
    }
    private set
    {
      _state = value;

      DORMEZOPlayerPrefsWrapperSc.SetValue("MetaState", (int)_state);
    }
  }
}
