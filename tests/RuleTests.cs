/*
 * Checks helper types on their own and inside a running round: ranges and weighted decks by
 * repeated draws, line points by fixed moves along a three-point line, stats by raised values and
 * saved strings. Pickup slots go through Slots, which turns the manager's successive infos into
 * one letter each so the sequence can be matched with regular expressions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: random ranges and decks, points on lines, saved stats, metric
/// buckets, the pickup slots, the level bounds and button taps.
/// </summary>
public class RuleTests : GameTest
{
	[Fact]
	public void NoRangeIntsIncludeBothEnds()
	{
		// 200 draws from 2 to 4 show every value, so the upper end is included; a range of 6 to 6
		// gives 6.
		NoRange range = new NoRange(2, 4);
		SortedSet<int> seen = new SortedSet<int>();
		for (int i = 0; i < 200; ++i)
		{
			seen.Add(range.GetRandomInt());
		}
		Assert.Equal(new int[] { 2, 3, 4 }, seen);
		Assert.Equal(6, new NoRange(6, 6).GetRandomInt());
	}

	[Fact]
	public void NoProbabilityDeckDrawsByWeightRemovesDrawnCardsAndRefillsWhenEmpty()
	{
		NoProbabilityDeck deck = new NoProbabilityDeck(3, 1);
		// With card 0 at weight 3 and card 2 at 0, and draws that don't remove cards, card 0 takes
		// about three quarters of 4,000 draws, near 3,000.
		deck.SetProbability(0, 3);
		deck.SetProbability(2, 0);
		int[] counts = new int[3];
		for (int i = 0; i < 4000; ++i)
		{
			counts[deck.GetCard(false)]++;
		}
		Assert.InRange(counts[0], 2800, 3200);
		Assert.Equal(0, counts[2]);

		deck = new NoProbabilityDeck(3, 1);
		// Removing draws empties the three-card deck in three draws, each card once, and it
		// refills for the next round.
		for (int round = 0; round < 3; ++round)
		{
			SortedSet<int> drawn = new SortedSet<int>();
			for (int i = 0; i < 3; ++i)
			{
				drawn.Add(deck.GetCard(true));
			}
			Assert.Equal(new int[] { 0, 1, 2 }, drawn);
		}
	}

	[Fact]
	public void NoLinePointIsHeldWithinTheLineAndTranslatePercentOfLineDoesNotAddUp()
	{
		// The line runs 6 units along z, then 8 along x, 14 in all, and its transform shifts it 1
		// along x.
		NoLine line = NoLine.Create("Line", new Vector3[] { Vector3.zero, new Vector3(0, 0, 6), new Vector3(8, 0, 6) });
		line.transform.position = new Vector3(1, 0, 0);
		NoLinePoint point = NoLinePoint.Create("Point", line);
		// Moving back from the start clamps the distance at 0.
		point.TranslateAlongLine(-3);
		Assert.Equal(0, point.distance);
		point.TranslateAlongLine(10);
		// Distance 10 is 6 along z and then 4 along x, plus the x offset of 1: (5, 0, 6).
		Assert.Equal(new Vector3(5, 0, 6), point.pos);
		Assert.Equal(point.pos, point.transform.position);
		Assert.False(point.isAtEnd);
		point.TranslateAlongLine(10);
		// A further 10 clamps at the end, 14.
		Assert.Equal(14, point.distance);
		Assert.True(point.isAtEnd);
		point.TranslatePercentOfLine(0.25f);
		point.TranslatePercentOfLine(0.25f);
		// Two quarter-moves from 14 end at 3.5, a quarter of 14, not at 7: each move sets the
		// point to that percent of the line and does not add.
		Assert.Equal(3.5f, point.distance);
		Assert.Equal(new Vector3(1, 0, 3.5f), point.pos);
	}

	[Fact]
	public void NoStatValuesAreSavedAsStringsAndRaisedOnceInStart()
	{
		PlayerPrefs.SetString("Speed", "1.5");
		GameObject go = new GameObject("Stats");
		// The object starts inactive so handlers can be attached first; values are raised on the
		// first frame, not on activation.
		go.SetActive(false);
		NoStatInt coins = go.AddComponent<NoStatInt>();
		coins.mKey = "Coins";
		coins.mDefault = 5;
		NoStatBool sound = go.AddComponent<NoStatBool>();
		sound.mKey = "Sound";
		sound.mDefault = true;
		NoStatFloat speed = go.AddComponent<NoStatFloat>();
		speed.mKey = "Speed";
		List<object> raised = new List<object>();
		coins.HandleStatChanged += v => raised.Add(v);
		sound.HandleStatChanged += v => raised.Add(v);
		speed.HandleStatChanged += v => raised.Add(v);
		go.SetActive(true);
		Assert.Empty(raised);
		Wait(0.1f);
		// Speed is read from its saved string 1.5; the other two fall back to their defaults.
		Assert.Equal(new object[] { 5, true, 1.5f }, raised);
		coins.SetStat(12);
		sound.value = false;
		speed.SetStat(0.25f);
		Assert.Equal(new object[] { 5, true, 1.5f, 12, false, 0.25f }, raised);
		Assert.Equal(new string[] { "12", "False", "0.25" }, new string[] { PlayerPrefs.GetString("Coins"), PlayerPrefs.GetString("Sound"), PlayerPrefs.GetString("Speed") });
	}

	[Fact]
	public void NoMetricsBucketsValuesByStep()
	{
		// A value falls in the step-wide bucket holding it: 49 is still 0-49 and 50 starts 50-99.
		Assert.Equal("0-49", NoMetrics.GetStringValueRange(0, 50));
		Assert.Equal("0-49", NoMetrics.GetStringValueRange(49, 50));
		Assert.Equal("50-99", NoMetrics.GetStringValueRange(50, 50));
		Assert.Equal("50000-99999", NoMetrics.GetStringValueRange(60000, 50000));
	}

	[Fact]
	public void PickupSlotsKeepTheGapRunCoinsReplaceARunWithARequestedBonusAndFillTheBarrelWithCoins()
	{
		PickupManager manager = Round().wave.pickupManager;
		manager.OnBonusFinished();
		string slots = Slots(manager, 60);
		// 60 slots open with two empties, then coin runs of one to four C with two empty slots
		// between runs; the last run may be cut off, so it is dropped.
		Assert.StartsWith("--", slots);
		string[] runs = slots.Substring(2).Split(new string[] { "--" }, StringSplitOptions.None);
		Array.Resize(ref runs, runs.Length - 1);
		Assert.True(runs.Length >= 9);
		Assert.All(runs, r => Assert.Matches("^C(CC?C?)?$", r));
		Assert.Contains(runs, r => r.Length > 1);
		Assert.Contains(runs, r => r.Length == 1);

		SortedSet<string> bonuses = new SortedSet<string>();
		for (int i = 0; i < 4; ++i)
		{
			manager.OnBonusFinished();
			manager.RequestBonus();
			// Each requested bonus follows two empty slots as one letter, with L after it only for
			// B, then empties up to slot 14; four requests give four different bonuses.
			Match bonus = Regex.Match(Slots(manager, 14), "^--([^C-])(.)-+$");
			Assert.True(bonus.Success);
			Assert.Equal(bonus.Groups[1].Value == "B" ? "L" : "-", bonus.Groups[2].Value);
			bonuses.Add(bonus.Groups[1].Value);
		}
		Assert.Equal(new string[] { "B", "F", "P", "R" }, bonuses);

		Pickup(SurfingPickupInfo.Type.kBarrel);
		// Once a barrel is taken, the next four slots are all barrel coins.
		Assert.Equal("bbbb", Slots(manager, 4));
	}

	[Fact]
	public void SurfingLevelsAreKeptWithinZeroToSeven()
	{
		Surfing surfing = Round();
		// SetLevel is private, so it is called by reflection; -1 is raised to 0.
		typeof(Surfing).GetMethod("SetLevel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(surfing, new object[] { -1 });
		Assert.Equal(0, surfing.level);
		for (int i = 0; i < 9; ++i)
		{
			Pickup(SurfingPickupInfo.Type.kBoost);
		}
		// Nine boosts would pass the top, but the level stops at 7 and the multiplier at 8, shown
		// as x8.
		Assert.Equal(7, surfing.level);
		Assert.Equal(8, surfing.multiplier);
		Assert.Equal("x8", Text("MultiplierText"));
	}

	[Fact]
	public void NoButtonTapsAreIgnoredUnlessOn()
	{
		GameObject go = new GameObject("Button");
		NoButton button = go.AddComponent<NoButton>();
		button.mIsToggle = true;
		int triggered = 0;
		button.HandleButtonTriggered += () => triggered++;
		// Taps in off, then disabled, then on mode; only the tap in on mode triggers and turns the
		// toggle on, and each 0.2 s wait lets the button's delay pass.
		foreach (NoButton.DisplayMode mode in new NoButton.DisplayMode[] { NoButton.DisplayMode.kOff, NoButton.DisplayMode.kDisabled, NoButton.DisplayMode.kOn })
		{
			button.SetMode(mode);
			go.SendMessage("OnMouseUpAsButton");
			Wait(0.2f);
		}
		Assert.Equal(1, triggered);
		Assert.True(button.isToggleOn);
	}

	/// <summary>
	/// The next inCount pickup slots, one letter each: C coin, L large coin, B boost, P power turn,
	/// R barrel, F free surf, b barrel coin, - empty.
	/// </summary>
	private static string Slots(PickupManager inManager, int inCount)
	{
		string slots = string.Empty;
		for (int i = 0; i < inCount; ++i)
		{
			SurfingPickupInfo info = inManager.GetPickupInfo();
			// A null info counts as an empty slot; every other info gives the letter at its type's
			// index.
			slots += info == null ? "-" : "CLBP?R???bF?"[(int)info.type].ToString();
		}
		return slots;
	}
}
