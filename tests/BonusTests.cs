/*
 * Each test starts a round with Round(), in some cases after storing an upgrade level in
 * PlayerPrefs, and then hands the surfer pickups with Pickup. It then plays frames with Wait,
 * WaitFor and EngineHost.RunFrame while reading the round's state, the texts and objects shown,
 * the sounds and the clock. Every WaitFor call is given a condition and a number of seconds, and
 * its result is asserted true. Spawns watches the wave's active cross sections and records the
 * pickup carried by each section spawned after its start action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The bonuses of a round: boost and large coin, barrel, power turn, free surf, the splash
/// bonuses, air and floater.
/// </summary>
public class BonusTests : GameTest
{
	[Fact]
	public void BoostRaisesTheLevelMultiplierSpeedAndWindAndALargeCoinPaysACardValue()
	{
		Surfing surfing = Round();
		Pickup(SurfingPickupInfo.Type.kBoost);
		Assert.Equal(1, surfing.level);
		Assert.Equal("x2", Text("MultiplierText"));
		Assert.Equal(Config.kWindVolume[1], Sound("Wind").volume);
		CrossSection section = surfing.wave.activeCrossSections[0];
		float pathDis = section.pathDis;
		EngineHost.RunFrame(kFrame);
		// One frame of kFrame seconds must move the section by the level-1 speed times kFrame, to
		// three decimal places. For example, a speed of 10 and a frame of 0.02 give 0.2.
		Assert.Equal(Config.kLevelVel[1] * kFrame, section.pathDis - pathDis, 3);

		int coins = surfing.coins;
		Assert.False(Shown("BonusCoins/CoinsText"));
		Pickup(SurfingPickupInfo.Type.kLargeCoin);
		Assert.True(Shown("BonusCoins/CoinsText") && Shown("BonusCoins/Coin"));
		// The shown value may carry thousands separators, so "1,500" is parsed as 1500 before it
		// is matched against the card values and the coin gain.
		int value = int.Parse(Text("BonusCoins/CoinsText").Replace(",", ""));
		Assert.Contains(value, Config.kLargeCoinCardValue);
		Assert.Equal(coins + value, surfing.coins);
		Wait(2.1f);
		Assert.False(Shown("BonusCoins/CoinsText"));
	}

	[Fact]
	public void BarrelAdvancesToItsDepthStaysRecedesAndItsExitReleasesTheSplashBonuses()
	{
		// Free surf at its top level draws the barrel coins to the surfer, who so keeps his health.
		PlayerPrefs.SetString("FunFree", "3");
		Surfing surfing = Round();
		Barrel barrel = surfing.barrel;
		// This is the depth the barrel should settle at. For example, a line distance of 10 and a
		// depth percent of 0.3 give 7, and the barrel must then stop between 6.6 and 7.
		float depth = Config.sInstance.mGameLine.distance * (1 - Config.kUpgradeBarrelDepthPercent[Config.sBarrelLevel]);
		NoRange time = Config.kUpgradeBarrelTimes[Config.sBarrelLevel];
		Pickup(SurfingPickupInfo.Type.kFree);
		int coins = surfing.coins;
		Pickup(SurfingPickupInfo.Type.kBarrel);
		Assert.Equal(Barrel.State.kAdvancing, barrel.state);
		Assert.True(WaitFor(() => barrel.state == Barrel.State.kActive, 5));
		Assert.InRange(barrel.distance, depth - 0.4f, depth);
		float start = Time.time;
		Assert.Equal(new string[] { "kBarrelCoin" }, Spawns(() => { }, l => l.Count == 1));
		Assert.True(WaitFor(() => barrel.state == Barrel.State.kReceding, 5));
		// The time in the active state is measured from the frame on which it was first seen. For
		// example, barrel times of 2 to 4 accept 2 to 4.1 seconds.
		Assert.InRange(Time.time - start, time.min, time.max + 0.1f);
		Assert.InRange(barrel.distance, depth - 0.4f, depth);

		Assert.Equal(string.Empty, Text("SplashBonus/Up/TextPoints"));
		Assert.True(WaitFor(() => Text("SplashBonus/Up/TextPoints") != string.Empty, 10));
		Assert.True(Sound("SplashPointRelease").isPlaying);
		// This is the surfer's offset along z from the line's first point. For example, 12 minus 9
		// gives 3, and the barrel must then end between 3 and 3.2.
		float surfer = Config.sInstance.mGameLine.firstPoint.z - surfing.player.wavePathPos.z;
		Assert.InRange(barrel.distance, surfer, surfer + 0.2f);
		Assert.Equal(3, surfing.health);
		Assert.True(surfing.coins >= coins + 10);
	}

	[Fact]
	public void PowerTurnTurnsTheBoardReleasesTheSplashesAndFinishesTheBonusAfterThreeSeconds()
	{
		Surfing surfing = Round();
		// The wave's next bonus slot is drawn here and the one after it taken too, so that the
		// manager waits in its bonus state with nothing on the wave until the bonus finishes.
		PickupManager manager = surfing.wave.pickupManager;
		manager.RequestBonus();
		SurfingPickupInfo bonus = null;
		// This draws at most 20 infos and stops at the first bonus one. If none of the 20 is a
		// bonus, the assert below fails.
		for (int i = 0; i < 20 && (bonus == null || !bonus.isBonus); ++i)
		{
			bonus = manager.GetPickupInfo();
		}
		Assert.True(bonus.isBonus);
		manager.GetPickupInfo();
		Surfboard board = UnityEngine.Object.FindObjectOfType(typeof(Surfboard)) as Surfboard;
		bool isTurned = false;
		float start = 0;
		List<string> spawns = Spawns(() =>
		{
			Pickup(SurfingPickupInfo.Type.kPowerTurn);
			start = Time.time;
			Assert.NotEqual(string.Empty, Text("SplashBonus/Up/TextPoints"));
			Assert.True(Sound("SplashPointRelease").isPlaying);
		}, l =>
		{
			// Vector3 == matches within a squared distance of about 1E-10, so the board must reach
			// this exact orientation on some frame. The |= keeps the result once it has.
			isTurned |= board.rotation == new Vector3(-30, -120, 45);
			return l.Contains("kCoin");
		});
		Assert.True(isTurned);
		Assert.Equal("kCoin", spawns.Find(t => t != "-"));
		// Finished after 3 s, the manager keeps a gap of two slots (0.9 s each) before the coins.
		Assert.InRange(Time.time - start, 4.5f, 6);
	}

	[Fact]
	public void FreeSurfDrawsPickupsToTheSurferWhileFreeTextCountsDownItsMetres()
	{
		PlayerPrefs.SetString("FunFree", "1");
		Surfing surfing = Round();
		EngineHost.SetTilt(-1);
		Wait(2);
		int coins = surfing.coins;
		Pickup(SurfingPickupInfo.Type.kFree);
		Assert.True(Shown("/Free"));
		List<string> shown = new List<string>();
		Assert.True(WaitFor(() =>
		{
			string text = Text("FreeText");
			// A text is recorded only when it differs from the last one recorded, so each metre
			// value appears once however many frames show it.
			if (shown.Count == 0 || shown[shown.Count - 1] != text)
			{
				shown.Add(text);
			}
			return text == string.Empty;
		}, 20));
		Assert.Equal(new string[] { "10m", "9m", "8m", "7m", "6m", "5m", "4m", "3m", "2m", "1m", "" }, shown);
		Assert.False(Shown("/Free"));
		Assert.Equal(3, surfing.health);
		Assert.True(surfing.coins > coins + 2);
	}

	[Fact]
	public void SplashBonusTapAddsItsPointsByPowerTurnStarsTimesTheMultiplier()
	{
		PlayerPrefs.SetString("FunPowerTurn", "3");
		Surfing surfing = Round();
		Pickup(SurfingPickupInfo.Type.kBoost);
		Pickup(SurfingPickupInfo.Type.kPowerTurn);
		Wait(0.3f);
		// The stub builds the array with Array.CreateInstance of the asked type, so it really is a
		// SplashBonus[] and the cast does not give null. Only splashes on active objects are in
		// it.
		SplashBonus[] splashes = UnityEngine.Object.FindObjectsOfType(typeof(SplashBonus)) as SplashBonus[];
		List<int> points = new List<int>();
		foreach (SplashBonus splash in splashes)
		{
			if (splash.GetComponent<NoButton>() != null)
			{
				points.Add(int.Parse(splash.transform.FindChild("Up/TextPoints").GetComponent<tk2dTextMesh>().shownText.Replace(",", "")));
			}
		}
		Assert.Equal(5, points.Count);
		Assert.All(points, p => Assert.Contains(p, Config.kSplashPoints3Star));
		int score = surfing.score;
		Assert.True(EngineHost.Tap("SplashBonus"));
		// The gain must be even, and half of it must be one of the shown values. For example, a
		// splash showing 300 raises the score by 600 under the x2 multiplier.
		Assert.Contains((surfing.score - score) / 2, points);
		Assert.Equal(0, (surfing.score - score) % 2);
	}

	[Fact]
	public void AirSlowsTimeLiftsAndLandsTheSurferAndFloaterSpawnsItsCoinsAndMeetsTheGoal()
	{
		Surfing surfing = Round();
		AirGui air = surfing.GetComponent<AirGui>();
		float y = surfing.player.pos.y;
		float top = y;
		Pickup(SurfingPickupInfo.Type.kAir);
		Wait(0.3f);
		Assert.Equal(0.25f, Time.timeScale);
		Assert.True(air.enabled);
		Assert.True(WaitFor(() => { top = Mathf.Max(top, surfing.player.pos.y); return !air.enabled; }, 10));
		// The rise is peak minus start. For example, y 1 rising to 4 gives 3, which lies inside 2
		// to 5. The landing must come back within 0.3 of the start.
		Assert.InRange(top - y, 2, 5);
		Assert.InRange(surfing.player.pos.y - y, -0.3f, 0.3f);
		Wait(0.3f);
		Assert.Equal(1, Time.timeScale);

		TiltGoalGui goal = surfing.GetComponent<TiltGoalGui>();
		EngineHost.SetTilt(-0.08f);
		Wait(3);
		List<string> spawns = Spawns(() =>
		{
			Pickup(SurfingPickupInfo.Type.kFloater);
			Assert.True(goal.enabled);
		}, l => l.Count == 7);
		Assert.Equal(new string[] { "kFloaterCoin", "kFloaterCoin", "kFloaterCoin", "kFloaterCoin", "kFloaterCoin", "kFloaterEnd", "-" }, spawns);
		Assert.False(goal.enabled);
	}

	[Fact]
	public void AirSpinsTheBoardAtMostOneTurnASecondFromTheTiltHeldAtTakeOff()
	{
		Surfing surfing = Round();
		AirGui air = surfing.GetComponent<AirGui>();
		Surfboard board = UnityEngine.Object.FindObjectOfType(typeof(Surfboard)) as Surfboard;
		EngineHost.SetTilt(-0.08f);
		Wait(2);
		Assert.InRange(surfing.player.tilt, 0.4f, 0.6f);
		// Taken off leaning one way, the tilt swings to the other side in the air.
		Pickup(SurfingPickupInfo.Type.kAir);
		EngineHost.SetTilt(1);
		float fastest = 0;
		float last = board.rotation.y;
		Assert.True(WaitFor(() =>
		{
			if (air.enabled)
			{
				// The rate is the change of the board's y angle over Time.deltaTime, so it is in
				// degrees per second of game time. For example, 6 degrees in a 0.02 s frame gives
				// 300.
				fastest = Mathf.Max(fastest, Mathf.Abs(board.rotation.y - last) / Time.deltaTime);
			}
			last = board.rotation.y;
			return !air.enabled;
		}, 10));
		Assert.InRange(fastest, 200, 360);
	}

	/// <summary>
	/// Runs inStart, then plays until inIsDone holds for the pickups the wave has put on the cross
	/// sections it spawned since ("-" for none).
	/// </summary>
	private static List<string> Spawns(Action inStart, Func<List<string>, bool> inIsDone)
	{
		// The list is read again on each frame, so this relies on the wave adding new sections to
		// the end of this same list.
		List<CrossSection> sections = Surfing.sInstance.wave.activeCrossSections;
		CrossSection last = sections[sections.Count - 1];
		List<string> spawns = new List<string>();
		inStart();
		Assert.True(WaitFor(() =>
		{
			CrossSection newest = sections[sections.Count - 1];
			if (newest != last)
			{
				last = newest;
				// Only the newest section is checked each frame. This records its pickup type's
				// enum name, as "kCoin", or "-" when its pickup is not active.
				spawns.Add(newest.pickup.isActive ? ((SurfingPickupInfo)newest.pickup.info).type.ToString() : "-");
			}
			// inIsDone sees the whole list after each frame. The wait is limited to 20 seconds.
			return inIsDone(spawns);
		}, 20));
		return spawns;
	}
}
