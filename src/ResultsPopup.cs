/*
 * Runs the end-of-run results popup and the board upgrade shop on the same object. Other code
 * fills the static run values before this component starts. Start compares them with the stored
 * best stats and updates those. It then reports achievements and metrics, and either slides the
 * popup on screen or switches it off at the end of the frame. Awake finds the child widgets and
 * listens to four board-selection stats. When one turns true, that board's four star levels are
 * loaded, and SetStars and SetPrices redraw the display. The upgrade buttons spend the Coins stat,
 * raise one level up to 3 and save it to the board's stat.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(NoScreenSpace))]
public class ResultsPopup : MonoBehaviour
{
	/// <summary>
	/// Start reads this flag. When it is false, the popup is switched off one frame later instead
	/// of being shown, and no metrics or ads are sent.
	/// </summary>
	public static bool sIsResultsShow = false;
	public static int sPoints;
	public static int sDistance;
	public static int sCoins;
	/// <summary>
	/// Start only writes this to the metrics parameters. Reset leaves it unchanged.
	/// </summary>
	public static int sMultiplier;
	
	/// <summary>
	/// Show sets this and OnCloseButton clears it. Hide uses it so the close path runs only while
	/// the popup is on screen.
	/// </summary>
	private bool mIsResultsOn;
	/// <summary>
	/// The board-selection handlers set this, and it is put into the full-star achievement name.
	/// For example, "Fish" gives "EndlessFishStars". It stays empty until a handler receives true.
	/// </summary>
	private string mBoardKey = string.Empty;
	
	/// <summary>
	/// These hold the selected board's star levels, from 0 to 3. They are copied from the board's
	/// stats on selection and raised by the upgrade buttons. Level 3 means maxed: the price is
	/// blanked and no more purchases happen.
	/// </summary>
	private int mStability;
	private int mPowerTurn;
	private int mFreeSurf;
	private int mBarrel;
	
	private NoButton mButtonClose;
	private NoButton mButtonStability;
	private NoButton mButtonPowerTurn;
	private NoButton mButtonFreeSurf;
	private NoButton mButtonBarrel;
	
	private NoDynamicTextMesh mPointsText;
	private NoDynamicTextMesh mDistanceText;
	private NoDynamicTextMesh mCoinsText;
	
	private NoDynamicTextMesh mHighScoreText;
	private NoDynamicTextMesh mHighDistanceText;
	private NoDynamicTextMesh mHighCoinsText;
	
	private NoDynamicTextMesh mStabilityPrice;
	private NoDynamicTextMesh mPowerTurnPrice;
	private NoDynamicTextMesh mFreeSurfPrice;
	private NoDynamicTextMesh mBarrelPrice;
	
	private NoScreenSpace mScreenSpace;
	
	//Stats
	private NoStatInt mHighScoreStat;
	private NoStatInt mHighCoinsStat;
	private NoStatInt mHighDistanceStat;
	private NoStatInt mCoinsStat;
	
	/// <summary>
	/// These point at the stats of whichever board was selected last, such as "FishStability", so
	/// purchases save into that board's levels. They stay null until a selection handler runs with
	/// true.
	/// </summary>
	private NoStatInt mStabilityStarStat;
	private NoStatInt mPowerTurnStarStat;
	private NoStatInt mFreeStarStat;
	private NoStatInt mBarrelStarStat;
	
	/// <summary>
	/// These are upgrade prices by level, and all boards share them. Stat N is the cost to go from
	/// level N to N+1. Any change to any of them redraws every price through OnUpgradePriceChanged.
	/// </summary>
	private NoStatInt mUpgradeBarrel0Stat;
	private NoStatInt mUpgradeBarrel1Stat;
	private NoStatInt mUpgradeBarrel2Stat;
	
	private NoStatInt mUpgradePowerTurn0Stat;
	private NoStatInt mUpgradePowerTurn1Stat;
	private NoStatInt mUpgradePowerTurn2Stat;
	
	private NoStatInt mUpgradeStability0Stat;
	private NoStatInt mUpgradeStability1Stat;
	private NoStatInt mUpgradeStability2Stat;
	
	private NoStatInt mUpgradeFree0Stat;
	private NoStatInt mUpgradeFree1Stat;
	private NoStatInt mUpgradeFree2Stat;
	
	//Level Renderers
	private Renderer mStabilityStar0On;
	private Renderer mStabilityStar0Off;
	private Renderer mStabilityStar1On;
	private Renderer mStabilityStar1Off;
	private Renderer mStabilityStar2On;
	private Renderer mStabilityStar2Off;
	
	private Renderer mPowerTurnStar0On;
	private Renderer mPowerTurnStar0Off;
	private Renderer mPowerTurnStar1On;
	private Renderer mPowerTurnStar1Off;
	private Renderer mPowerTurnStar2On;
	private Renderer mPowerTurnStar2Off;
	
	private Renderer mFreeStar0On;
	private Renderer mFreeStar0Off;
	private Renderer mFreeStar1On;
	private Renderer mFreeStar1Off;
	private Renderer mFreeStar2On;
	private Renderer mFreeStar2Off;
	
	private Renderer mBarrelStar0On;
	private Renderer mBarrelStar0Off;
	private Renderer mBarrelStar1On;
	private Renderer mBarrelStar1Off;
	private Renderer mBarrelStar2On;
	private Renderer mBarrelStar2Off;
	
	/// <summary>
	/// Clears the flag and the three displayed run totals so a later popup starts from zero.
	/// </summary>
	public static void Reset()
	{
		sIsResultsShow = false;
		sPoints = 0;
		sDistance = 0;
		sCoins = 0;
	}

	/// <summary>
	/// Every FindChild path below must exist under this object. A missing child gives null, and the
	/// chained GetComponent or renderer access then throws.
	/// </summary>
	private void Awake()
	{
		mCoinsStat = NoStatInt.Find("Coins");
		
		// The four selection stats only trigger a handler when they change. The level fields stay
		// at 0 until one of them changes to true.
		NoStatBool fishStatBool = NoStatBool.Find("FishIsSelected");
		fishStatBool.HandleStatChanged += OnFishSelected;
		
		NoStatBool funStatBool = NoStatBool.Find("FunIsSelected");
		funStatBool.HandleStatChanged += OnFunSelected;
		
		NoStatBool roundPinStatBool = NoStatBool.Find("RoundPinIsSelected");
		roundPinStatBool.HandleStatChanged += OnRoundPinSelected;
		
		NoStatBool thrusterStatBool = NoStatBool.Find("ThrusterIsSelected");
		thrusterStatBool.HandleStatChanged += OnThrusterSelected;
		
		mStabilityPrice = transform.FindChild("Upgrades/Stability/Price").GetComponent<NoDynamicTextMesh>();
		mButtonStability = transform.FindChild("Upgrades/Stability/Upgrade").GetComponent<NoButton>();
		mButtonStability.HandleButtonTriggered += OnStabilityButton;
		
		mStabilityStar0Off = transform.FindChild("Upgrades/Stability/Star0Off").renderer;
		mStabilityStar0On = transform.FindChild("Upgrades/Stability/Star0On").renderer;
		mStabilityStar1Off = transform.FindChild("Upgrades/Stability/Star1Off").renderer;
		mStabilityStar1On = transform.FindChild("Upgrades/Stability/Star1On").renderer;
		mStabilityStar2Off = transform.FindChild("Upgrades/Stability/Star2Off").renderer;
		mStabilityStar2On = transform.FindChild("Upgrades/Stability/Star2On").renderer;
		
		mPowerTurnPrice = transform.FindChild("Upgrades/PowerTurn/Price").GetComponent<NoDynamicTextMesh>();
		mButtonPowerTurn = transform.FindChild("Upgrades/PowerTurn/Upgrade").GetComponent<NoButton>();
		mButtonPowerTurn.HandleButtonTriggered += OnPowerTurnButton;
		
		mPowerTurnStar0Off = transform.FindChild("Upgrades/PowerTurn/Star0Off").renderer;
		mPowerTurnStar0On = transform.FindChild("Upgrades/PowerTurn/Star0On").renderer;
		mPowerTurnStar1Off = transform.FindChild("Upgrades/PowerTurn/Star1Off").renderer;
		mPowerTurnStar1On = transform.FindChild("Upgrades/PowerTurn/Star1On").renderer;
		mPowerTurnStar2Off = transform.FindChild("Upgrades/PowerTurn/Star2Off").renderer;
		mPowerTurnStar2On = transform.FindChild("Upgrades/PowerTurn/Star2On").renderer;
		
		mFreeSurfPrice = transform.FindChild("Upgrades/FreeSurf/Price").GetComponent<NoDynamicTextMesh>();
		mButtonFreeSurf = transform.FindChild("Upgrades/FreeSurf/Upgrade").GetComponent<NoButton>();
		mButtonFreeSurf.HandleButtonTriggered += OnFreeButton;
		
		mFreeStar0Off = transform.FindChild("Upgrades/FreeSurf/Star0Off").renderer;
		mFreeStar0On = transform.FindChild("Upgrades/FreeSurf/Star0On").renderer;
		mFreeStar1Off = transform.FindChild("Upgrades/FreeSurf/Star1Off").renderer;
		mFreeStar1On = transform.FindChild("Upgrades/FreeSurf/Star1On").renderer;
		mFreeStar2Off = transform.FindChild("Upgrades/FreeSurf/Star2Off").renderer;
		mFreeStar2On = transform.FindChild("Upgrades/FreeSurf/Star2On").renderer;
		
		mBarrelPrice = transform.FindChild("Upgrades/Barrel/Price").GetComponent<NoDynamicTextMesh>();
		mButtonBarrel = transform.FindChild("Upgrades/Barrel/Upgrade").GetComponent<NoButton>();
		mButtonBarrel.HandleButtonTriggered += OnBarrelButton;
		
		mBarrelStar0Off = transform.FindChild("Upgrades/Barrel/Star0Off").renderer;
		mBarrelStar0On = transform.FindChild("Upgrades/Barrel/Star0On").renderer;
		mBarrelStar1Off = transform.FindChild("Upgrades/Barrel/Star1Off").renderer;
		mBarrelStar1On = transform.FindChild("Upgrades/Barrel/Star1On").renderer;
		mBarrelStar2Off = transform.FindChild("Upgrades/Barrel/Star2Off").renderer;
		mBarrelStar2On = transform.FindChild("Upgrades/Barrel/Star2On").renderer;
		
		mPointsText = transform.FindChild("Results/TextPoints").GetComponent<NoDynamicTextMesh>();
		mHighScoreText = transform.FindChild("Results/TextPointsHigh").GetComponent<NoDynamicTextMesh>();
		
		mDistanceText = transform.FindChild("Results/TextDistance").GetComponent<NoDynamicTextMesh>();
		mHighDistanceText = transform.FindChild("Results/TextDistanceHigh").GetComponent<NoDynamicTextMesh>();
		
		mCoinsText = transform.FindChild("Results/TextCoins").GetComponent<NoDynamicTextMesh>();
		mHighCoinsText = transform.FindChild("Results/TextCoinsHigh").GetComponent<NoDynamicTextMesh>();
		
		mUpgradeBarrel0Stat = NoStatInt.Find("UpgradeBarrel0");
		mUpgradeBarrel1Stat = NoStatInt.Find("UpgradeBarrel1");
		mUpgradeBarrel2Stat = NoStatInt.Find("UpgradeBarrel2");
		
		mUpgradeStability0Stat = NoStatInt.Find("UpgradeStability0");
		mUpgradeStability1Stat = NoStatInt.Find("UpgradeStability1");
		mUpgradeStability2Stat = NoStatInt.Find("UpgradeStability2");
		
		mUpgradePowerTurn0Stat = NoStatInt.Find("UpgradePowerTurn0");
		mUpgradePowerTurn1Stat = NoStatInt.Find("UpgradePowerTurn1");
		mUpgradePowerTurn2Stat = NoStatInt.Find("UpgradePowerTurn2");
		
		mUpgradeFree0Stat = NoStatInt.Find("UpgradeFree0");
		mUpgradeFree1Stat = NoStatInt.Find("UpgradeFree1");
		mUpgradeFree2Stat = NoStatInt.Find("UpgradeFree2");
		
		// All twelve price stats share one handler, which redraws all four prices whatever stat
		// changed.
		mUpgradeBarrel0Stat.HandleStatChanged += OnUpgradePriceChanged;
		mUpgradeBarrel1Stat.HandleStatChanged += OnUpgradePriceChanged;
		mUpgradeBarrel2Stat.HandleStatChanged += OnUpgradePriceChanged;
		
		mUpgradeStability0Stat.HandleStatChanged += OnUpgradePriceChanged;
		mUpgradeStability1Stat.HandleStatChanged += OnUpgradePriceChanged;
		mUpgradeStability2Stat.HandleStatChanged += OnUpgradePriceChanged;
		
		mUpgradePowerTurn0Stat.HandleStatChanged += OnUpgradePriceChanged;
		mUpgradePowerTurn1Stat.HandleStatChanged += OnUpgradePriceChanged;
		mUpgradePowerTurn2Stat.HandleStatChanged += OnUpgradePriceChanged;
		
		mUpgradeFree0Stat.HandleStatChanged += OnUpgradePriceChanged;
		mUpgradeFree1Stat.HandleStatChanged += OnUpgradePriceChanged;
		mUpgradeFree2Stat.HandleStatChanged += OnUpgradePriceChanged;
		
		mHighCoinsStat = NoStatInt.Find("HighCoins");
		mHighDistanceStat = NoStatInt.Find("HighDistance");
		mHighScoreStat = NoStatInt.Find("HighScore");
		
		// RequireComponent on the class ensures this component is present.
		mScreenSpace = GetComponent<NoScreenSpace>();
		
		mButtonClose = transform.FindChild("ButtonClose").GetComponent<NoButton>();
		mButtonClose.HandleButtonTriggered += OnCloseButton;
	}
	
	private void Start()
	{
		// This reports the stored best score before this run's points are compared, so the score
		// sent here does not yet include this run.
		NoGameCenter.sInstance.ReportScore(mHighScoreStat.value, "YOUR_LEADERBOARD_ID");
		
		// These show this run's totals. The best values are written further down, after any
		// update.
		mPointsText.SetText(sPoints.ToString());
		mDistanceText.SetText(sDistance.ToString());
		mCoinsText.SetText(sCoins.ToString());
		
		bool isTopScore = false;
		bool isTopDist = false;
		bool isTopCoin = false;
		
		// The thresholds are strict, and each tier also reports every lower tier at 100. For
		// example, 250000 points passes the 200000 test and reports Endless200k, 100k, 50k and
		// 10k. Exactly 10000 points reports nothing.
		if(sPoints > 500000)
		{
			NoAchievement.ReportProgress("Endless500k", 100);
			NoAchievement.ReportProgress("Endless300k", 100);
			NoAchievement.ReportProgress("Endless200k", 100);
			NoAchievement.ReportProgress("Endless100k", 100);
			NoAchievement.ReportProgress("Endless50k", 100);
			NoAchievement.ReportProgress("Endless10k", 100);
		}
		else if(sPoints > 300000)
		{
			NoAchievement.ReportProgress("Endless300k", 100);
			NoAchievement.ReportProgress("Endless200k", 100);
			NoAchievement.ReportProgress("Endless100k", 100);
			NoAchievement.ReportProgress("Endless50k", 100);
			NoAchievement.ReportProgress("Endless10k", 100);
		}
		else if(sPoints > 200000)
		{
			NoAchievement.ReportProgress("Endless200k", 100);
			NoAchievement.ReportProgress("Endless100k", 100);
			NoAchievement.ReportProgress("Endless50k", 100);
			NoAchievement.ReportProgress("Endless10k", 100);
		}
		else if(sPoints > 100000)
		{
			NoAchievement.ReportProgress("Endless100k", 100);
			NoAchievement.ReportProgress("Endless50k", 100);
			NoAchievement.ReportProgress("Endless10k", 100);
		}
		else if(sPoints > 50000)
		{
			NoAchievement.ReportProgress("Endless50k", 100);
			NoAchievement.ReportProgress("Endless10k", 100);
		}
		else if(sPoints > 10000)
		{
			NoAchievement.ReportProgress("Endless10k", 100);
		}
		
		// Only a strictly greater value counts as a new record. The three flags feed the metrics
		// and the second score report below.
		if(sPoints > mHighScoreStat.value)
		{
			mHighScoreStat.SetStat(sPoints);
			isTopScore = true;
		}
		
		if(sDistance > mHighDistanceStat.value)
		{
			mHighDistanceStat.SetStat(sDistance);
			isTopDist = true;
		}
		
		if(sCoins > mHighCoinsStat.value)
		{
			mHighCoinsStat.SetStat(sCoins);
			isTopCoin = true;
		}
		
		// This shows the stored best after any update. On a new record, the best line therefore
		// equals this run's value.
		mHighScoreText.SetText(mHighScoreStat.value.ToString());
		mHighDistanceText.SetText(mHighDistanceStat.value.ToString());
		mHighCoinsText.SetText(mHighCoinsStat.value.ToString());
		
		if(sIsResultsShow)
		{
			Show();
			
			// The "Game" timed event is ended only when the popup is actually shown.
			NoMetrics.EndTimedEvent("Game");
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			// Coins, points and distance go through NoMetrics.GetStringValueRange with a different
			// second argument for each: 50, 50000 and 500. Multiplier is sent as its plain number.
			parameters.Add("CoinsEarned",NoMetrics.GetStringValueRange(sCoins, 50));
			parameters.Add("PointsEarned",NoMetrics.GetStringValueRange(sPoints, 50000));
			parameters.Add("DistanceEarned",NoMetrics.GetStringValueRange(sDistance, 500));
			parameters.Add("Multiplier",sMultiplier.ToString());
			parameters.Add("HighCoins",isTopCoin ? "True" : "False");
			parameters.Add("HighPoints",isTopScore ? "True" : "False");
			parameters.Add("HighDistance",isTopDist ? "True" : "False");
			NoMetrics.LogEventWithParameters("GameResults", parameters, false);
			
			// The interstitial is shown only when the Chartboost instance exists and
			// AdCheck.sCanShowAds allows it.
			if(NoChartboost.sInstance != null && AdCheck.sCanShowAds)
			{
				NoChartboost.sInstance.ShowInterstitial();
			}
		}
		else
		{
			// Deactivation is deferred through LateClose rather than done here.
			StartCoroutine(LateClose());
		}
		
		// A new best score is also sent to the "highscore" board after the popup decides whether
		// to show.
		if(isTopScore)
		{
			NoGameCenter.sInstance.ReportScore(mHighScoreStat.value, "highscore");
		}
	}
	
	/// <summary>
	/// This returns unless all four levels of the current board are at least 3. Each successful
	/// purchase calls it, so the achievement is reported on the purchase that maxes the last
	/// upgrade.
	/// </summary>
	private void FullStarAchievementCheck()
	{
		if(mStability < 3)
		{
			return;
		}
		if(mPowerTurn < 3)
		{
			return;
		}
		if(mBarrel < 3)
		{
			return;
		}
		if(mFreeSurf < 3)
		{
			return;
		}
		NoAchievement.ReportProgress("Endless" + mBoardKey + "Stars", 100);
	}
	
	/// <summary>
	/// This waits for the end of the current frame before switching the object off, so the object
	/// is not deactivated in the middle of Start.
	/// </summary>
	private IEnumerator LateClose()
	{
		yield return new WaitForEndOfFrame();
		gameObject.SetActive(false);
	}
	
	#region Stat Callbacks
	/// <summary>
	/// The four selection handlers differ only in their key. They ignore false. On true they rebind
	/// the four star stats to that board, copy the saved levels, and then redraw the stars, which
	/// also updates Config, and the prices.
	/// </summary>
	private void OnThrusterSelected(bool inBool)
	{
		if(!inBool)
		{
			return;
		}
		
		mBoardKey = "Thruster";
		
		mStabilityStarStat = NoStatInt.Find("ThrusterStability");
		mPowerTurnStarStat = NoStatInt.Find("ThrusterPowerTurn");
		mFreeStarStat = NoStatInt.Find("ThrusterFree");
		mBarrelStarStat = NoStatInt.Find("ThrusterBarrel");
		
		mStability = mStabilityStarStat.value;
		mPowerTurn = mPowerTurnStarStat.value;
		mFreeSurf = mFreeStarStat.value;
		mBarrel = mBarrelStarStat.value;

		SetStars();
		SetPrices();
	}
	
	private void OnRoundPinSelected(bool inBool)
	{
		if(!inBool)
		{
			return;
		}
		
		mBoardKey = "RoundPin";
		
		mStabilityStarStat = NoStatInt.Find("RoundPinStability");
		mPowerTurnStarStat = NoStatInt.Find("RoundPinPowerTurn");
		mFreeStarStat = NoStatInt.Find("RoundPinFree");
		mBarrelStarStat = NoStatInt.Find("RoundPinBarrel");
		
		mStability = mStabilityStarStat.value;
		mPowerTurn = mPowerTurnStarStat.value;
		mFreeSurf = mFreeStarStat.value;
		mBarrel = mBarrelStarStat.value;

		SetStars();
		SetPrices();
	}
	
	private void OnFunSelected(bool inBool)
	{
		if(!inBool)
		{
			return;
		}
		
		mBoardKey = "Fun";
		
		mStabilityStarStat = NoStatInt.Find("FunStability");
		mPowerTurnStarStat = NoStatInt.Find("FunPowerTurn");
		mFreeStarStat = NoStatInt.Find("FunFree");
		mBarrelStarStat = NoStatInt.Find("FunBarrel");
		
		mStability = mStabilityStarStat.value;
		mPowerTurn = mPowerTurnStarStat.value;
		mFreeSurf = mFreeStarStat.value;
		mBarrel = mBarrelStarStat.value;

		SetStars();
		SetPrices();
	}
	
	private void OnFishSelected(bool inBool)
	{
		if(!inBool)
		{
			return;
		}
		
		mBoardKey = "Fish";
		
		mStabilityStarStat = NoStatInt.Find("FishStability");
		mPowerTurnStarStat = NoStatInt.Find("FishPowerTurn");
		mFreeStarStat = NoStatInt.Find("FishFree");
		mBarrelStarStat = NoStatInt.Find("FishBarrel");
		
		mStability = mStabilityStarStat.value;
		mPowerTurn = mPowerTurnStarStat.value;
		mFreeSurf = mFreeStarStat.value;
		mBarrel = mBarrelStarStat.value;

		SetStars();
		SetPrices();
	}
	
	/// <summary>
	/// The new value passed in is not used. Prices are reread from all twelve stats.
	/// </summary>
	private void OnUpgradePriceChanged(int inInt)
	{
		SetPrices();
	}
	#endregion
	
	#region Button Callbacks
	/// <summary>
	/// This moves the popup off screen to x -10 and redraws the stars and prices from the current
	/// fields.
	/// </summary>
	private void OnCloseButton()
	{
		mIsResultsOn = false;
		mScreenSpace.SetPos(new Vector3(-10, 0.5f, 0));
		
		SetStars();
		SetPrices();
	}
	
	/// <summary>
	/// The cost comes from the current level. At level 3 the method returns before spending
	/// anything. With enough coins, it deducts the cost, raises the level, saves it with
	/// SetStat(level, true), redraws, and checks the full-star achievement. For example, at level 1
	/// with a price of 500 and 800 coins, coins drop to 300 and the level goes to 2. With too few
	/// coins, nothing happens and no sound plays.
	/// </summary>
	private void OnStabilityButton()
	{
		int cost = 0;
		switch(mStability)
		{
		case 0:
			cost = mUpgradeStability0Stat.value;
			break;
		case 1:
			cost = mUpgradeStability1Stat.value;
			break;
		case 2:
			cost = mUpgradeStability2Stat.value;
			break;
		}
		
		if(mStability >= 3)
		{
			return;
		}
		if(mCoinsStat.value >= cost)
		{
			mCoinsStat.SetStat(mCoinsStat.value - cost);
			mStability++;
			mStabilityStarStat.SetStat(mStability, true);
			
			SetPrices();
			SetStars();
			
			FullStarAchievementCheck();
			
			NoSoundManager.sInstance.Play("Button");
		}
	}
	
	/// <summary>
	/// This follows the same purchase steps as OnStabilityButton, using the PowerTurn prices and
	/// stat.
	/// </summary>
	private void OnPowerTurnButton()
	{
		int cost = 0;
		switch(mPowerTurn)
		{
		case 0:
			cost = mUpgradePowerTurn0Stat.value;
			break;
		case 1:
			cost = mUpgradePowerTurn1Stat.value;
			break;
		case 2:
			cost = mUpgradePowerTurn2Stat.value;
			break;
		}
		
		if(mPowerTurn >= 3)
		{
			return;
		}
		if(mCoinsStat.value >= cost)
		{
			mCoinsStat.SetStat(mCoinsStat.value - cost);
			mPowerTurn++;
			mPowerTurnStarStat.SetStat(mPowerTurn, true);
			
			SetPrices();
			SetStars();
			
			FullStarAchievementCheck();
			
			NoSoundManager.sInstance.Play("Button");
		}
	}
	
	/// <summary>
	/// This follows the same purchase steps, using the Free prices and stat for the mFreeSurf
	/// level.
	/// </summary>
	private void OnFreeButton()
	{
		int cost = 0;
		switch(mFreeSurf)
		{
		case 0:
			cost = mUpgradeFree0Stat.value;
			break;
		case 1:
			cost = mUpgradeFree1Stat.value;
			break;
		case 2:
			cost = mUpgradeFree2Stat.value;
			break;
		}
		
		if(mFreeSurf >= 3)
		{
			return;
		}
		if(mCoinsStat.value >= cost)
		{
			mCoinsStat.SetStat(mCoinsStat.value - cost);
			mFreeSurf++;
			mFreeStarStat.SetStat(mFreeSurf, true);
			
			SetPrices();
			SetStars();
			
			FullStarAchievementCheck();
			
			NoSoundManager.sInstance.Play("Button");
		}
	}
	
	/// <summary>
	/// This follows the same purchase steps, using the Barrel prices and stat.
	/// </summary>
	private void OnBarrelButton()
	{
		int cost = 0;
		switch(mBarrel)
		{
		case 0:
			cost = mUpgradeBarrel0Stat.value;
			break;
		case 1:
			cost = mUpgradeBarrel1Stat.value;
			break;
		case 2:
			cost = mUpgradeBarrel2Stat.value;
			break;
		}
		
		if(mBarrel >= 3)
		{
			return;
		}
		if(mCoinsStat.value >= cost)
		{
			mCoinsStat.SetStat(mCoinsStat.value - cost);
			mBarrel++;
			mBarrelStarStat.SetStat(mBarrel, true);
			
			SetPrices();
			SetStars();
			
			FullStarAchievementCheck();
			
			NoSoundManager.sInstance.Play("Button");
		}
	}
	#endregion
	
	/// <summary>
	/// This places the popup at (0.5, 0.5) through NoScreenSpace and marks it as on screen for
	/// Hide.
	/// </summary>
	public void Show()
	{
		mIsResultsOn = true;
		mScreenSpace.SetPos(new Vector3(0.5f, 0.5f, 0));
	}
	
	/// <summary>
	/// When the popup is already hidden, this does nothing, so there is no redundant move or
	/// redraw.
	/// </summary>
	public void Hide()
	{
		if(mIsResultsOn)
		{
			OnCloseButton();
		}
	}
	
	/// <summary>
	/// This first copies the four levels into Config's static fields, so other code sees the
	/// selected board's levels. Level N then turns on stars 0 to N-1. For example, level 2 lights
	/// stars 0 and 1 and leaves star 2 off. Values outside 0 to 3 match no case and leave the
	/// renderers as they were.
	/// </summary>
	private void SetStars()
	{
		Config.sStabilityLevel = mStability;
		Config.sPowerTurnLevel = mPowerTurn;
		Config.sFreeSurfLevel = mFreeSurf;
		Config.sBarrelLevel = mBarrel;
		
		switch(mStability)
		{
		case 0:
			mStabilityStar0Off.enabled = true;
			mStabilityStar0On.enabled = false;
			
			mStabilityStar1Off.enabled = true;
			mStabilityStar1On.enabled = false;
			
			mStabilityStar2Off.enabled = true;
			mStabilityStar2On.enabled = false;
			break;
		case 1:
			mStabilityStar0Off.enabled = false;
			mStabilityStar0On.enabled = true;
			
			mStabilityStar1Off.enabled = true;
			mStabilityStar1On.enabled = false;
			
			mStabilityStar2Off.enabled = true;
			mStabilityStar2On.enabled = false;
			break;
		case 2:
			mStabilityStar0Off.enabled = false;
			mStabilityStar0On.enabled = true;
			
			mStabilityStar1Off.enabled = false;
			mStabilityStar1On.enabled = true;
			
			mStabilityStar2Off.enabled = true;
			mStabilityStar2On.enabled = false;
			break;
		case 3:
			mStabilityStar0Off.enabled = false;
			mStabilityStar0On.enabled = true;
			
			mStabilityStar1Off.enabled = false;
			mStabilityStar1On.enabled = true;
			
			mStabilityStar2Off.enabled = false;
			mStabilityStar2On.enabled = true;
			break;
		}
		
		switch(mPowerTurn)
		{
		case 0:
			mPowerTurnStar0Off.enabled = true;
			mPowerTurnStar0On.enabled = false;
			
			mPowerTurnStar1Off.enabled = true;
			mPowerTurnStar1On.enabled = false;
			
			mPowerTurnStar2Off.enabled = true;
			mPowerTurnStar2On.enabled = false;
			break;
		case 1:
			mPowerTurnStar0Off.enabled = false;
			mPowerTurnStar0On.enabled = true;
			
			mPowerTurnStar1Off.enabled = true;
			mPowerTurnStar1On.enabled = false;
			
			mPowerTurnStar2Off.enabled = true;
			mPowerTurnStar2On.enabled = false;
			break;
		case 2:
			mPowerTurnStar0Off.enabled = false;
			mPowerTurnStar0On.enabled = true;
			
			mPowerTurnStar1Off.enabled = false;
			mPowerTurnStar1On.enabled = true;
			
			mPowerTurnStar2Off.enabled = true;
			mPowerTurnStar2On.enabled = false;
			break;
		case 3:
			mPowerTurnStar0Off.enabled = false;
			mPowerTurnStar0On.enabled = true;
			
			mPowerTurnStar1Off.enabled = false;
			mPowerTurnStar1On.enabled = true;
			
			mPowerTurnStar2Off.enabled = false;
			mPowerTurnStar2On.enabled = true;
			break;
		}
		
		switch(mFreeSurf)
		{
		case 0:
			mFreeStar0Off.enabled = true;
			mFreeStar0On.enabled = false;
			
			mFreeStar1Off.enabled = true;
			mFreeStar1On.enabled = false;
			
			mFreeStar2Off.enabled = true;
			mFreeStar2On.enabled = false;
			break;
		case 1:
			mFreeStar0Off.enabled = false;
			mFreeStar0On.enabled = true;
			
			mFreeStar1Off.enabled = true;
			mFreeStar1On.enabled = false;
			
			mFreeStar2Off.enabled = true;
			mFreeStar2On.enabled = false;
			break;
		case 2:
			mFreeStar0Off.enabled = false;
			mFreeStar0On.enabled = true;
			
			mFreeStar1Off.enabled = false;
			mFreeStar1On.enabled = true;
			
			mFreeStar2Off.enabled = true;
			mFreeStar2On.enabled = false;
			break;
		case 3:
			mFreeStar0Off.enabled = false;
			mFreeStar0On.enabled = true;
			
			mFreeStar1Off.enabled = false;
			mFreeStar1On.enabled = true;
			
			mFreeStar2Off.enabled = false;
			mFreeStar2On.enabled = true;
			break;
		}
		
		switch(mBarrel)
		{
		case 0:
			mBarrelStar0Off.enabled = true;
			mBarrelStar0On.enabled = false;
			
			mBarrelStar1Off.enabled = true;
			mBarrelStar1On.enabled = false;
			
			mBarrelStar2Off.enabled = true;
			mBarrelStar2On.enabled = false;
			break;
		case 1:
			mBarrelStar0Off.enabled = false;
			mBarrelStar0On.enabled = true;
			
			mBarrelStar1Off.enabled = true;
			mBarrelStar1On.enabled = false;
			
			mBarrelStar2Off.enabled = true;
			mBarrelStar2On.enabled = false;
			break;
		case 2:
			mBarrelStar0Off.enabled = false;
			mBarrelStar0On.enabled = true;
			
			mBarrelStar1Off.enabled = false;
			mBarrelStar1On.enabled = true;
			
			mBarrelStar2Off.enabled = true;
			mBarrelStar2On.enabled = false;
			break;
		case 3:
			mBarrelStar0Off.enabled = false;
			mBarrelStar0On.enabled = true;
			
			mBarrelStar1Off.enabled = false;
			mBarrelStar1On.enabled = true;
			
			mBarrelStar2Off.enabled = false;
			mBarrelStar2On.enabled = true;
			break;
		}
	}
	
	/// <summary>
	/// Each price text shows the cost of the next level for that upgrade. For example, level 0
	/// shows the Upgrade…0 stat. Level 3 blanks the text, and other values leave the text
	/// unchanged.
	/// </summary>
	private void SetPrices()
	{
		if(mStability == 3)
		{
			mStabilityPrice.SetText(string.Empty);
		}
		else
		{
			switch(mStability)
			{
			case 0:
				mStabilityPrice.SetText(mUpgradeStability0Stat.value.ToString());
				break;
			case 1:
				mStabilityPrice.SetText(mUpgradeStability1Stat.value.ToString());
				break;
			case 2:
				mStabilityPrice.SetText(mUpgradeStability2Stat.value.ToString());
				break;
			}
		}
		
		if(mPowerTurn == 3)
		{
			mPowerTurnPrice.SetText(string.Empty);
		}
		else
		{
			switch(mPowerTurn)
			{
			case 0:
				mPowerTurnPrice.SetText(mUpgradePowerTurn0Stat.value.ToString());
				break;
			case 1:
				mPowerTurnPrice.SetText(mUpgradePowerTurn1Stat.value.ToString());
				break;
			case 2:
				mPowerTurnPrice.SetText(mUpgradePowerTurn2Stat.value.ToString());
				break;
			}
		}
		
		if(mFreeSurf == 3)
		{
			mFreeSurfPrice.SetText(string.Empty);
		}
		else
		{
			switch(mFreeSurf)
			{
			case 0:
				mFreeSurfPrice.SetText(mUpgradeFree0Stat.value.ToString());
				break;
			case 1:
				mFreeSurfPrice.SetText(mUpgradeFree1Stat.value.ToString());
				break;
			case 2:
				mFreeSurfPrice.SetText(mUpgradeFree2Stat.value.ToString());
				break;
			}
		}
		
		if(mBarrel == 3)
		{
			mBarrelPrice.SetText(string.Empty);
		}
		else
		{
			switch(mBarrel)
			{
			case 0:
				mBarrelPrice.SetText(mUpgradeBarrel0Stat.value.ToString());
				break;
			case 1:
				mBarrelPrice.SetText(mUpgradeBarrel1Stat.value.ToString());
				break;
			case 2:
				mBarrelPrice.SetText(mUpgradeBarrel2Stat.value.ToString());
				break;
			}
		}
	}
}
