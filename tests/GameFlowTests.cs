/*
 * Plays whole stretches of the game: StartGame reaches the menu, clicks and taps go through
 * commands, and Frames advances the simulation. The tests then read scene objects, singletons,
 * prefs and the log. StartRun pins the player in place and Hit moves a chosen pickup next to it,
 * so collisions happen only where a test puts them.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The start, the menu and a run, played through the example's scenes and commands.
/// </summary>
public class GameFlowTests : GameTest
{
	Transform _player;

	/// <summary>
	/// Into a run, with the player held between two lanes, where only what is sent at its height
	/// reaches it.
	/// </summary>
	void StartRun()
	{
		StartGame();
		Run("click PlayButton", "frames 2");
		_player = GameObject.Find("Player(Clone)").transform;
		// Kinematic keeps physics from moving the player, so it stays at the fixed spot set below.
		_player.GetComponent<Rigidbody2D>().isKinematic = true;
		_player.position = new Vector3(-60, -46, 0);
	}

	/// <summary>Sends the pickup into the player and runs the frame of the hit.</summary>
	void Hit(GameObject pickUp)
	{
		pickUp.GetComponent<PickUpMoving>().StartMoving();
		// Placed 5 units to the right at the player's height, the pickup reaches the player within
		// the one frame that follows.
		pickUp.transform.position = _player.position + new Vector3(5, 0, 0);
		Frames(1);
	}

	static GameObject Pool(string tag)
	{
		// The first object with the tag stands for that kind of pickup.
		return GameObject.FindGameObjectsWithTag(tag)[0];
	}

	[Fact]
	public void OnTheDesktopTheStartGoesStraightToTheMenu()
	{
		StartGame();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Contains("Flurry timed event 1st_session_duration", log.ToString());
		Assert.Equal(0, Count("Chartboost shows"));
	}

	[Fact]
	public void OnAndroidTheStartShowsTheStartUpAdOnceThenTheMenu()
	{
		Host.platform = RuntimePlatform.Android;
		Scenes.Add();
		Application.LoadLevel(0);
		Frames(3);
		// Three frames in, the start scene (level 0) is still loaded; two more frames bring the
		// menu, level 1.
		Assert.Equal(0, Application.loadedLevel);
		Frames(2);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, Count("Show interstitial sessionStart"));
		Assert.True(DORMEZOChartBoostSc.IsImpressionVisible());
	}

	[Fact]
	public void TheMenuPlaysCoverMusicAndPlayLoadsARunWithThePlayerPrefab()
	{
		StartGame();
		AudioSource music = DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("cover", music.clip.name);
		TextMesh overlay = OverLaySc.Instance.GetComponent<TextMesh>();
		AudioSource button = GameObject.Find("PlayButton").GetComponent<AudioSource>();

		Run("click PlayButton", "frames 1");
		Assert.Equal("button", button.clip.name);
		Assert.True(button.isPlaying);
		Assert.Equal("Loading...", overlay.text);
		Assert.Equal(2, Application.loadedLevel);
		// By this point the run's static prefab name is Scenes.PLAYER and its clone is in the
		// scene.
		Assert.Equal(Scenes.PLAYER, GameMainBase<GameMain>.playerPrefabName);
		Assert.NotNull(GameObject.Find("Player(Clone)"));
	}

	[Fact]
	public void ARunScoresTheFirstFruitThenEndsInTheGameOverPanelOnABird()
	{
		// A fixed seed makes this run's spawns repeat from one test run to the next.
		UnityEngine.Random.seed = 1;
		StartGame();
		Run("click PlayButton", "frames 2");
		_player = GameObject.Find("Player(Clone)").transform;
		float y = _player.position.y;
		Run("tap", "frames 5");
		Assert.True(_player.position.y > y);

		// Held away from it, the player misses the first fruit, which comes back at its new height.
		_player.GetComponent<Rigidbody2D>().isKinematic = true;
		_player.position = new Vector3(-60, -46, 0);
		Frames(320);
		Assert.Equal(1, GameMain.Instance.Score);
		Assert.Equal("1", GameObject.Find("Score").GetComponent<TextMesh>().text);
		Frames(240);
		// Within 240 more frames at least one fruit is visible again.
		Assert.Contains(SequenceBase.fruits, f => f.renderer.enabled);

		Hit(Pool("Bird"));
		Assert.Equal(GameMain.enGameStates.Crashed, GameMain.Instance.GameState);
		Assert.Null(GameObject.Find("PauseButton"));
		// Within 140 frames the crash turns into GameOver, and by then the score of 1 is saved as
		// both high scores.
		Frames(140);
		Assert.Equal(GameMain.enGameStates.GameOver, GameMain.Instance.GameState);
		Assert.NotNull(GameObject.Find("GameOverPanel"));
		Assert.Equal(1, DORMEZOPlayerPrefsWrapperSc.GetValue("Player/HighScore", 0));
		Assert.Equal(1, DORMEZOPlayerPrefsWrapperSc.GetValue("Player/GCHighScore", 0));
	}

	[Fact]
	public void AfterTheRandomStretchTheTutorialStatePicksTheMidSequenceThatMovesItOn()
	{
		DORMEZOPlayerPrefsWrapperSc.SetValue("MetaState", (int)MetaGameState.enMetaStates.OneUp);
		StartRun();
		Hit(GameMain.Instance.firstFruit.gameObject);
		// After 1030 frames the tutorial event is logged once but the state stays OneUp; only the
		// next 1030 frames move it to OneDown.
		Frames(1030);
		Assert.Equal(1, Count("Got_1st_Tutorial"));
		Assert.Equal(MetaGameState.enMetaStates.OneUp, MetaGameState.Instance.State);
		Frames(1030);
		Assert.Equal(MetaGameState.enMetaStates.OneDown, MetaGameState.Instance.State);
	}

	[Fact]
	public void TheShieldTakesABirdFor8SecondsThenBlinksOff()
	{
		StartRun();
		PlayerSc player = _player.GetComponent<PlayerSc>();
		Hit(Pool("PowerUp"));
		Assert.True(player.isShieldOn());
		Hit(Pool("Bird"));
		Assert.Equal(GameMain.enGameStates.Running, GameMain.Instance.GameState);

		// Frame counts are written as seconds times 60. At 490 frames, just past 8 seconds, the
		// shield is still on, and by 760 frames it is off with the bubble hidden.
		Frames(8 * 60 + 10);
		Assert.True(player.isShieldOn());
		Frames(4 * 60 + 30);
		Assert.False(player.isShieldOn());
		Assert.False(_player.Find("Bubble").GetComponent<SpriteRenderer>().enabled);
	}

	[Fact]
	public void AGoldenFruitBringsTheMonsterCakeThatEndsTheRunTwoSecondsAfterItIsEaten()
	{
		StartRun();
		Hit(Pool("GoldenFruit"));
		Assert.Equal(GameMain.GOLDEN_FRUIT_BONUS, GameMain.Instance.Score);
		Assert.Equal(1, GameMain.Instance.monsterCakeCount);
		Assert.Equal(1, MetaGameState.Instance.TotalMonsterCake);
		PickUpMoving cake = GameMain.Instance.monsterCake;
		Assert.True(cake.renderer.enabled);
		Assert.Contains(cake.transform.position.y, SequenceBase.GRID);

		Hit(cake.gameObject);
		Assert.False(_player.GetComponent<SpriteRenderer>().enabled);
		// Eating the cake hides the player; the run is still going at frame 110 and over by frame
		// 125, about two seconds at 60 frames a second.
		Frames(110);
		Assert.Equal(GameMain.enGameStates.Running, GameMain.Instance.GameState);
		Frames(15);
		Assert.Equal(GameMain.enGameStates.GameOver, GameMain.Instance.GameState);
	}

	[Fact]
	public void PauseStopsTimeAndMusicAndAClickResumesAtNormalSpeed()
	{
		StartRun();
		AudioSource music = DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.GetComponent<AudioSource>();
		Run("click PauseButton");
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(GameObject.Find("PauseOverlay"));
		Assert.False(music.isPlaying);
		Vector3 fruit = GameMain.Instance.firstFruit.transform.position;
		Frames(30);
		// With timeScale at 0, the fruit does not move over 30 frames.
		Assert.Equal(fruit, GameMain.Instance.firstFruit.transform.position);

		Run("tap");
		Assert.False(PauseManager.Instance.IsPaused);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("PauseOverlay"));
		Assert.NotNull(GameObject.Find("PauseButton"));
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void TheParallaxLayersScrollAtTheirOwnSpeedsAndWrapBehindTheirPartners()
	{
		StartRun();
		Transform front = GameObject.Find("cloudFrontLeft").transform;
		Transform back = GameObject.Find("cloudBackRight").transform;
		Assert.Equal(GameObject.Find("cloudBackLeft").transform.position.y, back.position.y);
		float frontX = front.position.x, backX = back.position.x;

		Frames(600);
		// The back layer moves 0.15 a frame, so 90 units in 600 frames. The front layer moves 0.3
		// a frame, so 180 units, and it has also wrapped once, jumping ahead 2 × 64 × 2.4 = 307.2.
		// Both are checked to one decimal place.
		Assert.Equal(backX - 0.15f * 600, back.position.x, 1);
		Assert.Equal(frontX - 0.3f * 600 + 2 * 64 * 2.4f, front.position.x, 1);
	}
}
