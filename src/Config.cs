/*
 * Holds the game's tuning: constants, per-level and per-upgrade lookup tables, static settings,
 * and inspector-assigned lines and materials reached through the sInstance singleton that Awake
 * sets. Other components index these tables directly, so each index they pass, such as a level
 * number or sBarrelLevel, must stay within the array's length.
 */
using UnityEngine;

public class Config : MonoBehaviour
{
    public const int kBackgroundLayer = 8;
    public const int kUiLayer = 9;

    public const float kAirForce = 8;
    public const float kAirTimeScaleInOut = .25f;
    public const float kAirRotationVel = 360;

    public const float kCoinRadius = .2f;
    public const float kBonusRadius = .35f;
    public const float kPlayerRadius = .5f;
    public const float kPlayerLineMinPercent = .1f;
    public const float kPlayerLineMaxPercent = .9f;
    public const float kBonusOfflinePercent = .9f;
    public const float kBoostOfflinePercent = .1f;

    public const float kTiltGoalRadius = .25f;
    public const float kTiltPosRadius = .1f;

    public const float kFloaterRollMax = 45;
    public const float kFloaterTimeMin = 3;
    public const float kFloaterTimeMax = 5;

	public const float kWipeoutForce = 4;

    public const int kDistanceLength = 10;
    public const int kCoinChainProbability = 5;
    public const int kDistancePoints = 10;

    public const float kBarrelVelMultiplier = 1.5f;

    public const int kWaveMeshRows = 50;
    public const int kWaveMeshColumns = 30;
    public const int kWaveTextureEdgeColumnStartIndex = 8;
    public const int kWaveTextureEdgeColumnEndIndex = 9;
    public const float kWaveCrossSpacing = 7.5f;
    public const float kWaveMeshRow0Density = .25f;
    public const float kWaveTextureUStep = 0.033333335f;
    public const float kWaveTextureVStep = 0.02f;
    public const float kWaveMeshUvScrollMultiplier = 0.035f;
    public const float kWaveBarrelFalloffDis = 15f;

    public const float kWaveUMin = -.1f;
    public const float kWaveUMid = 0.45f;
    public const float kWaveUMax = 0.995f;
    
    public const float kWaveUStart = 0.995f;
    public const float kWaveUMiddle = 0.45f;
    public const float kWaveUEnd = -.1f;

    public const float kWakeDrift = 0.125f;

    /// <summary>
    /// Equals the eight entries of every per-level array below, which are indexed by level number 0
    /// to 7; adding a level means extending each of them.
    /// </summary>
    public const int kLevelCount = 8;


	// Store
    public static readonly int[] kCoinPackCoins = new int[] { 7500, 15000, 30000, 45000, 75000 };
    /// <summary>
    /// The three coin-pack arrays are parallel, with five entries each; index i describes one pack.
    /// </summary>
    public static readonly int[] kCoinPackTier = new int[] { 1, 3, 10, 20, 100 };
    /// <summary>
    /// Prices are display strings, not numeric values.
    /// </summary>
    public static readonly string[] kCoinPackPrice = new string[] { "$0.99", "$1.99", "$3.99", "$5.99", "$9.99" };

    /// <summary>
    /// Parallel to kLargeCoinCardProbability: six values with six matching probabilities.
    /// </summary>
    public static readonly int[] kLargeCoinCardValue = new int[] { 5, 10, 20, 50, 100, 1000 };
    public static readonly float[] kLargeCoinCardProbability = new float[] { 50f, 25f, 12.5f, 6.25f, 3.125f, 1f };

	public static readonly NoRange kWarbleHeight = new NoRange(-.1f, .1f);
	public static readonly NoRange kWarbleWidth = new NoRange(5, 10);

	// Inventory stats
	public static readonly int[] kFunStats = new int[] { 3, 0, 0, 0 };
	public static readonly int[] kFishStats = new int[] { 2, 2, 1, 0 };
	public static readonly int[] kThrusterStats = new int[] { 1, 3, 2, 1 };
	public static readonly int[] kRoundPinStats = new int[] { 1, 3, 2, 3 };

