/*
 * Runs the main menu scene. Awake wires up buttons, stats and the two slide menus by scanning the
 * scene for objects with known names or keys. Start settles the state left by a finished game:
 * when ResultsPopup reports results, the menu is hidden and the earned coins are added. Button
 * handlers move between the main buttons, the slide menus and the results popup through
 * HideMainMenu and ShowMainMenu, and LoadGame leaves the scene. Stat changes are mirrored into
 * Config, the coin text and the sound manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainGui : MonoBehaviour
{
	private NoButton mButtonGameCenter = null;
	private NoButton mButtonAchievemnts = null;
	private NoButton mButtonMoreGames = null;
	
	private NoButton mButtonPlay = null;
	private NoButton mButtonBoards = null;
	private NoButton mButtonWaves = null;
	private NoButton mButtonSound = null;
	
	private NoButton mFacebookButton = null;
	private NoButton mTwitterButton = null;

	private NoDynamicTextMesh mCoinTextMesh = null;
	
	private NoStatBool mSoundStat = null;
	private NoStatInt mCoinsStat = null;
	private NoStatInt mUpgradeLevelBarrel = null;
	private NoStatInt mUpgradeLevelFreeSurf = null;
	private NoStatInt mUpgradeLevelPowerTurn = null;
	
	private ResultsPopup mResults = null;
		
	private Renderer mCoinIconRenderer = null;

	private void Awake()
	{
		NoReview review = FindObjectOfType(typeof(NoReview)) as NoReview;
		
		review.HandleShowReview += OnReviewShow;
		review.HandleHideReview += OnReviewHide;
			
		mCoinIconRenderer = GameObject.Find("/TopLeft/Coin").renderer;
			
		mResults = FindObjectOfType(typeof(ResultsPopup)) as ResultsPopup;
	
		// Buttons are matched by GameObject name, and unknown names are ignored. The buttons used
		// by HideMainMenu and ShowMainMenu are kept in fields, so each of those names must exist
		// in the scene.
		NoButton[] buttons = FindObjectsOfType(typeof(NoButton)) as NoButton[];
		for (int i = 0; i < buttons.Length; i++)
		{
			if (buttons[i].gameObject.name == "ButtonPlay")
			{
				buttons[i].HandleButtonTriggered += OnButtonPlay;
				mButtonPlay = buttons[i];
			}
			else if (buttons[i].gameObject.name == "ButtonResultsPlay")
			{
				buttons[i].HandleButtonTriggered += OnButtonPlayResults;
			}
			else if (buttons[i].gameObject.name == "ButtonBoards")
			{
				buttons[i].HandleButtonTriggered += OnButtonBoards;
				mButtonBoards = buttons[i];
			}
			else if (buttons[i].gameObject.name == "ButtonWaves")
			{
				buttons[i].HandleButtonTriggered += OnButtonWaves;
				mButtonWaves = buttons[i];
			}
			else if (buttons[i].gameObject.name == "ButtonUpgrade")
			{
				buttons[i].HandleButtonTriggered += OnButtonUpgrade;
			}
			else if (buttons[i].gameObject.name == "ButtonBack")
			{
				buttons[i].HandleButtonTriggered += OnButtonBack;
			}
			else if (buttons[i].gameObject.name == "ButtonClose")
			{
				buttons[i].HandleButtonTriggered += OnButtonResultsClose;
			}
			else if (buttons[i].gameObject.name == "ButtonSound")
			{
				buttons[i].HandleButtonTriggered += OnButtonSound;
				mButtonSound = buttons[i];
			}
			else if (buttons[i].gameObject.name == "ButtonGameCenter")
			{
				mButtonGameCenter = buttons[i];
				mButtonGameCenter.HandleButtonTriggered += OnButtonGameCenter;
			}
			else if (buttons[i].gameObject.name == "ButtonGameCenterAchievements")
			{
				mButtonAchievemnts = buttons[i];
				mButtonAchievemnts.HandleButtonTriggered += OnButtonAchievements;
			}
			else if (buttons[i].gameObject.name == "ButtonMoreGames")
			{
				mButtonMoreGames = buttons[i];
				mButtonMoreGames.HandleButtonTriggered += OnButtonMoreGames;
			}
			else if (buttons[i].gameObject.name == "Facebook")
			{
				// The Facebook and Twitter buttons get no handler here; they are kept only so the
				// menu can disable and enable them.
				mFacebookButton = buttons[i];
			}				
			else if (buttons[i].gameObject.name == "Twitter")
			{
				mTwitterButton = buttons[i];
			}
		}
		
		mCoinTextMesh = GameObject.Find("TextCoin").GetComponent<NoDynamicTextMesh>();
		
		// Stats are found by their mKey. The upgrade-level stats are not stored; they are only
		// subscribed so that Config tracks their values.
		NoStatInt[] ints = FindObjectsOfType(typeof(NoStatInt)) as NoStatInt[];
		for (int i = 0; i < ints.Length; i++)
		{
			if (ints[i].mKey == "Coins")
			{
				mCoinsStat = ints[i];
				mCoinsStat.HandleStatChanged += OnStatChangedCoins;
			}
			else if (ints[i].mKey == "LevelBarrel")
			{
				ints[i].HandleStatChanged += OnUpgradeLevelBarrelChanged;
			}
			else if (ints[i].mKey == "LevelPowerTurn")
			{
				ints[i].HandleStatChanged += OnUpgradeLevelPowerTurnChanged;
			}
			else if (ints[i].mKey == "LevelFreeSurf")
			{
				ints[i].HandleStatChanged += OnUpgradeLevelFreeSurfChanged;
			}
		}
		
		NoStatBool[] bools = FindObjectsOfType(typeof(NoStatBool)) as NoStatBool[];
		for (int i = 0; i < bools.Length; i++)
		{
			if (bools[i].mKey == "Sound")
			{
				mSoundStat = bools[i];
				mSoundStat.HandleStatChanged += OnSoundStatChanged;
			}
		}
		
		// Both slide menus play the swipe sound on either slide direction.
		NoSlideMenu slideMenu = GameObject.Find("/ButtonBoards").GetComponent<NoSlideMenu>();
		slideMenu.HandleSlideLeft += OnSlide;
		slideMenu.HandleSlideRight += OnSlide;
		
		slideMenu = GameObject.Find("/ButtonWaves").GetComponent<NoSlideMenu>();
		slideMenu.HandleSlideLeft += OnSlide;
		slideMenu.HandleSlideRight += OnSlide;
	}
	
	private void Start()
	{
		// When returning from a game with results pending, the menu stays hidden behind the popup
		// and the game's coins are added to the stored total: 120 stored plus 30 earned becomes
		// 150.
		if (ResultsPopup.sIsResultsShow)
		{
			HideMainMenu();
			mCoinsStat.SetStat(mCoinsStat.value + ResultsPopup.sCoins, true);
		}
		
		// The toggle and Config are set from the stored sound stat so that the button matches the
		// saved setting.
		mButtonSound.SetToggle(mSoundStat.value);
		Config.sIsSoundOn = mSoundStat.value;
	}
	
	/// <summary>
	/// Clears the results state and marks the next Loader run as coming from the menu so that
	/// Loader plays its text sequence. It then passes Config.sWave and "Loader" to NoLoader.Load.
	/// </summary>
	private void LoadGame()
	{
		ResultsPopup.Reset();
		Loader.sIsFromMainMenu = true;
		NoLoader.Load(Config.sWave, "Loader");
	}
	
	/// <summary>
	/// Waits one frame before switching the three main buttons on; ShowMainMenu enables the other
	/// buttons at once and leaves these three to this coroutine.
	/// </summary>
	private IEnumerator DelayMainButtonsShown()
	{
		yield return null;
		
		mButtonPlay.SetMode(NoButton.DisplayMode.kOn);
		mButtonBoards.SetMode(NoButton.DisplayMode.kOn);
		mButtonWaves.SetMode(NoButton.DisplayMode.kOn);
	}
	
	private void OnButtonMoreGames()
	{
		NoSoundManager.sInstance.Play("Button");
		NoMetrics.LogEvent("MoreGamesButton", false);
	}
	
	private void OnButtonGameCenter()
	{
		NoSoundManager.sInstance.Play("Button");
		NoMetrics.LogEvent("GameCenterButton", false);
	}
	
	private void OnButtonAchievements()
	{
		NoSoundManager.sInstance.Play("Button");
		NoMetrics.LogEvent("AchievementsButton", false);
	}
		
	private void OnButtonBack()
	{
		mButtonBoards.GetComponent<NoSlideMenu>().SetMenuOff();
		mButtonWaves.GetComponent<NoSlideMenu>().SetMenuOff();
		ShowMainMenu();
		NoSoundManager.sInstance.Play("Button");
	}
	
	private void OnButtonBoards()
	{
		mButtonBoards.GetComponent<NoSlideMenu>().SetMenuOn();
		HideMainMenu();
		NoSoundManager.sInstance.Play("Button");
		NoMetrics.LogEvent("BoardsButton", false);
	}
	
	private void OnButtonPlay()
	{
		// With results pending, Play opens the popup instead of loading; the popup's own play
		// button, ButtonResultsPlay, then calls LoadGame.
		if (ResultsPopup.sIsResultsShow)
		{
			HideMainMenu();
			mResults.Show();
			
		}
		else
		{
			LoadGame();
		}
		
		NoSoundManager.sInstance.Play("Button");
	}
	
	private void OnButtonPlayResults()
	{
		LoadGame();
		NoSoundManager.sInstance.Play("Button");
	}
	
	private void OnButtonSound()
	{
		// The stat and Config take the toggle's state after the press, and the metric records that
		// state as On or Off.
		mSoundStat.SetStat(mButtonSound.isToggleOn);
		Config.sIsSoundOn = mButtonSound.isToggleOn;
		NoSoundManager.sInstance.Play("Button");	
		
		Dictionary<string, string> eventInfo = new Dictionary<string, string>();
		if (Config.sIsSoundOn)
			eventInfo.Add("Position", "On");
		else 
			eventInfo.Add("Position", "Off");
		NoMetrics.LogEventWithParameters("SoundToggle", eventInfo, false);
	}
	
	private void OnButtonUpgrade()
	{
		NoSoundManager.sInstance.Play("Button");
	}
	
	private void OnButtonWaves()
	{	
		StartCoroutine(OnButtonWavesDelay());
	}
	
	/// <summary>
	/// Opening the waves menu is deferred by one frame, while the boards menu opens in the same
	/// frame as the press.
	/// </summary>
	private IEnumerator OnButtonWavesDelay()
	{
		yield return null;
		
		mButtonWaves.GetComponent<NoSlideMenu>().SetMenuOn();
		HideMainMenu();
		NoSoundManager.sInstance.Play("Button");
		NoMetrics.LogEvent("WavesButton", false);
	}
	
	private void OnButtonResultsClose()
	{
		ShowMainMenu();
		NoSoundManager.sInstance.Play("Button");
	}
	
	private void OnStatChangedCoins(int inCoins)
	{
		mCoinTextMesh.SetText(inCoins.ToString());
	}
		
	private void OnUpgradeLevelBarrelChanged(int inLevel)
	{
		Config.sBarrelLevel = inLevel;
	}
	
	private void OnUpgradeLevelPowerTurnChanged(int inLevel)
	{
		Config.sPowerTurnLevel = inLevel;
	}
	
	private void OnUpgradeLevelFreeSurfChanged(int inLevel)
	{
		Config.sFreeSurfLevel = inLevel;
	}
	
	/// <summary>
	/// Reads the stat itself rather than the argument. Turning sound on also starts the ocean sound
	/// again.
	/// </summary>
	private void OnSoundStatChanged(bool inBool)
	{
		if (mSoundStat.value)
		{
			NoSoundManager.sInstance.UnMute();
			NoSoundManager.sInstance.Play("Ocean");
		}
		else
			NoSoundManager.sInstance.Mute();
	}
	
	/// <summary>
	/// While the review prompt is shown, the coin display and every menu button are hidden; hiding
	/// the prompt restores them through ShowMainMenu.
	/// </summary>
	private void OnReviewShow()
	{
		mCoinTextMesh.renderer.enabled = false;
		mCoinIconRenderer.enabled = false;
		
		HideMainMenu();
		NoSoundManager.sInstance.Play("Swipe");
	}
	
	private void OnReviewHide()
	{
		mCoinTextMesh.renderer.enabled = true;
		mCoinIconRenderer.enabled = true;
		
		ShowMainMenu();
		NoSoundManager.sInstance.Play("Button");
	}
	
	private void OnSlide()
	{
		NoSoundManager.sInstance.Play("Swipe");
	}
		
	/// <summary>
	/// Disables all nine kept buttons. ShowMainMenu reverses this, with the three main buttons
	/// coming back a frame later.
	/// </summary>
	private void HideMainMenu()
	{
		mButtonSound.SetMode(NoButton.DisplayMode.kDisabled);
		mButtonMoreGames.SetMode(NoButton.DisplayMode.kDisabled);
		mButtonGameCenter.SetMode(NoButton.DisplayMode.kDisabled);
		mButtonAchievemnts.SetMode(NoButton.DisplayMode.kDisabled);
		mTwitterButton.SetMode(NoButton.DisplayMode.kDisabled);
		mFacebookButton.SetMode(NoButton.DisplayMode.kDisabled);
		
		mButtonPlay.SetMode(NoButton.DisplayMode.kDisabled);
		mButtonBoards.SetMode(NoButton.DisplayMode.kDisabled);
		mButtonWaves.SetMode(NoButton.DisplayMode.kDisabled);	
	}
	
	/// <summary>
	/// Calls Reset on every bool, float, int and string stat object found in the scene.
	/// </summary>
	private void ResetAllStats()
	{
		NoStatBool[] bools = FindObjectsOfType(typeof(NoStatBool)) as NoStatBool[];
		for (int i = 0; i < bools.Length; i++)
		{
			bools[i].Reset();
		}
		
		NoStatFloat[] floats = FindObjectsOfType(typeof(NoStatFloat)) as NoStatFloat[];
		for (int i = 0; i < floats.Length; i++)
		{
			floats[i].Reset();
		}
		
		NoStatInt[] ints = FindObjectsOfType(typeof(NoStatInt)) as NoStatInt[];
		for (int i = 0; i < ints.Length; i++)
		{
			ints[i].Reset();
		}
		
		NoStatString[] strings = FindObjectsOfType(typeof(NoStatString)) as NoStatString[];
		for (int i = 0; i < strings.Length; i++)
		{
			strings[i].Reset();
		}
	}
	
	private void ShowMainMenu()
	{
		mButtonSound.SetMode(NoButton.DisplayMode.kOn);
		mButtonMoreGames.SetMode(NoButton.DisplayMode.kOn);
		mTwitterButton.SetMode(NoButton.DisplayMode.kOn);
		mFacebookButton.SetMode(NoButton.DisplayMode.kOn);
		mButtonAchievemnts.SetMode(NoButton.DisplayMode.kOn);
		mButtonGameCenter.SetMode(NoButton.DisplayMode.kOn);
		
		StartCoroutine(DelayMainButtonsShown());
	}
}
