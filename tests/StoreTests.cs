/*
 * xUnit tests that drive the store through the GameTest helpers. Each test seeds the coin balance
 * in PlayerPrefs, opens the menu, then taps and swipes to UI paths. It checks the coin label,
 * prices, button captions, stored prefs and Config levels. The steps must run in order, because
 * each purchase lowers the balance the next tap sees.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Spending coins: upgrades in the results popup, boards and waves in their menus.
/// </summary>
public class StoreTests : GameTest
{
	/// <summary>
	/// Path prefix of the PowerTurn upgrade row; callers append child names such as "Price" or
	/// "Upgrade".
	/// </summary>
	private const string kPowerTurn = "ResultsPopup/Upgrades/PowerTurn/";

	[Fact]
	public void UpgradeBuysAStarForTheSelectedBoardAndStopsAtThreeStarsOrWhenCoinsAreShort()
	{
		PlayerPrefs.SetString("Coins", "600");
		ResultsPopup.sIsResultsShow = true;
		Menu();
		Assert.Equal("100", Text(kPowerTurn + "Price"));
		Assert.False(Shown(kPowerTurn + "Star0On"));
		Tap(kPowerTurn + "Upgrade");
		Assert.Equal("500", Text("/TopLeft/TextCoin"));
		Assert.Equal("1", PlayerPrefs.GetString("FunPowerTurn"));
		Assert.Equal("500", Text(kPowerTurn + "Price"));
		Assert.True(Shown(kPowerTurn + "Star0On") && !Shown(kPowerTurn + "Star0Off") && !Shown(kPowerTurn + "Star1On"));
		Assert.Equal(1, Config.sPowerTurnLevel);
		// 600 minus 100 leaves 500, and this 500 tap leaves 0. The third tap, at a price of 2,000,
		// buys nothing, so the stored level stays "2".
		Tap(kPowerTurn + "Upgrade");
		Assert.Equal("0", Text("/TopLeft/TextCoin"));
		Assert.Equal("2,000", Text(kPowerTurn + "Price"));
		Tap(kPowerTurn + "Upgrade");
		Assert.Equal("2", PlayerPrefs.GetString("FunPowerTurn"));

		// Stability is already at level 3, so its price is empty and tapping leaves all 5,000
		// coins.
		PlayerPrefs.SetString("Coins", "5000");
		Menu();
		Assert.Equal(string.Empty, Text("ResultsPopup/Upgrades/Stability/Price"));
		Tap("ResultsPopup/Upgrades/Stability/Upgrade");
		Assert.Equal("5,000", Text("/TopLeft/TextCoin"));
		Assert.Equal(3, Config.sStabilityLevel);
	}

	[Fact]
	public void BoardsBuyingTakesThePriceSelectsTheBoardUnselectsTheOthersAndSetsTheRoundsLevels()
	{
		PlayerPrefs.SetString("Coins", "600");
		Menu();
		Assert.Equal("Fun", Config.sSurfboard);
		Assert.Equal(3, Config.sStabilityLevel);
		Tap("ButtonBoards");
		Swipe(true);
		// Fish is the next board after one swipe; buying it at 500 leaves 100 of the 600 coins.
		Assert.Equal("500", Text("Fish/TextPrice"));
		Assert.Equal("buy", Text("Fish/ButtonUnlock/Up/TextMesh"));
		Tap("Fish/ButtonUnlock");
		Assert.Equal("100", Text("/TopLeft/TextCoin"));
		Assert.Equal("selected", Text("Fish/ButtonUnlock/Up/TextMesh"));
		Assert.Equal("select", Text("Fun/ButtonUnlock/Up/TextMesh"));
		Assert.Equal("False", PlayerPrefs.GetString("FunIsSelected"));
		Assert.Equal(new object[] { "Fish", 2, 2, 1, 0 }, new object[] { Config.sSurfboard, Config.sStabilityLevel, Config.sPowerTurnLevel, Config.sFreeSurfLevel, Config.sBarrelLevel });
		tk2dSprite[] stars = new tk2dSprite[] { Star("Fish/StabilityStar1"), Star("Fish/StabilityStar2"), Star("Fish/FreeSurfStar0"), Star("Fish/BarrelStar0") };
		Assert.Equal(new string[] { "Star", "StarEmpty", "Star", "StarEmpty" }, System.Array.ConvertAll(stars, s => s.mSpriteNames[s.spriteId]));

		Swipe(true);
		// With only 100 coins, this tap changes neither the balance nor the "buy" caption.
		Tap("Thruster/ButtonUnlock");
		Assert.Equal("100", Text("/TopLeft/TextCoin"));
		Assert.Equal("buy", Text("Thruster/ButtonUnlock/Up/TextMesh"));
		Swipe(false);
		Swipe(false);
		// Fun is already owned, so this tap costs nothing and brings back its stability level of
		// 3.
		Tap("Fun/ButtonUnlock");
		Assert.Equal("selected", Text("Fun/ButtonUnlock/Up/TextMesh"));
		Assert.Equal("select", Text("Fish/ButtonUnlock/Up/TextMesh"));
		Assert.Equal("Fun", Config.sSurfboard);
		Assert.Equal(3, Config.sStabilityLevel);
	}

	[Fact]
	public void WavesBuyingAndSelectingSetTheWaveToPlay()
	{
		PlayerPrefs.SetString("Coins", "1500");
		Menu();
		Tap("ButtonWaves");
		Swipe(true);
		Tap("Pipeline/ButtonUnlock");
		// Pipeline costs 1,000 of the 1,500 coins; selecting the owned Backdoor afterwards keeps
		// the balance at 500.
		Assert.Equal("500", Text("/TopLeft/TextCoin"));
		Assert.Equal("Pipeline", Config.sWave);
		Assert.Equal("selected", Text("Pipeline/ButtonUnlock/Up/TextMesh"));
		Assert.Equal("select", Text("Backdoor/ButtonUnlock/Up/TextMesh"));
		Swipe(false);
		Tap("Backdoor/ButtonUnlock");
		Assert.Equal("Backdoor", Config.sWave);
		Assert.Equal("select", Text("Pipeline/ButtonUnlock/Up/TextMesh"));
		Assert.Equal("500", Text("/TopLeft/TextCoin"));
	}

	private static tk2dSprite Star(string inPath)
	{
		return GameObject.Find(inPath).GetComponent<tk2dSprite>();
	}
}