	/// <summary>
	/// Upgrade tables hold four entries, one per upgrade level 0 to 3; Barrel indexes the two
	/// barrel tables with sBarrelLevel.
	/// </summary>
	public static readonly int[] kUpgradeMagneticCounts   = new int[] { 5,   10,  15,  20  };
	/// <summary>
	/// Fraction of the game line a barrel advances; at 1 the goal distance is 100 - 100 * 1 = 0 on
	/// a 100-unit line, the line start.
	/// </summary>
	public static readonly float[] kUpgradeBarrelDepthPercent = new float[] { .6f, .7f, .8f, 1f };
	/// <summary>
	/// Seconds a barrel stays active; Barrel draws one random value per run from the range for its
	/// level.
	/// </summary>
	public static readonly NoRange[] kUpgradeBarrelTimes = new NoRange[] { new NoRange(3f, 4f), new NoRange(4f, 5f), new NoRange(5f, 7f), new NoRange(7f, 8f) };

	/// <summary>
	/// Four tables of four values each, one per star count.
	/// </summary>
	public static readonly int[] kSplashPoints0Star = new int[] { 1,  5,   10,  25   };
	public static readonly int[] kSplashPoints1Star = new int[] { 5,  10,  25,  250  };
	public static readonly int[] kSplashPoints2Star = new int[] { 10, 25,  250, 1000 };
	public static readonly int[] kSplashPoints3Star = new int[] { 25, 250, 1000, 2500 };

	public static readonly float[] kWindVolume = new float[] { .05f, .1f, .15f, .2f, .25f, .3f, .3f, .3f };

