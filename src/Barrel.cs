/*
 * Runs a barrel as a point on the game line in a four-state cycle. StartBarreling puts it at the
 * line's end and advances it to a goal distance. It then stays active for a random time, recedes
 * back to the end and goes inactive. HandleBarrelReceding fires once as each recession begins.
 * Splash particles and a looping splash sound run from StartBarreling until the barrel is back,
 * and every frame the splash sits 11 units further along the line than the barrel.
 */
using UnityEngine;
using System.Collections;


public class Barrel : MonoBehaviour
{

	const float kBarrelSplashMultiplier = 0.75f;

    [System.NonSerialized] public static float sAdvanceSpeed = 10; // Meters per Second
    [System.NonSerialized] public static float sRecedeSpeed = 2.5f; // Meters per Second

    public delegate void OnBarrelAction();
	public event OnBarrelAction HandleBarrelReceding;

    public enum State
    {
        kInactive,
        kAdvancing,
        kActive,
        kReceding
    }

	private bool mIsPlayingSound;

    private float mActiveTime;
    private float mTime;
    private float mGoalDistance;
    private float mLineDistance;

    private NoLinePoint mLinePoint;
	private NoLinePoint mBarrelSplashLinePoint;
    private NoRange mRange;
    private NoRange mTimeRange;
	private NoRange mSplashSoundRange;

    private State mState;

	private Transform mBarrelSplashTransform;
	private Transform mSoundTransform;

	private NoWarble mWarble;
	
	#region - Properties -

    public float distance
    {
        get { return mLinePoint.distance; }
    }
    /// <summary>
    /// This is 0 at the line's end and rises as the barrel advances: with a 100-unit line and a
    /// goal of 40 it reaches 0.6 at the goal, matching kUpgradeBarrelDepthPercent[0].
    /// </summary>
    public float percent
    {
        get { return 1 - (mLinePoint.distance / mLineDistance); }
    }

    public State state
    {
        get { return mState; }
    }

    public Vector3 pos
    {
        get { return mLinePoint.pos; }
    }

	public NoWarble warble
	{
		get { return mWarble; }
	}

	public WaveWarbleRanges warbleRanges
	{
		// Copies width, height and base height into the shared warble; OnLevelChange overwrites
		// the same fields.
		set
		{
			mWarble.widthRange = value.mWidthRange;
			mWarble.heightRange = value.mHeightRange;
			mWarble.baseHeight = value.mBaseHeight;
		}
	}

    #endregion

    #region - Creation -

    public static Barrel Create()
    {
        GameObject gameObject = new GameObject("Barrel");
        return gameObject.AddComponent<Barrel>();
    }

    #endregion

    #region - MonoBehaviour Interface -

    void Awake()
    {
        mState = State.kInactive;

        mTimeRange = new NoRange(0, 1);

        mLinePoint = gameObject.AddComponent<NoLinePoint>();
        mLinePoint.line = Config.sInstance.mGameLine;
        // Parks the point at the line's end, where an inactive barrel sits.
        mLinePoint.TranslateAlongLine(mLinePoint.line.distance);
        mLineDistance = mLinePoint.line.distance;

		mWarble = new NoWarble(new NoRange(1, 1), new NoRange(1, 1), 0);

        mTimeRange = Config.kUpgradeBarrelTimes[Config.sBarrelLevel];
        // sBarrelLevel must be a valid index into both upgrade arrays. Example: a 100-unit line at
        // level 0 gives 100 - 100 * 0.6 = 40, so the barrel advances 60 units.
        mGoalDistance = mLinePoint.line.distance - (mLinePoint.line.distance * Config.kUpgradeBarrelDepthPercent[Config.sBarrelLevel]);

		mBarrelSplashLinePoint = NoLinePoint.Create("BarrelSplashLinePoint", mLinePoint.line);
		mBarrelSplashLinePoint.TranslateAlongLine(mLinePoint.line.distance);
		// A root object named BarrelSplash must exist, or reading .transform throws.
		mBarrelSplashTransform = GameObject.Find ("/BarrelSplash").transform;
		mBarrelSplashTransform.position = mBarrelSplashLinePoint.pos;
		mBarrelSplashTransform.GetComponent<ParticleSystem>().Stop ();
		// Mirrors the splash texture horizontally when the wave runs left.
		if(Config.sInstance.mDir == Config.Dir.kLeft)
		{
			mBarrelSplashTransform.renderer.material.mainTextureScale = new Vector2(-1, 1);
		}

		mSplashSoundRange = new NoRange(.25f, 1);

		Surfing.sInstance.HandleLevelChange += OnLevelChange;
    }
	/// <summary>
	/// Must be called after Awake, because it parents the sound under the splash transform that
	/// Awake looks up.
	/// </summary>
	public void InitSound()
	{
		mSoundTransform = NoSoundManager.sInstance.GetTransform("BarrelSplash");
		mSoundTransform.parent = mBarrelSplashTransform;
		mSoundTransform.position = mBarrelSplashTransform.position;
	}

