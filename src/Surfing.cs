/*
 * Runs one surfing session: it loads the in-game GUI scene additively, caches its texts, miss
 * icons, particles and high lines once loading ends, and turns pickup events, splash bonuses and
 * game messages into score, coins, health, level and player or wave state changes. Every scoring
 * path goes through AddToScore, which scales points by the current level's multiplier. Distance
 * messages feed distance, the magnetic countdown and score, but distance is only counted after a
 * popup message has set the surfing state. Other components follow progress through the public
 * events and the static instance. A wipeout stops time scaling and raises wipeout events, and the
 * game-over message copies score, coins and distance into the results popup and loads the main
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Surfing : MonoBehaviour
{
	public delegate void OnSurfing();
	public delegate void OnSurfingBarrel(Barrel inBarrel);
	public delegate void OnSurfingLevel(int inLevel);
	
	/// <summary>
	/// kSurfing is entered only through the popup message and is the only state in which distance
	/// is counted; Wipeout and the game-over message move out of it.
	/// </summary>
	public enum State
	{
		kPreGame,
		kSurfing,
		kWipeout,
		kGameOver
	};
	
	/// <summary>
	/// Messages arrive as an int in the first argument and are cast to this enum in OnGameMessage,
	/// so the order of these values must match the integers senders pass.
	/// </summary>
	public enum Messages
	{
		kPickup,
		kCoinMissed,
		kPopup,
		kWipeout,
		kGameOver,
		kPickupsLost,
		kBarrelExit,
		kAirExit,
		kAirRotation,
		kDistance,
		kBonusMissed,
		kBonusFinished,
		kFloaterGoal,
		kPowerTurnGoal,
	};
	
	/// <summary>
	/// Seconds without a coin pickup before the coin sound pitch falls back to 1.
	/// </summary>
	private const float kCoinPitchResetTime = 1;
	
	/// <summary>
	/// Number of coin pickups needed to raise the pitch from 1 to its maximum; with a maximum of
	/// 1.5, each step is 0.0625.
	/// </summary>
	private const int kCoinPitchCount = 8;
	
	private const string kDistanceStatName = "SurfingDistance";

	private const string kHighScoreStatName = "SurfingHighScore";
	
	/// <summary>
	/// Set in Awake, so the last Surfing to wake overwrites it.
	/// </summary>
	public static Surfing sInstance;
	
	public Config mConfig;
	
	public Camera mGuiCamera;
	
	public NoStatInt mDistanceStat;
	
	public NoStatInt mScoreStat;
	
	private AirGui mAirGui;
	
	private Barrel mBarrel;
	
	/// <summary>
	/// Keeps a single ResetPitch coroutine running; later coins only push its timer back.
	/// </summary>
	private bool mIsCoinPitchResetRunning;

	private bool mIsLinesLoaded;
	
	private bool mIsPassedHighScore;
	
	private bool mIsPassedHighDistance;
	
	private DebugRenderer mDebugRenderer;
	
	private float mCoinPitchStep;
	
	private float mCoinPitchResetTime;
	
	private int mCoinPitchCount;
	
	/// <summary>
	/// Always ten times mDistanceCount.
	/// </summary>
	private int mDistance;
	
	private int mCoins;

	private float mCoinPitch 		= 1;

	private float mCoinPitchMax 	= 1.5f;
	
	private int mScore;
	
	/// <summary>
	/// Remaining coin misses, starting at the stability level; each miss lowers it by one.
	/// </summary>
	private int mHealth;
	
	/// <summary>
	/// Number of distance messages counted while in the surfing state.
	/// </summary>
	private int mDistanceCount;

	/// <summary>
	/// Distance messages left before magnetic mode ends; shown with an "m" suffix.
	/// </summary>
	private int mMagneticCount;
	
	/// <summary>
	/// Index of the next miss icon to fill, never above six.
	/// </summary>
	private int mMissCount;
	
	/// <summary>
	/// Coins needed before the pickup manager is asked for a bonus; drawn again from the level's
	/// range each time it is met or the level changes.
	/// </summary>
	private int mBonusGoal;
	
	private int mBonusCount;
	
	/// <summary>
	/// Scales every score addition; taken from the level table on each level change.
	/// </summary>
	private int mMultiplier 		= 1;
	
	/// <summary>
	/// Starts at -1 so the SetLevel(1) in Start lands on 0, the first index into the per-level
	/// Config tables; SetLevel keeps it from rising past 7.
	/// </summary>
	private int mLevel 				= -1;
	
	private NoDynamicTextMesh mScoreText;

	private NoDynamicTextMesh mMultiplierText;
	
	private NoDynamicTextMesh mFreeText;
	
	private NoDynamicTextMesh mBonusCoins;
	
	private NoLine mFaceLine;
	
	private NoLine mGameLine;
	
	private NoLine mMeshLine;
	
	private NoLine mMeshCrossLine;
	
	private NoLinePoint mFaceLinePoint;
	
	private NoProbabilityDeck mLargeCoinDeck;
	
	private NoTimeScaler mTimeScaler;

	private ParticleSystem mSplashBonusParticle;
	
	private ParticleSystem mCoinParticle;
	
	private ParticleSystem mPickupParticle;
	
	private ParticleSystem mBarrelCoinParticle;	

	private Player mPlayer;

	private Renderer mFreeRenderer;
	
	private Renderer mWipeoutRenderer;
	
	private Renderer[] mMissRenderers;

	private Renderer[] mMissEmptyRenderers;

	private Renderer mCoinIconRenderer;

	private Renderer mOceanRenderer;
	
	private Surfing.State mState;
	
	private Surfboard mSurfboard;	
	
	private TiltGoalGui mTiltGoalGui;
	
	private Transform mHighDistanceTransform;
	
	private Transform mHighScoreTransform;
	
	private tk2dSprite mMissFlash;
	
	private Wave mWave;
	
	/// <summary>
	/// The GUI scene is loaded additively and read later by GuiLoading, so the fields it fills stay
	/// null until loading finishes; the score and multiplier text updates check for that.
	/// </summary>
	private void Awake()
	{
		sInstance					= this;

		NoDebug.sDebugLineWidths	= 3;

		NoDebug.Log("Barrel: " + Config.sBarrelLevel, "Free: " + Config.sFreeSurfLevel, "Turn: " + Config.sPowerTurnLevel);

		Application.LoadLevelAdditive("InGame");
		
		StartCoroutine(GuiLoading());

		// With a start pitch of 1, a maximum of 1.5 and 8 steps, this is 0.0625 per coin.
		mCoinPitchStep 			= (mCoinPitchMax - mCoinPitch) / kCoinPitchCount;

		SplashBonus.HandleSplashBonus += OnSplashBonus;
	}
	
	/// <summary>
	/// Health, level and subscriptions are set here; GuiLoading later reads mHealth and mLevel to
	/// lay out the miss icons and set the wind volume.
	/// </summary>
	private void Start()
	{
		mFaceLine 				= Config.sInstance.mFaceLine;
		mMeshCrossLine 			= Config.sInstance.mMeshCrossLine;
		mPlayer 				= Player.Create();
		mBarrel 				= Barrel.Create();
		mWave 					= new Wave();
		mSurfboard 				= Surfboard.LoadSurfboard(Config.sSurfboard);
		mDebugRenderer 			= GetComponent<DebugRenderer>();
		mAirGui 				= GetComponent<AirGui>();
		mAirGui.Hide();	
		mTiltGoalGui 			= GetComponent<TiltGoalGui>();
		mTiltGoalGui.Hide();	
		mState 					= State.kPreGame;
		mHealth 				= Config.sStabilityLevel;
		mTimeScaler 			= NoTimeScaler.Create(0, 1, 1) as NoTimeScaler;
		// One card per large coin value, each weighted by the matching probability entry;
		// kLargeCoinCardProbability needs at least as many entries as kLargeCoinCardValue.
		mLargeCoinDeck 			= new NoProbabilityDeck((int)Config.kLargeCoinCardValue.Length, 1);

		for (int i = 0; i < Config.kLargeCoinCardValue.Length; ++i)
		{
			mLargeCoinDeck.SetProbability(i, Config.kLargeCoinCardProbability[i]);
		}
		
		NoPickup.HandlePickup 		+= OnPickup;
		NoGameManager.sInstance.HandleGameMessage += OnGameMessage;
		
		mBarrel.HandleBarrelReceding+= OnBarrelReceding;

		// Moves mLevel from -1 to 0 and sets the first bonus goal and multiplier.
		SetLevel(1);
		
		Dictionary<string, string> dic 	= new Dictionary<string, string>();
		
		dic.Add("Wave", Config.sWave);
		dic.Add("Surfboard", Config.sSurfboard);
		dic.Add("Stability", Config.sStabilityLevel.ToString());
		dic.Add("PowerTurn", Config.sPowerTurnLevel.ToString());
		dic.Add("Free", Config.sFreeSurfLevel.ToString());
		dic.Add("Barrel", Config.sBarrelLevel.ToString());
		
		NoMetrics.LogEventWithParameters("Game", dic, true);
	}
	
	public float distance
	{
		get { return mDistance; }		
	}
	
	public int health
	{
		get { return mHealth; }
	}
	
	public int level
	{
		get { return mLevel; }
	}
	
	public int score
	{
		get { return mScore; }
	}
	
	public int coins
	{
		get { return mCoins; }	
	}
	
	public int multiplier
	{
		get { return mMultiplier; }
	}
	
	public int boost
	{
		get { return mLevel; }
	}
	
	public int bonusGoal
	{
		get { return mBonusGoal; }
	}
	
	public int bonusCount
	{
		get { return mBonusCount; }
	}
	
	public Player player
	{
		get { return mPlayer; }
	}
	
	public Wave wave
	{
		get { return mWave; }
	}
	
	public Barrel barrel
	{
		get { return mBarrel; }
	}
	
	public event NoGameManager.OnMessage HandleAir;
	
	public event NoGameManager.OnMessage HandleAirExit;
	
	public event NoGameManager.OnMessage HandleLevelChange;
	
	public event Surfing.OnSurfingBarrel HandleBarrelStart;
	
	public event Surfing.OnSurfing HandleBarrelReceding;
	
	public event Surfing.OnSurfing HandleBarrelEnd;
	
	public event NoGameManager.OnMessage HandlePowerTurn;
	
	public event NoGameManager.OnMessage HandleFloater;
	
	public event NoGameManager.OnMessage HandleFloaterEnd;
	
	public event Surfing.OnSurfing HandleSpawnSplashPoints;
	
	public event Surfing.OnSurfing HandleWipeout;
	
	private void AddToCoins(int inValue)
	{
		mCoins 			+= inValue;
	}
	
	/// <summary>
	/// Counts coins toward the current goal. With a goal of 5, the fifth coin requests a bonus,
	/// resets the count to 0 and draws a new goal.
	/// </summary>
	private void AddToBonusCount(int inValue)
	{
		mBonusCount 	+= inValue;
		
		if (mBonusCount >= mBonusGoal)
		{
			mWave.pickupManager.RequestBonus();
			mBonusCount 	= 0;
			mBonusGoal		= GetBonusGoal();
		}
	}
	
	/*************************************
	 * Add to the current score
	 *************************************/
	private void AddToScore(int inValue)
	{
		// For example, 10 points at a multiplier of 3 add 30.
		inValue 			*= mMultiplier;
		mScore 				+= inValue;
		
		// Null until GuiLoading has found the score text.
		if (mScoreText != null)
		{
			mScoreText.SetText(mScore.ToString());
		}
		
		// The high-score line is shown at most once per session, the first time the score beats
		// the stored high score.
		if (!mIsPassedHighScore && mScore > mScoreStat.value)
		{
			mWave.ShowHighScoreLine();
			mIsPassedHighScore 	= true;
		}
	}
	
	/*************************************
	 * Add to the distance
	 *************************************/
	private void AddToDistance()
	{
		// Distance grows only after the popup message sets kSurfing, and stops after a wipeout or
		// game over.
		if (mState != State.kSurfing)
		{
			return;
		}
		
		mDistanceCount 		+= 1;
		// Each distance message is worth 10 distance units and 10 base points; for example, the
		// 25th message gives a distance of 250.
		mDistance			 = mDistanceCount * 10;
		
		AddToScore(10);
		
		if (!mIsPassedHighDistance && mDistance > mDistanceStat.value)
		{
			mIsPassedHighDistance 	= true;
			
			mWave.ShowHighDistanceLine();
		}
	}
	
	/// <summary>
	/// Bends both the high-score and high-distance line renderers to follow the face line: 20
	/// vertices spaced 5% of the line length apart, covering 0% to 95% of it. The point is reset
	/// before each line, so both get the same shape.
	/// </summary>
	private IEnumerator CurveHighLines()
	{
		yield return null;	
		
		yield return new WaitForEndOfFrame();
		
		int count					= 20;
		
		float dis					= 0.05f * mFaceLine.distance;
		
		mFaceLinePoint.Reset();
		
		LineRenderer highLine 		= mHighScoreTransform.GetComponent<LineRenderer>();
		
		highLine.SetVertexCount(count);
		
		for (int i = 0; i < count; ++i)
		{
			highLine.SetPosition(i, mFaceLinePoint.pos);
			
			mFaceLinePoint.TranslateAlongLine(dis);
		}
		
		mFaceLinePoint.Reset();
		
		highLine 					= mHighDistanceTransform.GetComponent<LineRenderer>();
		
		highLine.SetVertexCount(count);
		
		for (int i = 0; i < count; ++i)
		{
			highLine.SetPosition(i, mFaceLinePoint.pos);
			
			mFaceLinePoint.TranslateAlongLine(dis);
		}
	}
	
	/// <summary>
	/// Called once per distance message. At zero it does nothing; when the count falls to zero,
	/// magnetic mode and its indicator are turned off.
	/// </summary>
	private void DecrementMagnetic()
	{
		if (mMagneticCount > 0)
		{
			--mMagneticCount;
			
			mFreeText.SetText(mMagneticCount.ToString() + "m");
			
			if (mMagneticCount == 0)
			{
				mWave.SetMagnetic(false);
				
				mFreeText.SetText(string.Empty);
				
				mFreeRenderer.enabled 	= false;
			}
		}
	}
	
	/// <summary>
	/// Polls each frame until the additive load finishes, then caches the GUI objects by name; a
	/// missing object makes the following GetComponent call fail.
	/// </summary>
	private IEnumerator GuiLoading()
	{
		while (Application.isLoadingLevel)
		{
			yield return 0;
		}
		
		mScoreStat 					= GameObject.Find("/StatsInGame/HighScore").GetComponent<NoStatInt>();
		mDistanceStat 				= GameObject.Find("/StatsInGame/HighDistance").GetComponent<NoStatInt>();
		// Update uses this flag to start moving the high lines; the transforms are assigned right
		// after, with no yield in between, so Update never sees them unset.
		mIsLinesLoaded 				= true;
		mHighDistanceTransform 		= GameObject.Find("/HighDistanceLine").transform;
		mHighScoreTransform 		= GameObject.Find("/HighScoreLine").transform;
		mFaceLinePoint 				= NoLinePoint.Create("FaceLinePoint", mFaceLine);		
		
		StartCoroutine(CurveHighLines());
		
		mSplashBonusParticle 		= GameObject.Find("/SplashBonusParticle").GetComponent<ParticleSystem>();
		mCoinParticle 				= GameObject.Find("/CoinParticle").GetComponent<ParticleSystem>();
		mPickupParticle 			= GameObject.Find("/PickupParticle").GetComponent<ParticleSystem>();
		mBarrelCoinParticle 		= GameObject.Find("/BarrelCoinParticle").GetComponent<ParticleSystem>();
		mScoreText 					= GameObject.Find("ScoreText").GetComponent<NoDynamicTextMesh>();
		
		mScoreText.SetText("0");
		
		mMultiplierText 			= GameObject.Find("MultiplierText").GetComponent<NoDynamicTextMesh>();
		
		mMultiplierText.SetText("x1");
		
		mFreeText 					= GameObject.Find("FreeText").GetComponent<NoDynamicTextMesh>();
		
		mFreeText.SetText(string.Empty);
		
		mFreeRenderer				= GameObject.Find("/Free").renderer;			
		mFreeRenderer.enabled 		= false;
		mWipeoutRenderer 			= GameObject.Find("WipeoutText").renderer;
		mWipeoutRenderer.enabled 	= false;
		// Six miss slots are always created, and only the first mHealth empty slots stay visible.
		mMissEmptyRenderers			= new Renderer[6];
		mMissRenderers 				= new Renderer[6];		
		mBonusCoins					= GameObject.Find("BonusCoins/CoinsText").GetComponent<NoDynamicTextMesh>();
		mBonusCoins.renderer.enabled= false;
		mCoinIconRenderer 			= GameObject.Find("BonusCoins/Coin").renderer;
		mCoinIconRenderer.enabled 	= false;
		mMissFlash 					= GameObject.Find("MissFlash").GetComponent<tk2dSprite>();
		
		mMissFlash.renderer.enabled = false;
		
		for (int i = 0; i < 6; ++i)
		{
			mMissRenderers[i] 		= GameObject.Find("Miss" + i).renderer;
			
			mMissRenderers[i].enabled = false;
			
			mMissEmptyRenderers[i] 	= GameObject.Find("MissEmpty" + i).renderer;
			
			if (i >= mHealth)
			{
				mMissEmptyRenderers[i].enabled = false;	
			}
		}
		
		// Spacing comes from the first two icons, and startX centres mHealth icons on 0.5; for
		// example, a health of 3 and a spacing of 0.1 give 0.4, 0.5 and 0.6.
		float dis 					= mMissRenderers[0].GetComponent<NoScreenSpace>().mPos.x - mMissRenderers[1].GetComponent<NoScreenSpace>().mPos.x;
		float startX 				= 0.5f - (mHealth - 1) * (dis * 0.5f);
		
		for (int i = 0; i < mHealth; ++i)
		{
			NoScreenSpace ss		= mMissRenderers[i].GetComponent<NoScreenSpace>();
			Vector3 pos 			= ss.mPos;
			
			pos.x 					= startX + dis * i;
			
			ss.SetPos(pos);
			
			ss 						= mMissEmptyRenderers[i].GetComponent<NoScreenSpace>();
			pos 					= ss.mPos;
			
			pos.x 					= startX + dis * i;
			
			ss.SetPos(pos);
		}
		
		mSurfboard.InitSound();
		mBarrel.InitSound();
		
		// Applies the wind volume for the current level, then raises the level once per configured
		// start level, each step going through SetLevel's multiplier, bonus goal and cap at 7.
		NoSoundManager.sInstance.SetVolume("Wind", Config.kWindVolume[mLevel]);

		for (int i = 0; i < Config.sStartLevel; ++i)
		{
			SetLevel(1);
		}
	}
	
	/// <summary>
	/// Draws a random goal from the current level's range, so mLevel must already be a valid index.
	/// </summary>
	private int GetBonusGoal()
	{
		return Config.kLevelBonusGoals[mLevel].GetRandomInt();
	}
	
	private void HideBonusCoins()
	{
		mBonusCoins.renderer.enabled 	= false;
		mCoinIconRenderer.enabled 		= false;
	}
	
	/// <summary>
	/// Fades the flash by one alpha unit per second of scaled time, so from alpha 1 it lasts about
	/// a second, longer while time is slowed; it then hides the sprite and restores white for the
	/// next miss.
	/// </summary>
	private IEnumerator MissFlash()
	{
		bool isFaded 				= false;
		
		mMissFlash.renderer.enabled = true;
		
		while (!isFaded)
		{
			Color c 				= mMissFlash.color;
			
			c.a 					-= 1 * Time.deltaTime;
			
			mMissFlash.color 		= c;
			
			if (c.a <= 0)
			{
				isFaded 			= true;
			}
			
			yield return null;
		}
		
		mMissFlash.renderer.enabled = false;
		
		mMissFlash.color 			= Color.white;
	}
	
	/// <summary>
	/// Steps the level by inDir within 0 to 7, ignoring a rise at 7 or a drop at 0. Each change
	/// redraws the bonus goal but keeps the current count, takes the multiplier from Config, and
	/// updates the wind volume, listeners and multiplier text.
	/// </summary>
	private void SetLevel(int inDir)
	{
		if (mLevel >= 7 && inDir > 0)
		{
			return;
		}
		
		if (mLevel == 0 && inDir < 0)
		{
			return;
		}
		
		mLevel 					+= inDir;
		mBonusGoal 				 = GetBonusGoal();
		mMultiplier				 = Config.kLevelMultiplier[mLevel];
		
		if (NoSoundManager.sInstance != null)
		{
			NoSoundManager.sInstance.SetVolume("Wind", Config.kWindVolume[mLevel]);
		}
		
		if(HandleLevelChange != null)
			HandleLevelChange(mLevel);
		

		// This check lets the method run from Start before GuiLoading has found the multiplier
		// text.
		if (mMultiplierText != null)
		{
			mMultiplierText.SetText("x" + mMultiplier.ToString());
		}
	}
	
	/// <summary>
	/// Forwards the barrel's receding event to this class's listeners.
	/// </summary>
	private void OnBarrelReceding()
	{
		if (HandleBarrelReceding != null)
			HandleBarrelReceding();
	}
	
	/// <summary>
	/// Removes handlers from the static pickup and splash events so they stop calling into a
	/// destroyed instance.
	/// </summary>
	private void OnDestroy()
	{
		NoPickup.HandlePickup 	-= OnPickup;
		SplashBonus.HandleSplashBonus -= OnSplashBonus;
	}
	
	private void OnBonusFinished()
	{
		mWave.pickupManager.OnBonusFinished();
	}
	
	/// <summary>
	/// Health falls by one per miss, and Wipeout runs when it reaches exactly zero. The next icon
	/// is filled only while its empty slot is still shown, so misses beyond the starting health
	/// leave the icons unchanged.
	/// </summary>
	private void OnCoinMissed()
	{
		--mHealth;
		
		if (mHealth == 0)
		{
			Wipeout();
			
			mBonusCount 		= 0;
		}
		
		if (mMissCount < 6 && mMissEmptyRenderers[mMissCount].enabled)
		{
			mMissRenderers[mMissCount].enabled 		= true;
			mMissEmptyRenderers[mMissCount].enabled = false;
			
			++mMissCount;
		}
		
		StartCoroutine(MissFlash());
		
		NoSoundManager.sInstance.Play("Miss");
	}
	
	/// <summary>
	/// Only pickups touched by the Player-tagged object count. Every type first adds its multiplied
	/// points and its coins, then applies its own effect, and the pickup is deactivated at the end.
	/// </summary>
	private void OnPickup(NoPickup inPickup, GameObject inGameobject)
	{
		if (inGameobject.tag != "Player")
		{
			return;
		}
		
		SurfingPickupInfo info 			= inPickup.info as SurfingPickupInfo;
		
		AddToScore(info.points);
		
		AddToCoins(info.coins);
		
		switch (info.type)
		{
			//Air pickup
			case SurfingPickupInfo.Type.kAir:
				// Slows time from 1 to 0.25 over 0.25; the air exit message runs the reverse.
				mTimeScaler.StartScaling(1, 0.25f, 0.25f);
				mPlayer.SetState(Player.State.kAir);
				mAirGui.Show();
			
				StartCoroutine(ReleaseParticle(mPickupParticle, inPickup.transform.position));
				
				if (HandleAir != null)
				{
					HandleAir();
				}
			
				NoSoundManager.sInstance.Play("Bonus", inPickup.transform.position);
				break;
			
			//Barrel pickup
			case SurfingPickupInfo.Type.kBarrel:
				mPlayer.SetState(Player.State.kBarrel);
				mWave.SetState(Wave.State.kBarreling);
				mBarrel.StartBarreling();
			
				if (HandleBarrelStart != null)
				{
					HandleBarrelStart(mBarrel);
				}
			
				StartCoroutine(ReleaseParticle(mPickupParticle, inPickup.transform.position));
			
				NoSoundManager.sInstance.Play("Bonus", inPickup.transform.position);
			break;
			
			//Barrel coin pickup
			case SurfingPickupInfo.Type.kBarrelCoin:
					StartCoroutine(ReleaseParticle(mBarrelCoinParticle, inPickup.transform.position));
			
					NoSoundManager.sInstance.Play("BarrelCoin", inPickup.transform.position);
				break;
			
			case SurfingPickupInfo.Type.kBoost:
				SetLevel(1);
			
				StartCoroutine(ReleaseParticle(mPickupParticle, inPickup.transform.position));
			
				mWave.pickupManager.OnBonusFinished();
			
				NoSoundManager.sInstance.Play("Boost", inPickup.transform.position);
				break;
			
			case SurfingPickupInfo.Type.kCoin:
				// The sound plays at the current pitch before it rises, so the first coin plays at
				// 1 and the ninth and later at 1.5, until a one-second gap without coins resets
				// it.
				StartCoroutine(ReleaseParticle(mCoinParticle, inPickup.transform.position));
			
				AddToBonusCount(1);				

				NoSoundManager.sInstance.Play("Coin", inPickup.transform.position, mCoinPitch);

				mCoinPitch 						+= mCoinPitchStep;
					
				mCoinPitch 						= Mathf.Clamp(mCoinPitch, 1, mCoinPitchMax);
					
				mCoinPitchResetTime 			= kCoinPitchResetTime;
					
				if (!mIsCoinPitchResetRunning)
				{
					StartCoroutine(ResetPitch());
				}

				break;
				
				case SurfingPickupInfo.Type.kFloater:
					NoRange floaterRange 		= Config.kLevelFloaterPickups[mLevel];
				
					mPlayer.SetState(Player.State.kFloater);
				
					// Random.Range with ints excludes the maximum, so a range of 3 to 6 gives 3, 4
					// or 5.
					mWave.pickupManager.SetFloaterState(Random.Range((int)floaterRange.min, (int)floaterRange.max));
				
					mTiltGoalGui.Show();
				
					StartCoroutine(ReleaseParticle(mPickupParticle, inPickup.transform.position));
				
					if (HandleFloater != null)
					{
						HandleFloater();
					}
				
					NoSoundManager.sInstance.Play("Bonus", inPickup.transform.position);
				break;
			
				case SurfingPickupInfo.Type.kFloaterEnd:	
					mPlayer.SetState(Player.State.kSurfing);	
					mWave.pickupManager.OnBonusFinished();
					mTiltGoalGui.Hide();
				
					StartCoroutine(ReleaseParticle(mPickupParticle, inPickup.transform.position));
					
					if (HandleFloaterEnd != null)
					{
						HandleFloaterEnd();
					}
				
					NoSoundManager.sInstance.Play("Bonus", inPickup.transform.position);
				break;
			
				case SurfingPickupInfo.Type.kFloaterCoin:
				break;
			
				case SurfingPickupInfo.Type.kFree:	
					mWave.SetMagnetic(true);
					
					// The countdown length comes from the free surf upgrade level and falls by one
					// per distance message.
					mMagneticCount 				= (int)Config.kUpgradeMagneticCounts[Config.sFreeSurfLevel];	
				
					mFreeText.SetText(mMagneticCount.ToString() + "m");
				
					mFreeRenderer.enabled 		= true;
					
					StartCoroutine(ReleaseParticle(mPickupParticle, inPickup.transform.position));
				
					mWave.pickupManager.OnBonusFinished();
				
					NoSoundManager.sInstance.Play("Bonus", inPickup.transform.position);
				break;
				
				case SurfingPickupInfo.Type.kLargeCoin:
				
					mCoinIconRenderer.enabled 	= true;
				
					mBonusCoins.renderer.enabled= true;
				
					// The weighted card index picks the coin value from Config, and the deck is
					// shuffled after every draw.
					int coinValue 				= (int)Config.kLargeCoinCardValue[mLargeCoinDeck.GetCard(true)];
				
					mBonusCoins.SetText(coinValue.ToString());
				
					AddToCoins(coinValue);
				
					mLargeCoinDeck.Shuffle();
				
					// HideBonusCoins is invoked by name, so renaming the method stops the
					// two-second hide.
					Invoke("HideBonusCoins", 2);
				
					AddToBonusCount(1);
				
					StartCoroutine(ReleaseParticle(mPickupParticle, inPickup.transform.position));
				
					mWave.pickupManager.OnBonusFinished();
				
					NoSoundManager.sInstance.Play("Bonus", inPickup.transform.position);
					
					NoSoundManager.sInstance.Play("Coin", inPickup.transform.position);
				
				break;
			
				case SurfingPickupInfo.Type.kPowerTurn:
					
					StartCoroutine(ReleaseParticle(mPickupParticle, inPickup.transform.position));
				
					StartCoroutine(SplashBonusSlow());
				
					// OnBonusFinished is invoked by name three seconds later.
					Invoke("OnBonusFinished", 3);				
					
					mPlayer.SetState(Player.State.kPowerTurn);
					
					if (HandlePowerTurn != null)
					{
						HandlePowerTurn();
					}
				
					NoSoundManager.sInstance.Play("Bonus", inPickup.transform.position);
				
					NoSoundManager.sInstance.Play("SplashPointRelease");
				break;
		}
		
		inPickup.Deactivate();
	}
	
	private void OnGameMessage(params object[] inArgs)
	{					
		// The first argument must be a Messages value boxed as an int; kPickupsLost also expects
		// an int in the second.
		Surfing.Messages message 			= (Surfing.Messages)(int)inArgs[0];
	
		switch (message)
		{
			case Messages.kAirRotation:
				break;
			
			case Messages.kAirExit:			
				mTimeScaler.StartScaling(0.25f, 1, 0.25f);
				mWave.pickupManager.OnBonusFinished();	
				mAirGui.Hide();
			
				if (HandleAirExit != null)
				{
					HandleAirExit();
				}
				break;
			
			case Messages.kBarrelExit:
				mPlayer.SetState(Player.State.kSurfing);
			
				mWave.SetState(Wave.State.kBreaking);
				mWave.pickupManager.OnBonusFinished();	
			
				StartCoroutine(SplashBonusSlow());
			
				if (HandleBarrelEnd != null)
				{
					HandleBarrelEnd();
				}
			
				NoSoundManager.sInstance.Play("SplashPointRelease");
				break;
			
			case Messages.kBonusMissed:
				mWave.pickupManager.OnBonusMissed();
				break;
			
			case Messages.kBonusFinished:
				mWave.pickupManager.OnBonusFinished();
				break;
			
			case Messages.kDistance:
				
				DecrementMagnetic();
			
				AddToDistance();
				break;
			
			case Messages.kFloaterGoal:
				mPlayer.SetState(Player.State.kSurfing);
				mTiltGoalGui.Hide();
				break;
			
			case Messages.kPickupsLost:
				Debug.Log("Pickups Lost:" + (int)inArgs[1]);
				break;
			
			case Messages.kCoinMissed:
				OnCoinMissed();
				break;
			
			case Messages.kPopup:
				// The only place the surfing state starts, which enables distance and its score.
				mState 					= State.kSurfing;
				mWave.pickupManager.OnPopup();
				break;
			
			case Messages.kPowerTurnGoal:
				mPlayer.SetState(Player.State.kSurfing);
				break;
			
			case Messages.kWipeout:
				Wipeout();
				break;
			
			case Messages.kGameOver:
				mState 					= State.kGameOver;
			
				Debug.Log("GameOver");
			
				// Results reach the results popup through static fields set before the main scene
				// loads.
				ResultsPopup.sIsResultsShow 							= true;
				ResultsPopup.sPoints 									= mScore;
				ResultsPopup.sCoins 									= mCoins;
				ResultsPopup.sDistance									= mDistance;
			
				Loader.sIsFromMainMenu 	= false;
				
				NoLoader.Load("Main", "Loader");
				break;
		}
	}
	
	private void OnSplashBonus(int inPoints, Vector3 inPos)
	{
		AddToScore(inPoints);
		
		mSplashBonusParticle.transform.position 	= inPos;
		mSplashBonusParticle.Play();
		
		NoSoundManager.sInstance.Play("SplashPoint", inPos);
	}
	
	/// <summary>
	/// Moves the system, stops it, waits one frame and plays it again, so each pickup restarts the
	/// effect at the new position.
	/// </summary>
	private IEnumerator ReleaseParticle(ParticleSystem inSystem, Vector3 inPos)
	{
		inSystem.transform.position 	= inPos;
		inSystem.Stop();
				
		yield return null;
				
		inSystem.Play();
	}
	
	/// <summary>
	/// Counts down the shared timer with scaled time; each coin sets it back to one second, so the
	/// pitch resets only after a full second without coins.
	/// </summary>
	private IEnumerator ResetPitch()
	{
		mIsCoinPitchResetRunning 	= true;
		
		while (mCoinPitchResetTime > 0)
		{
			mCoinPitchResetTime 	-= Time.deltaTime;
			
			yield return null;	
		}
		
		mCoinPitchResetTime  		= 0;
		
		mIsCoinPitchResetRunning	= false;
		
		mCoinPitch 					= 1;
	}
	
	/*************************************
	 * Get points from splash with time scale
	 *************************************/
	private IEnumerator SplashBonusSlow()
	{
		// Triggers splash point spawning, waits 0.2 scaled seconds and drops the time scale to
		// 0.1. It then waits 0.1 scaled seconds, about one real second at that scale, before
		// ramping the time scale back to 1.
		if (HandleSpawnSplashPoints != null)
		{
			HandleSpawnSplashPoints();
		}
		
		yield return new WaitForSeconds(0.2f);
		
		Time.timeScale			= 0.1f;
		
		yield return new WaitForSeconds(0.1f);
					
		mTimeScaler.StartScaling(0.1f, 1, 1);
	}
	
	/// <summary>
	/// Drives the wave and player each frame; once the GUI has loaded, the high lines follow the
	/// positions the wave computes.
	/// </summary>
	private void Update()
	{		
		mWave.Update();
		mPlayer.Update();
		
		if (mIsLinesLoaded)
		{
			mHighDistanceTransform.position 	= mWave.highDistancePos;
			mHighScoreTransform.position 		= mWave.highScorePos;
		}
	}
	
	/// <summary>
	/// Leaves the surfing state so distance stops counting, stops any time scaling, notifies
	/// wipeout and splash point listeners, and records the multiplier for the results popup; score,
	/// coins and distance are recorded later by the game-over message.
	/// </summary>
	private void Wipeout()
	{
		mState 								= State.kWipeout;
		mPlayer.SetState(Player.State.kWipeout);
		mWipeoutRenderer.enabled			= true;
		mTimeScaler.Stop();
		
		if (HandleWipeout != null)
		{
			HandleWipeout();
		}
		
		if (HandleSpawnSplashPoints != null)
		{
			HandleSpawnSplashPoints();
		}
		
		NoSoundManager.sInstance.Play("SplashPointRelease");
		
		ResultsPopup.sMultiplier = mMultiplier;
	}
}