	public static readonly int[] kLevelMultiplier = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };
	public static readonly NoRange kLevelInputLag = new NoRange(1, 5);
	public static readonly NoRange kLevelPitchMax = new NoRange(4, 10);
	public static readonly NoRange kLevelYawMax   = new NoRange(10, 20);
	public static readonly NoRange kLevelRollMax  = new NoRange(10, 45);
    /// <summary>
    /// Per-level speed; EnvironmentScroll scales it into a texture scroll rate.
    /// </summary>
    public static readonly float[] kLevelVel      = new float[] { 8.5f, 11.5f, 14.5f, 16, 17.5f, 18.5f, 21, 23 };

	public static readonly NoRange[] kLevelFloaterPickups = new NoRange[] { new NoRange(6, 6), new NoRange(6, 6), new NoRange(6, 6), new NoRange(6, 6), new NoRange(6, 6), new NoRange(6, 6), new NoRange(6, 6), new NoRange(6, 6) };
	public static readonly float[] kLevelPickupSinglePointPercent = new float[] { .75f, .75f, .75f, .75f, .75f, .75f, .75f, .75f };
	public static readonly NoRange[] kLevelBonusGoals = new NoRange[] { new NoRange(3, 5), new NoRange(3, 5), new NoRange(3, 5), new NoRange(3, 5), new NoRange(3, 5), new NoRange(3, 5), new NoRange(3, 5), new NoRange(3, 5) };
	public static readonly NoRange[] kLevelPickupCounts = new NoRange[] { new NoRange(2, 4), new NoRange(4, 8), new NoRange(6, 12), new NoRange(8, 16), new NoRange(10, 20), new NoRange(10, 25), new NoRange(10, 30), new NoRange(10, 40) };
    public static readonly int[] kLevelPickupGaps = new int[] { 2, 2, 2, 2, 2, 2, 2, 2 };

	/// <summary>
	/// Per-level wave warble settings with five constructor values each; the entries differ only in
	/// their last two values, which fall at the higher levels.
	/// </summary>
	public static readonly WaveWarbleRanges[] kLevelWarbles = new WaveWarbleRanges[] {
		new WaveWarbleRanges(.25f, .5f, .85f, 80, 80),
		new WaveWarbleRanges(.25f, .5f, .85f, 80, 80),
		new WaveWarbleRanges(.25f, .5f, .85f, 80, 80),
		new WaveWarbleRanges(.25f, .5f, .85f, 70, 80),
		new WaveWarbleRanges(.25f, .5f, .85f, 60, 80),
		new WaveWarbleRanges(.25f, .5f, .85f, 55, 80),
		new WaveWarbleRanges(.25f, .5f, .85f, 50, 70),
		new WaveWarbleRanges(.25f, .5f, .85f, 50, 60)
	};

	/// <summary>
	/// Barrel.OnLevelChange reads this table with the new level index; all eight entries hold the
	/// same values.
	/// </summary>
	public static readonly WaveWarbleRanges[] kLevelBarrelWarbles = new WaveWarbleRanges[] {
		new WaveWarbleRanges(.5f, .65f, .75f, 35, 50),
		new WaveWarbleRanges(.5f, .65f, .75f, 35, 50),
		new WaveWarbleRanges(.5f, .65f, .75f, 35, 50),
		new WaveWarbleRanges(.5f, .65f, .75f, 35, 50),
		new WaveWarbleRanges(.5f, .65f, .75f, 35, 50),
		new WaveWarbleRanges(.5f, .65f, .75f, 35, 50),
		new WaveWarbleRanges(.5f, .65f, .75f, 35, 50),
		new WaveWarbleRanges(.5f, .65f, .75f, 35, 50)
	};

	/// <summary>
	/// One array of bonus infos per level; the first seven list boost, power turn, barrel and free,
	/// while the last level drops boost.
	/// </summary>
	public static readonly PickupBonusInfo[][] kLevelPickupBonusInfos = new PickupBonusInfo[][] {
		new PickupBonusInfo[] { 
            new PickupBonusInfo(SurfingPickupInfo.Type.kBoost, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kPowerTurn, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kBarrel, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kFree, 1)
		},
		new PickupBonusInfo[] {
            new PickupBonusInfo(SurfingPickupInfo.Type.kBoost, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kPowerTurn, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kBarrel, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kFree, 1)
		},
		new PickupBonusInfo[] {
            new PickupBonusInfo(SurfingPickupInfo.Type.kBoost, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kPowerTurn, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kBarrel, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kFree, 1)
		},
		new PickupBonusInfo[] {
            new PickupBonusInfo(SurfingPickupInfo.Type.kBoost, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kPowerTurn, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kBarrel, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kFree, 1)
		},		
		new PickupBonusInfo[] {
            new PickupBonusInfo(SurfingPickupInfo.Type.kBoost, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kPowerTurn, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kBarrel, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kFree, 1)
		},
		new PickupBonusInfo[] {
            new PickupBonusInfo(SurfingPickupInfo.Type.kBoost, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kPowerTurn, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kBarrel, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kFree, 1)
		},
		new PickupBonusInfo[] {
            new PickupBonusInfo(SurfingPickupInfo.Type.kBoost, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kPowerTurn, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kBarrel, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kFree, 1)
		},		
		new PickupBonusInfo[] { 
            new PickupBonusInfo(SurfingPickupInfo.Type.kPowerTurn, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kBarrel, 1),
            new PickupBonusInfo(SurfingPickupInfo.Type.kFree, 1)
		}
	};


    /// <summary>
    /// Wave direction; Barrel mirrors its splash texture for kLeft.
    /// </summary>
    public enum Dir
    {
        kLeft,
        kRight
    }
    
    /// <summary>
    /// Set in Awake; Barrel and CrossSection read it in their own Awake, so a Config must have
    /// woken first or they throw.
    /// </summary>
    [System.NonSerialized] public static Config sInstance;

    [System.NonSerialized] public static bool sIsSoundOn = true;
    [System.NonSerialized] public static bool sIsDebugMenuOn = false;

    [System.NonSerialized] public static float sTiltSensitivity = 6.25f;

    [System.NonSerialized] public static int sStartLevel = 0;

    [System.NonSerialized] public static int sStabilityLevel = 0;
    /// <summary>
    /// Must stay 0 to 3, because Barrel indexes the four-entry upgrade tables with it.
    /// </summary>
    [System.NonSerialized] public static int sBarrelLevel = 0;
    [System.NonSerialized] public static int sPowerTurnLevel = 0;
    [System.NonSerialized] public static int sFreeSurfLevel = 0;    

    [System.NonSerialized] public static string sSurfboard = "Debug";
    [System.NonSerialized] public static string sWave = "Backdoor";

    public Color[] mColors;
    public Dir mDir;


    public NoLine mMeshLine;
    /// <summary>
    /// Path that barrels and cross-sections travel; Barrel also reads its length for percent and
    /// goal distance.
    /// </summary>
    public NoLine mGameLine;
    /// <summary>
    /// Each CrossSection copies these points into its own line in Awake.
    /// </summary>
    public NoLine mFaceLine;

    public NoLine mMeshCrossLine;

    public Material mWaveMaterial;
    public float mWaveMaterialYRepeat = 1;
    public Material mWakeMaterial;
    public GameObject mWakeParticlePrefab;

    public float mPlayerDropInStartPercent = .85f;
    /// <summary>
    /// CrossSection multiplies the game line length by this to find where it meets the player: 0.7
    /// of a 100-unit line is 70.
    /// </summary>
    public float mPlayerGamePathPercent = .7f;
    
    void Awake()
    {
        sInstance = this;
        // A quarter of the material's vertical texture scale, so a y scale of 8 gives 2.
        // EnvironmentScroll multiplies its scroll speed by this, so this Awake must run first.
        mWaveMaterialYRepeat = mWaveMaterial.mainTextureScale.y / 4;
    }
}
