/*
 * Seeds PlayerPrefs and the ResultsPopup statics before loading the menu, then checks what the
 * menu makes of them: popup texts, saved stats, achievement, score, metrics and ad log lines.
 * Counting log lines across a second Menu call shows which steps repeat on every menu load and
 * which happen once.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// What the menu does with a finished round and with what earlier launches saved: the results,
/// the ad check, the old high score and the one-time leaderboard resend.
/// </summary>
public class ResultsTests : GameTest
{
	[Fact]
	public void ResultsSaveAndShowANewBestReportTheScoreTierAndShowTheAdOnlyWhenAllowed()
	{
		PlayerPrefs.SetString("HighScore", "1000");
		PlayerPrefs.SetString("HighDistance", "5000");
		ResultsPopup.sIsResultsShow = true;
		// 60,000 points beats the saved 1,000, but 700 distance stays below the saved 5,000, so
		// only points and coins are new highs.
		ResultsPopup.sPoints = 60000;
		ResultsPopup.sDistance = 700;
		ResultsPopup.sCoins = 80;
		ResultsPopup.sMultiplier = 2;
		Menu();
		Assert.True(OnScreen("/ResultsPopup"));
		Assert.Equal("60,000", Text("ResultsPopup/Results/TextPoints"));
		Assert.Equal("60,000", Text("ResultsPopup/Results/TextPointsHigh"));
		Assert.Equal("700", Text("ResultsPopup/Results/TextDistance"));
		Assert.Equal("5,000", Text("ResultsPopup/Results/TextDistanceHigh"));
		Assert.Equal("80", Text("ResultsPopup/Results/TextCoinsHigh"));
		Assert.Equal("60000", PlayerPrefs.GetString("HighScore"));
		Assert.Equal("5000", PlayerPrefs.GetString("HighDistance"));
		Assert.Equal(new string[] { "Achievement: Endless50k 100%", "Achievement: Endless10k 100%" }, EngineHost.log.FindAll(l => l.StartsWith("Achievement")));
		Assert.Equal(1, Count("GameCenter: report score 60000 to highscore"));
		// Values are reported in buckets: 80 coins falls in 50-99, 60,000 points in 50000-99999,
		// 700 distance in 500-999.
		Assert.Equal(1, Count("Metrics: Event GameResults {CoinsEarned=50-99, PointsEarned=50000-99999, DistanceEarned=500-999, Multiplier=2, HighCoins=True, HighPoints=True, HighDistance=False}"));
		Assert.Equal(1, Count("Chartboost: interstitial ad shown"));

		// After DisableAds, a second load reports the results again but shows no further ad and
		// does not send the same score again.
		AdCheck.DisableAds();
		Menu();
		Assert.Equal(2, Count("Metrics: Event GameResults"));
		Assert.Equal(1, Count("GameCenter: report score 60000 to highscore"));
		Assert.Equal(1, Count("Chartboost"));
	}

	[Fact]
	public void AdCheckTakesAdsAwayForGoodFromAReturningPlayerOnceAndDisableAdsSavesIt()
	{
		// A saved Launch of 1 marks a returning player, who loses ads at once; the choice is saved
		// as the string "False" and holds on the next load.
		PlayerPrefs.SetInt("Launch", 1);
		Menu();
		Assert.Equal(1, Count("AdCheck: Can't Show Ads"));
		Assert.False(AdCheck.sCanShowAds);
		Assert.Equal("False", PlayerPrefs.GetString("CanShowAds"));
		Menu();
		Assert.False(AdCheck.sCanShowAds);

		Restart();
		Menu();
		Assert.Equal(1, Count("AdCheck: Can Show Ads"));
		PlayerPrefs.SetInt("Launch", 1);
		// Once ads were allowed, a later Launch of 1 no longer takes them away; only DisableAds
		// does, and the next load logs the can't-show line.
		Menu();
		Assert.True(AdCheck.sCanShowAds);
		AdCheck.DisableAds();
		Assert.False(AdCheck.sCanShowAds);
		Menu();
		Assert.Equal(1, Count("AdCheck: Can't Show Ads"));
	}

	[Fact]
	public void OldIntHighScoreMovesIntoTheStatOnce()
	{
		// An int HighScore is rewritten as the string stat on the first load and a marker of 1 is
		// saved; with the marker already set, the int is left as it is.
		PlayerPrefs.SetInt("HighScore", 777);
		Menu();
		Assert.Equal("777", PlayerPrefs.GetString("HighScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("isDefaultESoundSet"));

		Restart();
		PlayerPrefs.SetInt("HighScore", 777);
		PlayerPrefs.SetInt("isDefaultESoundSet", 1);
		Menu();
		Assert.Equal(777, PlayerPrefs.GetInt("HighScore"));
	}

	[Fact]
	public void HighScoreIsReportedOnceOnSignInThenNeverAgain()
	{
		PlayerPrefs.SetString("HighScore", "500");
		// The saved best is sent once after sign-in; the saved HighScoreUpdated flag stops a
		// resend even though sign-in happens again.
		Menu();
		Assert.Equal(1, Count("GameCenter: report score 500 to LEADERBOARD_ID_PLACEHOLDER"));
		Assert.Equal("True", PlayerPrefs.GetString("HighScoreUpdated"));
		Menu();
		Assert.Equal(2, Count("GameCenter: local player authenticated"));
		Assert.Equal(1, Count("GameCenter: report score 500 to LEADERBOARD_ID_PLACEHOLDER"));
	}
}
