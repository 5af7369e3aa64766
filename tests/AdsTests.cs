/*
 * Checks the ad layer by driving the game with GameTest's StartGame, Run and Frames, then counting
 * Chartboost lines in the captured log and asking the ad manager for its own state. The pacing
 * test fakes elapsed time by writing an earlier lastInterstitialShowed into the prefs instead of
 * waiting.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Interstitials, More Apps, the Android back button, the debug line and the pacing.
/// </summary>
public class AdsTests : GameTest
{
	[Fact]
	public void OnAndroidBackClosesTheAdThenShowsMoreAppsOnceThenQuits()
	{
		StartGame(RuntimePlatform.Android);
		Assert.True(DORMEZOChartBoostSc.IsImpressionVisible());
		// With the start-up ad on screen, the first back press only closes it.
		Run("back", "frames 1");
		Assert.False(DORMEZOChartBoostSc.IsImpressionVisible());

		// With no ad left, back opens More Apps; the next press closes it without quitting, only
		// the press after that quits, and More Apps is shown just once.
		Run("back", "frames 1");
		Assert.True(DORMEZOChartBoostSc.IsImpressionVisible());
		Run("back", "frames 1");
		Assert.False(Host.quitRequested);
		Run("back");
		Assert.True(Host.quitRequested);
		Assert.Equal(1, Count("Chartboost shows More Apps"));
	}

	[Fact]
	public void AManagerMadeOnFirstUseStaysAndHandlesTheBackButton()
	{
		Host.platform = RuntimePlatform.Android;
		DORMEZOChartBoostSc.CacheMoreApps(); // no scene holds a manager
		Frames(2);
		Assert.Contains("didCacheMoreAppsEvent", log.ToString());
		Run("back");
		Assert.Equal(1, Count("Chartboost shows More Apps"));
	}

	[Fact]
	public void NoAdsOwnersNeitherSeeNorCacheInterstitials()
	{
		StartGame();
		try
		{
			Unibiller.SetPurchaseCount("noads", 1);
			DORMEZOChartBoostSc.CacheInterstitial("x");
			DORMEZOChartBoostSc.ShowInterstitial("x");
			Frames(2);
			Assert.False(DORMEZOChartBoostSc.HasCacheInterstitial("x"));
			Assert.Contains("NoAds, so no Interstitial", log.ToString());

			Unibiller.SetPurchaseCount("noads", 0);
			DORMEZOChartBoostSc.CacheInterstitial("x");
			Frames(2);
			Assert.True(DORMEZOChartBoostSc.HasCacheInterstitial("x"));
		}
		finally
		{
			Unibiller.SetPurchaseCount("noads", 0);
		}
	}

	[Fact]
	public void TheDebugLineCountsEachInterstitialEventOnce()
	{
		StartGame();
		TextMesh line = GameObject.Find("DebugLine").GetComponent<TextMesh>();
		DORMEZOChartBoostSc.CacheInterstitial("x");
		Frames(2);
		// The line ends in a running count, so "Cached interstitial:x 7" gives 7 and the next
		// cache must read "Cached interstitial:y 8".
		int counter = int.Parse(line.text.Substring("Cached interstitial:x ".Length));
		DORMEZOChartBoostSc.CacheInterstitial("y");
		Frames(2);
		Assert.Equal("Cached interstitial:y " + (counter + 1), line.text);
	}

	[Fact]
	public void InterstitialsArePacedByTheConfigWaitsStageByStage()
	{
		StartGame();
		DORMEZOInterstitialRatioMng ratio = DORMEZOSingleton<DORMEZOInterstitialRatioMng>.Instance;
		// The first call shows at once and starts a wait, so the second, made straight after it,
		// shows nothing.
		ratio.ShowInterstitialIfNeeded("retry");
		ratio.ShowInterstitialIfNeeded("retry");
		Assert.Equal(1, Count("Show interstitial retry"));

		// 290 seconds back is still inside the first wait, and 301 seconds is past it.
		DORMEZOPlayerPrefsWrapperSc.SetValue("lastInterstitialShowed", DateTime.Now.AddSeconds(-290).ToString());
		ratio.ShowInterstitialIfNeeded("retry");
		Assert.Equal(1, Count("Show interstitial retry"));
		DORMEZOPlayerPrefsWrapperSc.SetValue("lastInterstitialShowed", DateTime.Now.AddSeconds(-301).ToString());
		ratio.ShowInterstitialIfNeeded("retry");
		Assert.Equal(2, Count("Show interstitial retry"));

		// The last wait stays for every later show.
		for (int i = 0; i < 2; i++)
		{
			// 31 seconds back is enough from the third show on, and the stage saved after the
			// fourth show is 2.
			DORMEZOPlayerPrefsWrapperSc.SetValue("lastInterstitialShowed", DateTime.Now.AddSeconds(-31).ToString());
			ratio.ShowInterstitialIfNeeded("retry");
		}
		Assert.Equal(4, Count("Show interstitial retry"));
		Assert.Equal(2, DORMEZOPlayerPrefsWrapperSc.GetValue("lastInterstitialStage", -1));
	}
}
