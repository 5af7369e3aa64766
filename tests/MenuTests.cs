/*
 * Checks the menu and lives logic by playing through scenes and by calling the energy manager
 * directly. Purchases are faked through Unibiller.SetPurchaseCount and reset in finally blocks.
 * EndRun and SpendLives put the game into the state a test needs by forcing a game over or by
 * writing the energy prefs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Mute, lives, retry, the no-more-lives panel and the settings panel.
/// </summary>
public class MenuTests : GameTest
{
	static void EndRun()
	{
		GameMain.Instance.GameOver();
		// 100 frames give the game-over screen time to come up before a retry click.
		Frames(100);
	}

	static void SpendLives()
	{
		DORMEZOPlayerPrefsWrapperSc.SetValue("DORMEZOEnergyMng.energy", 0);
		// Zero lives and a refill clock set to now leave no life due to come back during the test.
		DORMEZOPlayerPrefsWrapperSc.SetValue("DORMEZOEnergyMng.refillTime", DateTime.Now.ToString());
	}

	[Fact]
	public void MuteIsKeptAcrossStartsOnceTheMenuSavesOnPause()
	{
		// A fresh temp folder gives the prefs file a place no other run shares. The pause command
		// makes the menu save there, and the second Load reads the file back after Host.Clear.
		string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		PlayerPrefs.Load(folder);
		StartGame();
		Run("click MuteButton", "pause");

		Host.Clear();
		PlayerPrefs.Load(folder);
		StartGame();
		Assert.Equal("muteOn", GameObject.Find("MuteButton").GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(DORMEZOSingleton<DORMEZOBgMusicMng>.Instance.GetComponent<AudioSource>().mute);
		Directory.Delete(folder, true);
	}

	[Fact]
	public void RetryShowsThePacedAdAndANewRunWhileLivesLastOrUnlimitedLivesAreOwned()
	{
		StartGame();
		Run("click PlayButton", "frames 2");
		EndRun();
		Run("click RetryButton", "frames 2");
		Assert.Equal(2, Count("Loaded level InGame"));
		// The first retry loads a second run and shows the preLevel1 ad once.
		Assert.Equal(1, Count("Chartboost shows interstitial preLevel1"));

		EndRun();
		SpendLives();
		try
		{
			Unibiller.SetPurchaseCount(Scenes.INFINITE_LIVES, 1);
			Run("click RetryButton", "frames 2");
			// With no lives left, owning unlimited lives still lets the retry load a third run.
			Assert.Equal(3, Count("Loaded level InGame"));
		}
		finally
		{
			Unibiller.SetPurchaseCount(Scenes.INFINITE_LIVES, 0);
		}

		EndRun();
		// Without lives or the product, the retry loads nothing and opens NoMoreLivesPanel, and
		// the ad count stays at 1.
		Run("click RetryButton", "frames 70");
		Assert.Equal(3, Count("Loaded level InGame"));
		Assert.NotNull(GameObject.Find("NoMoreLivesPanel"));
		Assert.Null(GameObject.Find("GameOverPanel"));
		Assert.Equal(1, Count("Chartboost shows interstitial preLevel1"));
	}

	[Fact]
	public void LivesAreUsedOneARunAndComeBackOneEvery20MinutesUpToFive()
	{
		DORMEZOEnergyMng energy = DORMEZOSingleton<DORMEZOEnergyMng>.Instance;
		for (int i = 0; i < DORMEZOEnergyMng.MAX_ENERGY; i++)
		{
			Assert.True(energy.HasEnergy());
			energy.UseEnergy();
		}
		Assert.False(energy.HasEnergy());

		// 45 minutes on, two lives are back and the clock keeps the 5 minutes left over.
		DORMEZOPlayerPrefsWrapperSc.SetValue("DORMEZOEnergyMng.refillTime", DateTime.Now.AddMinutes(-45).ToString());
		energy.UseEnergy();
		energy.UseEnergy();
		Assert.False(energy.HasEnergy());
		// Two uses spend exactly the two refilled lives. The saved clock is checked to lie 4 to 6
		// minutes back, so a slow run still passes.
		DateTime clock = DateTime.Parse(DORMEZOPlayerPrefsWrapperSc.GetValue("DORMEZOEnergyMng.refillTime", ""));
		Assert.InRange((DateTime.Now - clock).TotalMinutes, 4, 6);

		// A day back would give far more than five lives, but the refill stops at MAX_ENERGY, so
		// that many uses empty it again.
		DORMEZOPlayerPrefsWrapperSc.SetValue("DORMEZOEnergyMng.refillTime", DateTime.Now.AddDays(-1).ToString());
		for (int i = 0; i < DORMEZOEnergyMng.MAX_ENERGY; i++)
			energy.UseEnergy();
		Assert.False(energy.HasEnergy());
	}

	[Fact]
	public void TheNoMoreLivesPanelHidesOnceAnyListedOrAllOfTheOtherProductsAreOwned()
	{
		StartGame();
		SpendLives();
		Run("click PlayButton", "frames 100");
		GameObject panel = GameObject.Find("NoMoreLivesPanel");
		Assert.Equal(1, Application.loadedLevel);
		HideOnPurchase hide = panel.GetComponent<HideOnPurchase>();
		try
		{
			Unibiller.SetPurchaseCount(Scenes.INFINITE_LIVES, 1);
			Frames(70);
			Assert.False(panel.activeSelf);

			Unibiller.SetPurchaseCount(Scenes.INFINITE_LIVES, 0);
			hide.hideOnAllIds = new[] { "a", "b" };
			Run("click PlayButton", "frames 100");
			// With hideOnAllIds set, owning one of the two products keeps the panel shown, and
			// owning both hides it.
			Unibiller.SetPurchaseCount("a", 1);
			Frames(70);
			Assert.True(panel.activeSelf);
			Unibiller.SetPurchaseCount("b", 1);
			Frames(70);
			Assert.False(panel.activeSelf);
		}
		finally
		{
			Unibiller.SetPurchaseCount(Scenes.INFINITE_LIVES, 0);
			Unibiller.SetPurchaseCount("a", 0);
			Unibiller.SetPurchaseCount("b", 0);
		}
	}

	[Fact]
	public void TheSettingsPanelSlidesInAndOutAndResetsTheHighScores()
	{
		StartGame();
		GameMainBase<GameMain>.playerPrefabName = Scenes.PLAYER;
		DORMEZOPlayerPrefsWrapperSc.SetValue("Player/HighScore", 9);
		DORMEZOPlayerPrefsWrapperSc.SetValue("Player/GCHighScore", 9);
		Run("click SettingsButton", "frames 100");
		Transform panel = GameObject.Find("SettingsPanel").transform;
		// The panel slides in to y 10, then slides out to y 250 and is deactivated.
		Assert.Equal(new Vector3(0, 10, 0), panel.position);

		Run("click ResetHighScoreButton");
		Assert.Equal(0, DORMEZOPlayerPrefsWrapperSc.GetValue("Player/HighScore", -1));
		Assert.Equal(0, DORMEZOPlayerPrefsWrapperSc.GetValue("Player/GCHighScore", -1));

		Run("click HideSettingsButton", "frames 70");
		Assert.Equal(new Vector3(0, 250, 0), panel.position);
		Assert.False(panel.gameObject.activeSelf);
	}
}
