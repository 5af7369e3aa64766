/*
 * Builds the game's three scenes and the player in code. Add sets gravity and registers with Host
 * one builder per scene and one for the player prefab. Each builder makes GameObjects, adds the
 * project's components, and fills their fields with one another and with blank named sprites and
 * clips. The helpers share one rule, that x and y are offsets from the parent's position, and
 * several builders rely on it for where children land.
 */
using UnityEngine;

/// <summary>
/// The host's part: the three scenes and the player prefab, built in code from the project's
/// classes, with blank placeholder sprites and clips.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// One name serves as the prefab key registered in Add, the play button's buttonValue and the
	/// player's sprite name.
	/// </summary>
	public const string PLAYER = "Player";
	/// <summary>
	/// The only entry in each no-more-lives panel's hideOnIds.
	/// </summary>
	public const string INFINITE_LIVES = "com.norsano.catvscake.infinitelives";

	public static void Add()
	{
		// Gravity is global, so it is set before any scene is loaded and every Rigidbody2D falls
		// under it.
		Physics2D.gravity = new Vector2(0, -250);
		Host.AddScene("Start", BuildStart);
		Host.AddScene("MainMenu", BuildMainMenu);
		Host.AddScene("InGame", BuildInGame);
		// GameMain.Start instantiates Resources.Load(playerPrefabName), so this builder supplies
		// the player only when that name is PLAYER.
		Host.AddPrefab(PLAYER, BuildPlayer);
	}

	static void BuildStart()
	{
		GameObject cb = new GameObject("ChartboostManager");
		cb.AddComponent<Chartboost.CBManager>();
		cb.AddComponent<DORMEZOChartBoostSc>();
		new GameObject("AppsFlyer").AddComponent<DORMEZOAppsFlyer>();
		new GameObject("Loading").AddComponent<Loading>().defaultBtnSound = new AudioClip { name = "button" };
		new GameObject("ChartboostOnStart").AddComponent<DORMEZOChartboostOnStartSc>();
		// The TextMesh goes on before the next component, so it already exists when that component
		// wakes.
		GameObject debugLine = Make("DebugLine", 0, 110, null);
		debugLine.AddComponent<TextMesh>();
		debugLine.AddComponent<DORMEZOChartboostInterstitialDebugLine>();
	}

	static void BuildMainMenu()
	{
		new GameObject("MainMenu").AddComponent<MainMenu>().coverMusic = new AudioClip { name = "cover" };
		GameObject overlay = new GameObject("Overlay");
		overlay.AddComponent<TextMesh>();
		overlay.AddComponent<OverLaySc>();

		GameObject play = Button("PlayButton", 0, 0, null);
		play.tag = "PlayButton";
		PlayAgainBtn playBtn = play.AddComponent<PlayAgainBtn>();
		playBtn.buttonValue = PLAYER;
		// Each scene makes its own no-more-lives panel, since the play and retry buttons live in
		// different scenes.
		playBtn.noMoreLivesPanelGo = NoMoreLivesPanel();
		play.AddComponent<DORMEZOButtonPressedAnimSc>();
		MuteButton();

		GameObject settings = Panel("SettingsPanel");
		// Children take offsets from the panel at (0, 250): ResetHighScoreButton starts at (0,
		// 270) and HideSettingsButton at (0, 220), and both move with the panel.
		Button("ResetHighScoreButton", 0, 20, settings.transform).AddComponent<ResetHighScore>();
		PanelButton("HideSettingsButton", 0, -30, settings.transform, settings, ShowHidePanelBtn.enStates.Hide);
		// Without a parent it stays at (110, -70), so it can be reached while the panel waits
		// above the screen.
		PanelButton("SettingsButton", 110, -70, null, settings, ShowHidePanelBtn.enStates.Show);
	}

	static void BuildInGame()
	{
		new GameObject("Main Camera").AddComponent<Camera>();

		PauseManager pause = new GameObject("PauseManager").AddComponent<PauseManager>();
		pause.pauseBtn = Button("PauseButton", 110, 100, null);
		pause.pauseBtn.AddComponent<PauseBtn>();
		pause.pauseOverley = Make("PauseOverlay", 0, 0, null);
		pause.pauseOverley.AddComponent<TextMesh>().text = "Paused";

		GameObject gameOver = Panel("GameOverPanel");
		RetryBtn retry = Button("RetryButton", 0, -20, gameOver.transform).AddComponent<RetryBtn>();
		retry.gameOverContainerGo = gameOver;
		retry.noMoreLivesPanelGo = NoMoreLivesPanel();

		GameMain main = new GameObject("GameMain").AddComponent<GameMain>();
		main.gameOverPanelGo = gameOver;
		// Their tags, FirstFruit and BigFruit, match none of the tags GameMain.Start pools, so
		// these two stay out of the sequences' pools.
		main.firstFruit = Pickup<PickUpMoving>("FirstFruit", "FirstFruit");
		main.monsterCake = Pickup<PickUpMoving>("MonsterCake", "BigFruit");

		ParallaxSc parallax = new GameObject("Parallax").AddComponent<ParallaxSc>();
		parallax.cloudFrontSprite = new Sprite { name = "cloudFront" };
		parallax.cloudBackSprite = new Sprite { name = "cloudBack" };
		parallax.cityFrontSprite = new Sprite { name = "cityFront" };
		parallax.cityBackSprite = new Sprite { name = "cityBack" };

		GameObject score = Make("Score", 0, 100, null);
		score.AddComponent<TextMesh>();
		score.AddComponent<MainScore>();
		new GameObject("CloudsParticale").AddComponent<ParticleSystem>();

		// GameMain.Start collects its pools by tag, so these counts set the pool sizes: 10 fruits,
		// 20 birds, 2 power-ups and 2 golden fruits.
		for (int i = 0; i < 10; i++)
			Pickup<PickUpMoving>("Fruit" + i, "Fruit");
		for (int i = 0; i < 20; i++)
			Pickup<BirdSc>("Bird" + i, "Bird");
		for (int i = 0; i < 2; i++)
		{
			Pickup<PickUpMoving>("PowerUp" + i, "PowerUp");
			Pickup<PickUpMoving>("GoldenFruit" + i, "GoldenFruit");
		}
		MuteButton();
	}

	static void BuildPlayer(GameObject go)
	{
		go.tag = "Player";
		// The position is set before the children are made, because Make adds it: Fart at -10
		// lands at (-70, 0).
		go.transform.position = new Vector3(-60, 0, 0);
		PlayerSc player = go.AddComponent<PlayerSc>();
		player.force = 2000;
		player.jetSnd = new AudioClip { name = "jet" };
		player.hitBirdSnd = new AudioClip { name = "hitBird" };
		player.hitBirdBubbleSnd = new AudioClip { name = "hitBirdBubble" };
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>().size = new Vector2(16, 16);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = PLAYER };
		go.AddComponent<Animator>();
		Make("Fart", -10, 0, go.transform).AddComponent<ParticleSystem>();
		// With its renderer off, the look command skips it until something enables it.
		Make("Bubble", 0, 0, go.transform).AddComponent<SpriteRenderer>().enabled = false;
	}

	/// <summary>x and y are relative to the parent, if any.</summary>
	static GameObject Make(string name, float x, float y, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		// The world position is the offset plus the parent's position; a parent at (0, 250) and y
		// 20 give (0, 270).
		go.transform.position = new Vector3(x, y, 0) + (parent == null ? new Vector3() : parent.position);
		return go;
	}

	/// <summary>A clickable object: a sprite of its own name with a box collider.</summary>
	static GameObject Button(string name, float x, float y, Transform parent)
	{
		GameObject go = Make(name, x, y, parent);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
		go.AddComponent<BoxCollider2D>().size = new Vector2(40, 16);
		return go;
	}

	static void PanelButton(string name, float x, float y, Transform parent, GameObject panel, ShowHidePanelBtn.enStates type)
	{
		ShowHidePanelBtn btn = Button(name, x, y, parent).AddComponent<ShowHidePanelBtn>();
		btn.panelGo = panel;
		btn.type = type;
	}

	/// <summary>A panel waits above the screen and slides down to its centre.</summary>
	static GameObject Panel(string name)
	{
		GameObject go = Make(name, 0, 250, null);
		go.AddComponent<TextMesh>().text = name;
		go.AddComponent<SlidingPanel>().toPos = new Vector3(0, 10, 0);
		return go;
	}

	static GameObject NoMoreLivesPanel()
	{
		GameObject go = Make("NoMoreLivesPanel", 0, 250, null);
		go.AddComponent<TextMesh>().text = "No more lives";
		go.AddComponent<NoMoreLivesPanel>().toPos = new Vector3(0, 10, 0);
		HideOnPurchase hide = go.AddComponent<HideOnPurchase>();
		hide.hideOnIds = new[] { INFINITE_LIVES };
		hide.hideOnAllIds = new string[0];
		return go;
	}

	static void MuteButton()
	{
		MuteBtn mute = Button("MuteButton", -110, 100, null).AddComponent<MuteBtn>();
		mute.muteOn = new Sprite { name = "muteOn" };
		mute.muteOff = new Sprite { name = "muteOff" };
	}

	static T Pickup<T>(string name, string tag) where T : PickUpMoving
	{
		// Every pickup starts at x 130, the x GameMain also uses when it sends the first fruit and
		// the monster cake.
		GameObject go = Make(name, 130, 0, null);
		go.tag = tag;
		go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = tag };
		go.AddComponent<BoxCollider2D>().size = new Vector2(10, 10);
		// The component comes last, so the renderer and collider exist when T wakes; BirdSc
		// qualifies for T because it derives from PickUpMoving.
		return go.AddComponent<T>();
	}
}
