/*
 * Drives the menu scenes through the shared base: each fact loads a scene, plays fixed 1/30 s
 * frames with Wait or WaitFor, taps objects by name, then checks shown renderers, the loaded
 * level, log lines and PlayerPrefs. A fact that needs a second starting state calls Restart
 * partway through, which resets the engine and the scripts' statics, so any static flag must be
 * set again after that call.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The splash screen, the menu, its sound toggle, coin count and side buttons, the review prompt,
/// the loader and the new-item marker.
/// </summary>
public class MenuTests : GameTest
{
	[Fact]
	public void SplashShowsWetSandAfterThreeSecondsAndTheMenuAfterFourOrOnSkip()
	{
		Load("Splash");
		// Wait rounds to whole frames, so 2.9 s is 87 frames and the title still shows just before
		// three seconds; the next 0.2 s (6 frames) brings the total to 3.1 s, past the switch.
		Wait(2.9f);
		Assert.True(Shown("/Title"));
		Assert.False(Shown("/Splash/WetSand"));
		Wait(0.2f);
		Assert.False(Shown("/Title"));
		Assert.True(Shown("/Splash/WetSand"));
		Assert.Equal("Splash", EngineHost.loadedLevel);
		// One more second takes the total to about 4.1 s, past the four-second move to the menu.
		Wait(1);
		Assert.Equal("Main", EngineHost.loadedLevel);

		// Second case: skip at 0.5 s, well before the timer; the 0.2 s that Tap waits is enough
		// for Main to load.
		Load("Splash");
		Wait(0.5f);
		Tap("SkipButton");
		Assert.Equal("Main", EngineHost.loadedLevel);
	}

	[Fact]
	public void MenuPlayGoesThroughTheLoaderIntoTheWaveOrShowsPendingResults()
	{
		Menu();
		Tap("ButtonPlay");
		Assert.Equal("Loader", EngineHost.loadedLevel);
		// The 6 s limit bounds the whole loader run into the scene that Config.sWave names.
		Assert.True(WaitFor(() => EngineHost.loadedLevel == Config.sWave, 6));
		Wait(0.1f);
		// loadedLevels keeps every scene in load order, which pins the path through Loader and
		// Backdoor.
		Assert.Equal(new string[] { "Main", "Loader", "Backdoor", "InGame" }, EngineHost.loadedLevels);

		Restart();
		// Restart cleared the statics, so the pending-results flag is set again here, before the
		// menu loads.
		ResultsPopup.sIsResultsShow = true;
		Menu();
		Assert.True(OnScreen("/ResultsPopup"));
		Tap("ResultsPopup/ButtonClose");
		Assert.False(OnScreen("/ResultsPopup"));
		Tap("ButtonGameCenter");
		Assert.Equal(1, Count("Metrics: Event GameCenterButton"));
		// With results still pending, Play brings the popup back and Main stays loaded, so closing
		// the popup does not open the way to a round.
		Tap("ButtonPlay");
		Assert.True(OnScreen("/ResultsPopup"));
		Assert.Equal("Main", EngineHost.loadedLevel);
	}

	[Fact]
	public void BoardsSlideInASwipeShowsTheNextBoardWithASoundAndBackClosesThem()
	{
		Menu();
		Transform panel = GameObject.Find("/Boards").transform;
		// The panel waits hidden at (0, 12, 0) and the boards button brings it to the origin.
		Assert.Equal(new Vector3(0, 12, 0), panel.localPosition);
		Tap("ButtonBoards");
		Assert.Equal(Vector3.zero, panel.localPosition);
		Assert.False(Sound("Swipe").isPlaying);
		// Swipe(true) drags from 80% to 20% of the screen width at mid height, moving the panel
		// one board, 15 units, to the left.
		Swipe(true);
		Assert.Equal(new Vector3(-15, 0, 0), panel.localPosition);
		Assert.True(Sound("Swipe").isPlaying);
		Tap("ButtonBack");
		Assert.Equal(new Vector3(0, 12, 0), panel.localPosition);
	}

	[Fact]
	public void SoundTapMutesEverySoundSavesItOffAndASecondTapRestores()
	{
		Menu();
		Tap("ButtonSound");
		Transform sounds = NoSoundManager.sInstance.transform;
		// Takes one AudioSource per child of the sound manager, so every sound is checked, not
		// just one.
		AudioSource[] sources = new AudioSource[sounds.childCount];
		for (int i = 0; i < sources.Length; ++i)
		{
			sources[i] = sounds.GetChild(i).GetComponent<AudioSource>();
		}
		Assert.All(sources, s => Assert.True(s.mute));
		Assert.Equal("False", PlayerPrefs.GetString("Sound"));
		Tap("ButtonSound");
		Assert.All(sources, s => Assert.False(s.mute));
		Assert.Equal("True", PlayerPrefs.GetString("Sound"));
	}

	[Fact]
	public void CoinCountShowsTheSavedCoinsAndTheSideButtonsLogTheirMetrics()
	{
		// Coins are saved as a string and shown with a thousands separator: 12345 becomes 12,345.
		PlayerPrefs.SetString("Coins", "12345");
		Menu();
		Assert.Equal("12,345", Text("/TopLeft/TextCoin"));
		Tap("ButtonGameCenter");
		Assert.True(Sound("Button").isPlaying);
		Tap("ButtonGameCenterAchievements");
		Tap("ButtonMoreGames");
		// Each side button logs exactly one metrics event per tap.
		Assert.Equal(1, Count("Metrics: Event GameCenterButton"));
		Assert.Equal(1, Count("Metrics: Event AchievementsButton"));
		Assert.Equal(1, Count("Metrics: Event MoreGamesButton"));
	}

	[Fact]
	public void ReviewPromptOnTheThirdLaunchHidesTheMenuAndLaterRestoresIt()
	{
		// Two earlier launches make this the third, when the prompt appears and covers the coin
		// count.
		PlayerPrefs.SetInt("NoReviewLaunches", 2);
		Menu();
		Assert.True(Shown("/Review/TextReview"));
		Assert.False(Shown("/TopLeft/TextCoin"));
		Assert.False(Shown("/TopLeft/Coin"));
		// While the prompt is up, Play does nothing and the menu stays loaded.
		Tap("ButtonPlay");
		Assert.Equal("Main", EngineHost.loadedLevel);
		Tap("ButtonReviewLater");
		Assert.False(Shown("/Review/TextReview"));
		Assert.True(Shown("/TopLeft/TextCoin"));
		Assert.True(Shown("/TopLeft/Coin"));
		Tap("ButtonPlay");
		Assert.Equal("Loader", EngineHost.loadedLevel);
	}

	[Fact]
	public void LoaderShowsTheVersesInTurnFromTheMenuAndOnlyAShortDelayAfterARound()
	{
		Menu();
		Tap("ButtonPlay");
		string[] verses = new string[] { "/Loader/TextMesh0", "/Loader/TextMesh1", "/Loader/TextMesh2" };
		for (int i = 0; i < verses.Length; ++i)
		{
			// Each verse must be the only one shown when it appears; half a second later its alpha
			// is mid-fade, between 0.1 and 0.9.
			Assert.True(WaitFor(() => Shown(verses[i]), 2));
			Assert.Single(Array.FindAll(verses, v => Shown(v)));
			Wait(0.5f);
			Assert.InRange(GameObject.Find(verses[i]).GetComponent<tk2dTextMesh>().shownColor.a, 0.1f, 0.9f);
		}
		Assert.True(WaitFor(() => EngineHost.loadedLevel == "Backdoor", 2));

		Restart();
		// Cleared after Restart, the from-menu flag makes the loader show no verse and hand over
		// to Main within half a second.
		Loader.sIsFromMainMenu = false;
		NoLoader.Load("Main", "Loader");
		Wait(0.1f);
		Assert.Equal(new string[] { "Loader" }, EngineHost.loadedLevels);
		Assert.Empty(Array.FindAll(verses, v => Shown(v)));
		Wait(0.4f);
		Assert.Equal("Main", EngineHost.loadedLevel);
	}

	[Fact]
	public void NewItemMarkerShowsUntilTheWavesButtonIsPressedThenNeverAgain()
	{
		Menu();
		Assert.True(Shown("/ButtonWaves/New"));
		Tap("ButtonWaves");
		Assert.False(Shown("/ButtonWaves/New"));
		Tap("ButtonBack");
		Assert.False(Shown("/ButtonWaves/New"));
		// Reloading the menu without Restart keeps the marker off, so the pressed state outlives
		// the scene.
		Menu();
		Assert.False(Shown("/ButtonWaves/New"));
	}
}