	void OnLevelChange ( params object[] inArgs )
	{
		// The first argument must be an int level index within kLevelBarrelWarbles.
		WaveWarbleRanges ranges = Config.kLevelBarrelWarbles [(int)inArgs[0]];
		mWarble.baseHeight = ranges.mBaseHeight;
		mWarble.heightRange = ranges.mHeightRange;
		mWarble.widthRange = ranges.mWidthRange;
	}

	/// <summary>
	/// Plays the splash sound after each random delay drawn from mSplashSoundRange while
	/// mIsPlayingSound holds. The flag is tested before each wait, so one more sound can follow
	/// after it is cleared.
	/// </summary>
	IEnumerator PlaySplashSound(){
		while(mIsPlayingSound){
			yield return new WaitForSeconds(mSplashSoundRange.GetRandomFloat());
			NoSoundManager.sInstance.Play("BarrelSplash");
		}
	}
    
    #endregion

    #region - Interface -

    public void StartBarreling()
    {
        mTime = 0;
        mState = State.kAdvancing;

        mActiveTime = mTimeRange.GetRandomFloat();

        mLinePoint.TranslateAlongLine(mLinePoint.line.distance);
		mBarrelSplashTransform.GetComponent<ParticleSystem>().Play ();
		mIsPlayingSound = true;
		// Ends any earlier sound loop, so restarting mid-cycle leaves only one loop running.
		StopAllCoroutines();
		StartCoroutine(PlaySplashSound());
    }
    
    #endregion

    #region - Update -

    void Update()
    {
        switch (mState)
        {
            case State.kInactive:
                break;
            case State.kAdvancing:
                mLinePoint.TranslateAlongLine(-sAdvanceSpeed * Time.deltaTime);
                if (mLinePoint.distance <= mGoalDistance) 
				{
                    mTime = 0;
                    mState = State.kActive;
                }
                break;
            case State.kActive:
                mTime += Time.deltaTime;
                // mActiveTime is in seconds and is drawn once per run from the upgrade time range.
                if (mTime > mActiveTime)
                {
                    mState = State.kReceding;
					if (HandleBarrelReceding != null)
					{
						HandleBarrelReceding();
					}
				}
                break;
            case State.kReceding:
                mLinePoint.TranslateAlongLine(sRecedeSpeed * Time.deltaTime);
                // Only this transition stops the particles and ends the sound loop.
                if (mLinePoint.isAtEnd)
				{
                    mState = State.kInactive;
					mBarrelSplashTransform.GetComponent<ParticleSystem>().Stop ();
					mIsPlayingSound = false;
				}
                break;
        }

		switch (mState)
		{
			case State.kInactive:
			break;
			case State.kAdvancing:
			case State.kActive:
			case State.kReceding:
			// Like CrossSection, it resets before translating, so the 11-unit offset is taken from
			// the barrel's current distance each frame instead of adding onto the last position.
			mBarrelSplashLinePoint.Reset();
			mBarrelSplashLinePoint.TranslateAlongLine(mLinePoint.distance + 11f);
			mBarrelSplashTransform.position = mBarrelSplashLinePoint.pos;
			break;
		}
    }
    
    #endregion

}
