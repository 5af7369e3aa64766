/*
 * Checks the tutorial state machine and the session analytics through their public calls, faking
 * launches and app pauses rather than playing. Relaunch destroys the MetaGameState singleton and
 * runs the new one's Start, so counts and state have to come back from the saved prefs. Results
 * are checked against the saved values and by counting Flurry lines in the captured log.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Tutorial progression (MetaGameState) and session analytics (HandleSessionEvents), read from the
/// saved prefs and the Flurry lines in the log.
/// </summary>
public class AnalyticsTests : GameTest
{
	/// <summary>A new instance, as on the next launch: its Start restores what the last one saved.</summary>
	static MetaGameState Relaunch()
	{
		// Destroying the old object first makes the next Instance read build a new one instead of
		// returning the old one.
		Object.DestroyImmediate(MetaGameState.Instance.gameObject);
		MetaGameState meta = MetaGameState.Instance;
		meta.Start();
		return meta;
	}

	static HandleSessionEvents Sessions
	{
		get { return DORMEZOSingleton<HandleSessionEvents>.Instance; }
	}

	int Seen(string text)
	{
		// The text is escaped because the Flurry lines hold brackets, which a regex would
		// otherwise read as a character class.
		return Regex.Matches(log.ToString(), Regex.Escape(text)).Count;
	}

	[Fact]
	public void OnlyRandomLeavesAfterThreeCakesOrTenGamesInTotal()
	{
		MetaGameState meta = Relaunch();
		meta.MonsterCakeAppeared();
		meta.MonsterCakeAppeared();
		// Two cakes and nine games, each under its limit, keep the state at OnlyRandom.
		for(int i = 0; i < 9; i++)
			meta.GamePlayed();
		Assert.Equal(MetaGameState.enMetaStates.OnlyRandom, meta.State);
		meta = Relaunch();
		meta.GamePlayed(); // the tenth game, counted with the saved nine
		Assert.Equal(MetaGameState.enMetaStates.OneUp, meta.State);
		Assert.Equal(1, DORMEZOPlayerPrefsWrapperSc.GetValue("MetaState", -1));

		// Host.Clear wipes the saved counts, so the cake path starts from zero: two cakes, a
		// relaunch, and the third saved cake moves the state on.
		Host.Clear();
		meta = Relaunch();
		meta.MonsterCakeAppeared();
		meta.MonsterCakeAppeared();
		meta = Relaunch();
		Assert.Equal(MetaGameState.enMetaStates.OnlyRandom, meta.State);
		meta.MonsterCakeAppeared();
		Assert.Equal(MetaGameState.enMetaStates.OneUp, Relaunch().State);
	}

	[Fact]
	public void MidSequencesStepToAllOpenAfterFiveInTotalAndReportItOnce()
	{
		MetaGameState meta = Relaunch();
		for(int i = 0; i < 3; i++)
			meta.MonsterCakeAppeared();
		// Three cakes first leave OnlyRandom. Each later pass, after a relaunch, then moves OneUp
		// to OneDown, stays in RandomUpDown for three passes and reaches AllOpen on the fifth.
		// Completed_Tutorials is logged on that fifth pass and not again on the sixth.
		MetaGameState.enMetaStates[] states = {
			MetaGameState.enMetaStates.OneDown, MetaGameState.enMetaStates.RandomUpDown,
			MetaGameState.enMetaStates.RandomUpDown, MetaGameState.enMetaStates.RandomUpDown,
			MetaGameState.enMetaStates.AllOpen, MetaGameState.enMetaStates.AllOpen };
		for(int i = 0; i < states.Length; i++)
		{
			Relaunch().MidSequencePassed(); // state and total both come back from the prefs
			Assert.Equal((int)states[i], DORMEZOPlayerPrefsWrapperSc.GetValue("MetaState", -1));
			Assert.Equal(i < 4 ? 0 : 1, Seen("Flurry event Tutorials [Completed_Tutorials, 1_Session]"));
		}
	}

	[Fact]
	public void EachPauseEndsASessionAndTheNextResumeStartsTheFollowingOne()
	{
		Sessions.Init();
		Assert.Equal(1, Seen("Flurry timed event 1st_session_duration"));
		Host.ApplicationPause(true);
		Assert.Equal(1, Seen("Flurry event Number_of_Sessions_Per_User [Session, 1]"));
		Assert.Equal(1, Seen("Flurry end timed event 1st_session_duration"));
		Assert.Equal(1, Seen("Flurry event end_of_1st_session [high_score, 0], [score, 0], [fuel, 0], [Num_of_runs, 0], [Num_of_Cakes, 0], [App_closed, Cover_Page]"));

		Host.ApplicationPause(false);
		Assert.Equal(1, Seen("Flurry timed event session_duration"));
		Host.ApplicationPause(true);
		Assert.Equal(1, Seen("Flurry event Number_of_Sessions_Per_User [Session, 2]"));
		Assert.Equal(1, Seen("Flurry end timed event session_duration"));
		Assert.Equal(1, Seen("Flurry event End_Of_Session "));
		// After two sessions the saved counter reads 3, the number the next session will report.
		Assert.Equal(3, DORMEZOPlayerPrefsWrapperSc.GetValue("HandleSessionEvents.session", -1));
	}

	[Fact]
	public void SessionEndReportsTheLastRunInRangesAndWhyTheAppClosed()
	{
		new GameObject("GameMain").AddComponent<GameMain>().enabled = false; // RunEnded reads its cake count
		HandleSessionEvents sessions = Sessions;
		sessions.RunStarted();
		Host.ApplicationPause(true);
		Assert.Equal(1, Seen("[App_closed, During_Game]"));

		// Score 45 falls in 41-50 and fuel 0.07 in 6-10, and with no run going the close reason
		// becomes Game_Over.
		sessions.RunEnded(45, 50, 0.07f, false);
		Host.ApplicationPause(true);
		Assert.Equal(1, Seen("[high_score, 50], [score, 41-50], [fuel, 6-10], [Num_of_runs, 1]"));
		Assert.Equal(1, Seen("[App_closed, Game_Over]"));

		sessions.RunEnded(350, 350, 2f, true); // a fuel above 1 keeps the last one
		DORMEZOPlayerPrefsWrapperSc.SetValue("HandleSessionEvents.session", 25);
		Host.ApplicationPause(true);
		Assert.Equal(1, Seen("[Session, 21-30]"));
		Assert.Equal(1, Seen("[score, 301+], [fuel, 6-10]"));

		// The low edges have labels of their own: score 1 reports as 1 and fuel 0 as 0.
		sessions.RunEnded(1, 350, 0f, false);
		Host.ApplicationPause(true);
		Assert.Equal(1, Seen("[score, 1], [fuel, 0]"));
	}
}
