/*
 * Moves a surfer along a wave from tilt input. Each frame UpdateTilt turns the smoothed device
 * tilt into a target point (mLinePoint) on a private copy of the configured face line. Update then
 * slides a lagged point (mFollowPoint) toward that target and, in most states, pins the transform
 * to it. SetState and Update form a state machine for drop-in, surfing, floater goals, power
 * turns, barrel, air jumps and wipeout to game over, reporting events through NoGameManager
 * messages. Awake reads Config.sInstance and Surfing.sInstance, so both must exist before Create
 * is called.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
	//============================================================================
	// enums
	//============================================================================
	public enum State
	{
		kDropIn,
		kSurfing,
		kFloater,
		/// <summary>
		/// Once in kWipeout, SetState ignores every request except kGameOver.
		/// </summary>
		kWipeout,
		kGameOver,
		kBarrel,
		kAir,
		kPowerTurn
	}
	
	/// <summary>
	/// Quadrant of the look-at forward vector in the x/y plane; kNone marks "no sample yet" after
	/// entering the air.
	/// </summary>
	enum AirSector
	{
		kNone,
		kNW,
		kSW,
		kSE,
		kNE,
	}
	
	/// <summary>
	/// Spin direction, latched at the first move between neighbouring quadrants during a jump.
	/// </summary>
	enum AirRotDir
	{
		kNone,
		kCW,
		kCCW
	}

	//============================================================================
	// defines
	//============================================================================

	private const float kPopupDelay = 1.5f;
	/// <summary>
	/// WaitForSeconds uses scaled time, so this counts at the current time scale.
	/// </summary>
	private const float kWipeoutTime = 0.4f;
	/// <summary>
	/// Waited after kGameOver sets Time.timeScale to 0.1, so 0.4 scaled seconds is about 4 real
	/// seconds.
	/// </summary>
	private const float kWipeoutPause = 0.4f;
	
	//============================================================================
	// member variables
	//============================================================================
	
	private AirSector mAirSector;
	private AirSector mStartAirSector;
	private AirRotDir mAirRotDir;
	private bool mIsPopupReady;
	private bool mIsBarrelEntered;
	private float mAirVel;
	private float mAirHeight;
	private float mScreenX;
	private float mGoalX;
	private float mGoalMin;
	private float mGoalMax;
	private float mGoalTime;
	/// <summary>
	/// Time spent inside the floater goal window. It is not cleared when the surfer leaves the
	/// window, so separate visits add up.
	/// </summary>
	private float mGoalTimeInRadius;
	/// <summary>
	/// Smoothing rate for both tilt and the follow point. It is set by OnLevelChange or the lag
	/// setter; while it is zero, neither moves.
	/// </summary>
	private float mInputLag;
	/// <summary>
	/// Eases from 0 to 1 over the first second (LagInitialInput) and scales follow-point motion.
	/// </summary>
	private float mInputLagMultiplier;
	private float mWipeoutTime;
	private float mLineDis;
	/// <summary>
	/// Kept at 10% and 90% of the line length; UpdateTilt clamps the target point between them.
	/// </summary>
	private float mLineDisMin;
	private float mLineDisMax;
	/// <summary>
	/// Follow-point speed along the line in units per second, from the change in distance this
	/// frame.
	/// </summary>
	private float mLineVel;
	private float mVelMag;
	private int mSpriteId;

	private NoLine mLine;
	/// <summary>
	/// Target point on mLine, placed directly from tilt.
	/// </summary>
	private NoLinePoint mLinePoint;
	/// <summary>
	/// Lagged point that chases mLinePoint; its position drives the transform.
	/// </summary>
	private NoLinePoint mFollowPoint;
	/// <summary>
	/// Point on the configured game line at the player's path percent; mLine is shifted to start
	/// there.
	/// </summary>
	private NoLinePoint mGameLinePoint;
	private Rigidbody mRigidbody;
	private State mState;
	private Transform mLookAt;
	private Transform mTransform;
	private NoTilt mTiltBehavior;
	
	private Vector3 mInputPos;
	private Vector3 mLastPos;
	private Vector3 mLastLookAtForward;
	private Vector3 mTilt;

	private Vector3 mVelVector;

	//============================================================================
	// member functions
	//============================================================================
	
	//----------------------------------------------------------------------------
	public static Player Create ()
	{
		GameObject go = new GameObject ("Player");
		Player player = go.AddComponent<Player> ();

		return player;
	}
	
	//----------------------------------------------------------------------------
	private void Awake ()
	{
		mWipeoutTime = 0.0f;

		mTransform = gameObject.transform;
		mRigidbody = gameObject.AddComponent<Rigidbody> ();
		// Kinematic, so physics never moves the player; its position is set by code only.
		mRigidbody.isKinematic = true;

		GameObject go = new GameObject ("LookAt");
		mLookAt = go.transform;
		mLookAt.parent = mTransform;

		mLine = NoLine.Create ("PlayerLine", Config.sInstance.mFaceLine.points);
		mLinePoint = NoLinePoint.Create ("PlayerLinePoint", mLine);
		mFollowPoint = NoLinePoint.Create ("PlayerFollowPoint", mLine);
		mGameLinePoint = NoLinePoint.Create ("PlayerWavePathPoint", Config.sInstance.mGameLine);
		mGameLinePoint.TranslateAlongLine (mGameLinePoint.line.distance * Surfing.sInstance.mConfig.mPlayerGamePathPercent);

		// Shifts the whole player line by the gap between its own position and the game-path
		// point, anchoring it there.
		mLine.transform.Translate (mGameLinePoint.transform.position - mLine.transform.position);
		mLineDisMin = mLine.distance * 0.1f;
		mLineDisMax = mLine.distance * 0.9f;

		mTiltBehavior = gameObject.AddComponent<NoTilt> ();

		mScreenX = 0.5f;
		mGoalX = 0.5f;
		mGoalMin = mGoalX - 0.25f;
		mGoalMax = mGoalX + 0.25f;
		
		Surfing.sInstance.HandleLevelChange += OnLevelChange;

		// mState defaults to kDropIn (not kWipeout), so the guard passes and the drop-in start
		// positions are applied.
		SetState (State.kDropIn);

		StartCoroutine (DelayPopup ());
		StartCoroutine (LagInitialInput ());
	}
	
	//----------------------------------------------------------------------------
	private void AirRotationCheck ()
	{
		// Sector test uses signs only, so x or y equal to 0 counts as east or north. Clockwise
		// order is SW, NW, NE, SE.
		Vector3 forward = mLookAt.forward;
		AirSector lastAirSector = mAirSector;
		if (forward.y < 0.0f)
		{
			if (forward.x < 0.0f)
			{
				mAirSector = AirSector.kSW;
			}
			else
			{
				mAirSector = AirSector.kSE;
			}
		}
		else
		{
			if (forward.x < 0.0f)
			{
				mAirSector = AirSector.kNW;
			}
			else
			{
				mAirSector = AirSector.kNE;
			}
		}
		
		// First sample after SetState(kAir) reset the sector to kNone; that sector becomes the
		// start.
		if (lastAirSector == AirSector.kNone)
		{
			mStartAirSector = mAirSector;
		}
		
		// Direction is latched once, from the first step into a neighbour. A jump between opposite
		// quadrants latches nothing.
		if (mAirRotDir == AirRotDir.kNone)
		{
			switch (mAirSector)
			{
			case AirSector.kNW:
				if (lastAirSector == AirSector.kSW)
				{
					mAirRotDir = AirRotDir.kCW;
				}
				else if (lastAirSector == AirSector.kNE)
				{
					mAirRotDir = AirRotDir.kCCW;
				}
				break;
			
			case AirSector.kSW:
				if (lastAirSector == AirSector.kSE)
				{
					mAirRotDir = AirRotDir.kCW;
				}
				else if (lastAirSector == AirSector.kNW)
				{
					mAirRotDir = AirRotDir.kCCW;
				}
				break;
			
			case AirSector.kSE:
				if (lastAirSector == AirSector.kNE)
				{
					mAirRotDir = AirRotDir.kCW;
				}
				else if (lastAirSector == AirSector.kSW)
				{
					mAirRotDir = AirRotDir.kCCW;
				}
				break;
			
			case AirSector.kNE:
				if (lastAirSector == AirSector.kNW)
				{
					mAirRotDir = AirRotDir.kCW;
				}
				else if (lastAirSector == AirSector.kSE)
				{
					mAirRotDir = AirRotDir.kCCW;
				}
				break;
			}
		}
		
		bool achieved = false;
		// Fires when the spin re-enters the start sector from the neighbour before it in the
		// latched direction. For example, starting in NE with kCW latched, entering NE from NW
		// sends kAirRotation.
		if (mAirSector == mStartAirSector && lastAirSector != mAirSector)
		{
			if (mAirRotDir == AirRotDir.kCW)
			{
				switch (mAirSector)
				{
				case AirSector.kNW:
					if (lastAirSector == AirSector.kSW)
					{
						achieved = true;
					}
					break;
				
				case AirSector.kSW:
					if (lastAirSector == AirSector.kSE)
					{
						achieved = true;
					}
					break;
				
				case AirSector.kSE:
					if (lastAirSector == AirSector.kNE)
					{
						achieved = true;
					}
					break;
				
				case AirSector.kNE:
					if (lastAirSector == AirSector.kNW)
					{
						achieved = true;
					}
					break;
				}
			}
			else if (mAirRotDir == AirRotDir.kCCW)
			{
				switch (mAirSector)
				{
				case AirSector.kNW:
					if (lastAirSector == AirSector.kNE)
					{
						achieved = true;
					}
					break;
				
				case AirSector.kSW:
					if (lastAirSector == AirSector.kNW)
					{
						achieved = true;
					}
					break;
				
				case AirSector.kSE:
					if (lastAirSector == AirSector.kSW)
					{
						achieved = true;
					}
					break;
				
				case AirSector.kNE:
					if (lastAirSector == AirSector.kSE)
					{
						achieved = true;
					}
					break;
				}
			}
			
			if (achieved == true)
			{
				NoGameManager.sInstance.FireGameMessage (Surfing.Messages.kAirRotation);
			}
		}
	}
	
	//----------------------------------------------------------------------------
	private IEnumerator DelayPopup ()
	{
		yield return new WaitForSeconds (kPopupDelay);
		mIsPopupReady = true;
	}
	
	//----------------------------------------------------------------------------
	IEnumerator LagInitialInput ()
	{
		float time = 0.0f;
		// time grows by scaled deltaTime, so the ramp lasts about one scaled second. The last
		// value written is for a time just under 1.
		while (time < 1.0f)
		{
			mInputLagMultiplier = Mathfx.Hermite (0.0f, 1.0f, time);
			time += Time.deltaTime;
			yield return null;
		}
	}
	
	//----------------------------------------------------------------------------
	private void OnLevelChange (params object [] inArgs)
	{
		// inArgs[0] must be a boxed int or the cast throws. The level is divided by 8: level 4
		// gives per 0.5, halfway along range.distance above range.min; levels above 8 go past it.
		float per = ((int)inArgs [0] / 8.0f);
		NoRange range = Config.kLevelInputLag;
		mInputLag = range.min + per * range.distance;
	}
	
	//----------------------------------------------------------------------------
	private void SetRandomGoalPos ()
	{
		// screenX comes from the tilt clamped to [-1, 1], and the new goal is at least 0.5 away
		// from it. For example, screenX -0.8 gives dir1 -1.3, so the goal is drawn from [-0.3, 1].
		// Inside ±0.5, a coin flip picks the side.
		float min = 0.5f;
		float dir1 = mScreenX - min;
		float dir2 = mScreenX + min;
		
		if (dir1 < -1.0f)
		{
			mGoalX = Random.Range (mScreenX + min, 1.0f);
		}
		else if (dir2 > 1.0f)
		{
			mGoalX = Random.Range (mScreenX - min, -1.0f);
		}
		else
		{
			if (Random.Range (0.0f, 1.0f) < 0.5f)
			{
				mGoalX = Random.Range (mScreenX + min, 1.0f);
			}
			else
			{
				mGoalX = Random.Range (mScreenX - min, -1.0f);
			}
		}
		
		// The goal window is ±0.25 around mGoalX; Update's floater case tests screenX against it.
		mGoalMin = mGoalX - 0.25f;
		mGoalMax = mGoalX + 0.25f;
	}
	
	//----------------------------------------------------------------------------
	private void SetSideGoalPos ()
	{
		// The goal is the screen edge in the configured wave direction; with kRight the window is
		// [0.75, 1.25].
		if (Config.sInstance.mDir == Config.Dir.kRight)
		{
			mGoalX = 1.0f;
		}
		else
		{
			mGoalX = -1.0f;
		}
		
		mGoalMin = mGoalX - 0.25f;
		mGoalMax = mGoalX + 0.25f;
	}
	
	//----------------------------------------------------------------------------
	public void SetState (State inState)
	{
		if (mState == State.kWipeout && inState != State.kGameOver)
		{
			return;
		}
		
		// No same-state check, so calling again with the current state reruns its setup (timers,
		// resets, coroutines).
		mState = inState;
		switch (inState)
		{
		case State.kAir:
			// Takeoff height, used as the landing level. 8 is the upward launch speed in units per
			// second.
			mAirHeight = mTransform.position.y;
			mAirVel = 8.0f;
			mAirSector = AirSector.kNone;
			mAirRotDir = AirRotDir.kNone;
			break;
		
		case State.kBarrel:
			mIsBarrelEntered = false;
			break;
		
		case State.kDropIn:
			mFollowPoint.Reset ();
			mLinePoint.Reset ();
			
			// Both points are reset, then moved to the same start fraction, so drop-in starts with
			// no gap between target and follower.
			mLinePoint.TranslateAlongLine (mLine.distance * Config.sInstance.mPlayerDropInStartPercent);
			mFollowPoint.TranslateAlongLine (mFollowPoint.line.distance * Config.sInstance.mPlayerDropInStartPercent);
			break;
		
		case State.kSurfing:
			break;
		
		case State.kFloater:
			mGoalTime = Random.Range (3.0f, 5.0f);
			break;
		
		case State.kPowerTurn:
			SetSideGoalPos ();
			mGoalTime = 2.0f;
			break;

		case State.kWipeout:
			StartCoroutine (WipeoutTime ());
			break;
		
		case State.kGameOver:
			// Slow motion for the pause; WipeoutPause restores 1.0.
			Time.timeScale = 0.1f;
			StartCoroutine (WipeoutPause ());
			break;
		
		default:
			break;
		}
	}

	//----------------------------------------------------------------------------
	public void Update ()
	{
		bool inGoal = false;
		bool floaterSuccess = false;
		bool outOfTime = false;

		// Runs first so the follow point chases this frame's target.
		UpdateTilt ();
		
		if (mState != State.kAir)
		{
			// Lerp from 0 gives gap × clamp01(t). With mInputLag 5, a 0.02 s frame and a
			// multiplier of 1, t is 0.1, so the follower closes 10% of the gap. It is frozen while
			// airborne.
			mFollowPoint.TranslateAlongLine (Mathf.Lerp (0.0f, mLinePoint.distance - mFollowPoint.distance, mInputLag * Time.deltaTime * mInputLagMultiplier));
		}
		
		switch (mState)
		{
		case State.kAir:
			// Plain gravity integration. At 8 units/s up and gravity -9.81, the peak comes after
			// about 0.82 s.
			mAirVel += Physics.gravity.y * Time.deltaTime;
			mTransform.Translate (0.0f, mAirVel * Time.deltaTime, 0.0f);
			
			// Landing snaps back to the takeoff height exactly before returning to surfing.
			if (mTransform.position.y < mAirHeight)
			{
				mTransform.Translate (0.0f, mAirHeight - mTransform.position.y, 0.0f);
				NoGameManager.sInstance.FireGameMessage (Surfing.Messages.kAirExit);
				SetState (State.kSurfing);
			}
			
			break;

		case State.kBarrel:
			mTransform.position = mFollowPoint.pos;
			if (mIsBarrelEntered == false)
			{
				// Entry is when the barrel's distance drops below the player's game-path distance.
				// Nothing here leaves kBarrel, so the exit message is sent every frame while the
				// barrel is behind.
				if (Surfing.sInstance.barrel.distance < mGameLinePoint.distance)
				{
					mIsBarrelEntered = true;
				}
			}
			else
			{
				if (mIsBarrelEntered == true && Surfing.sInstance.barrel.distance > mGameLinePoint.distance)
				{
					NoGameManager.sInstance.FireGameMessage (Surfing.Messages.kBarrelExit);
				}
			}
			break;
		
		case State.kDropIn:
			mTransform.position = mFollowPoint.pos;
			// mIsPopupReady turns true 1.5 s after Awake (DelayPopup).
			if (mIsPopupReady == true)
			{
				NoGameManager.sInstance.FireGameMessage (Surfing.Messages.kPopup);
				SetState (State.kSurfing);
			}
			break;
		
		case State.kSurfing:
			mTransform.position = mFollowPoint.pos;
			
			break;
		
		case State.kFloater:
			mTransform.position = mFollowPoint.pos;
			
			mGoalTime -= Time.deltaTime;
			if (mGoalTime < 0.0f)
			{
				outOfTime = true;
			}
				
			// Success needs more than 1 s in the window in total. If time runs out while the
			// surfer is inside the window, it still counts as a goal, not a wipeout.
			if (mScreenX >= mGoalMin && mScreenX <= mGoalMax)
			{
				inGoal = true;
				mGoalTimeInRadius += Time.deltaTime;
				if (mGoalTimeInRadius > 1.0f)
				{
					floaterSuccess = true;
				}
			}
			
			if (floaterSuccess == true || outOfTime == true)
			{
				if (outOfTime == true && floaterSuccess == false && inGoal == false)
				{
					NoGameManager.sInstance.FireGameMessage (Surfing.Messages.kWipeout);
				}
				else
				{
					// On success the timer, the accumulated time and the goal position are all
					// renewed, so the floater continues with a fresh goal.
					mGoalTimeInRadius = 0.0f;
					mGoalTime = Random.Range (3.0f, 5.0f);
					NoGameManager.sInstance.FireGameMessage (Surfing.Messages.kFloaterGoal);
					SetRandomGoalPos ();
				}
			}
			
			
			break;
		
		case State.kPowerTurn:
			mTransform.position = mFollowPoint.pos;
			
			mGoalTime -= Time.deltaTime;
			// Nothing here resets mGoalTime or the state, so kPowerTurnGoal repeats every frame
			// after the 2 s are up.
			if (mGoalTime <= 0.0f)
			{
				NoGameManager.sInstance.FireGameMessage (Surfing.Messages.kPowerTurnGoal);
			}
			break;

		case State.kWipeout:
			break;
		
		case State.kGameOver:
			break;
		}

		mVelVector = Vector3.Normalize (mTransform.position - mLastPos);
		// Speed in units per second from this frame's displacement; mVelVector is its unit
		// direction.
		mVelMag = Vector3.Distance (mTransform.position, mLastPos) * (1.0f / Time.deltaTime);
		mLastPos = mTransform.position;

		mLineVel = (mFollowPoint.distance - mLineDis) * (1.0f / Time.deltaTime);
		mLineDis = mFollowPoint.distance;
	}
	
	//----------------------------------------------------------------------------
	private void UpdateTilt ()
	{
		Vector3 acceleration = mTiltBehavior.acceleration;
		// Mirrors tilt for right-moving waves so the same lean gives the same on-screen result.
		if (Config.sInstance.mDir == Config.Dir.kRight)
		{
			acceleration.x *= -1.0f;
		}
		
		switch (mState)
		{
		case State.kWipeout:
		case State.kGameOver:
		case State.kAir:
			acceleration.x *= Config.sTiltSensitivity;
			acceleration.x = Mathf.Clamp (acceleration.x, -1.0f, 1.0f);
			// In these states only the tilt value is smoothed; the target point is left where it
			// was.
			mTilt.x = Mathf.Lerp (mTilt.x, acceleration.x, mInputLag * Time.deltaTime);
			break;		
		
		case State.kFloater:
			acceleration.x *= Config.sTiltSensitivity;
			acceleration.x = Mathf.Clamp (acceleration.x, -1.0f, 1.0f);
			mTilt.x = Mathf.Lerp (mTilt.x, acceleration.x, mInputLag * Time.deltaTime);
			
			mScreenX = mTilt.x;
			
			float dist = mLinePoint.distance;
			// During a floater the target is pushed to the 90% mark and the tilt drives only
			// screenX.
			mLinePoint.TranslateAlongLine (mLineDisMax - dist);
			break;
		
		case State.kDropIn:
		case State.kSurfing:
		case State.kBarrel:
		case State.kPowerTurn:
			// Reset and then translate makes the following move absolute from the line start.
			mLinePoint.Reset ();
			
			acceleration.x *= Config.sTiltSensitivity;
			acceleration.x = Mathf.Clamp (acceleration.x, -1.0f, 1.0f);
			mTilt.x = Mathf.Lerp (mTilt.x, acceleration.x, mInputLag * Time.deltaTime);
			
			// Tilt -1 maps to the line end, 0 to the middle and +1 to the start. For example, on a
			// 20-long line a tilt of 0.9 gives 20 − 1.9×0.5×20 = 1, below the minimum of 2, so the
			// lines below move it up to 2.
			mLinePoint.TranslateAlongLine (mLine.distance - (mTilt.x + 1.0f) * 0.5f * mLine.distance);

			mScreenX = mTilt.x;
			dist = mLinePoint.distance;
			if (dist < mLineDisMin)
			{
				mLinePoint.TranslateAlongLine (mLineDisMin - dist);
			}
			else 
			if (dist > mLineDisMax)
			{
				mLinePoint.TranslateAlongLine (mLineDisMax - dist);
			}
			
			break;
		}
	}
	
	//----------------------------------------------------------------------------
	private IEnumerator WipeoutTime ()
	{		
		yield return new WaitForSeconds (kWipeoutTime);
		// Allowed by SetState's wipeout guard because the target state is kGameOver.
		SetState (State.kGameOver);
	}
	
	//----------------------------------------------------------------------------
	private IEnumerator WipeoutPause ()
	{		
		yield return new WaitForSeconds (kWipeoutPause);
		// Sent only after the slow-motion pause ends; the time scale is restored afterwards.
		NoGameManager.sInstance.FireGameMessage (Surfing.Messages.kGameOver);
		Time.timeScale = 1.0f;
	}
	
	//============================================================================
	// property functions
	//============================================================================
	
	//----------------------------------------------------------------------------
	public float distance 
	{
		get { return mFollowPoint.distance; }
	}
	
	//----------------------------------------------------------------------------
	public float screenX 
	{
		get { return mScreenX; }
	}
	
	//----------------------------------------------------------------------------
	public float goalX 
	{
		get { return mGoalX; }
	}
	
	//----------------------------------------------------------------------------
	public float goalDistance
	{
		// Distance of the tilt-driven target, unlike distance, which reports the lagged follower.
		get { return mLinePoint.distance; }
	}
	
	//----------------------------------------------------------------------------
	public float lag 
	{
		set { mInputLag = value; }
	}
	
	//----------------------------------------------------------------------------
	public float lineVel
	{
		get {return mLineVel;}
	}

	//----------------------------------------------------------------------------
	public float linePercent
	{
		// Fraction of the player line covered by the follower, 0 at the start and 1 at the end.
		get { return mFollowPoint.distance / mFollowPoint.line.distance;}
	}
	
	//----------------------------------------------------------------------------
	public float tilt
	{
		get { return mTilt.x;}
	}
	
	//----------------------------------------------------------------------------
	public float velMagnitude
	{
		get { return mVelMag;}
	}
	
	//----------------------------------------------------------------------------
	public NoLine line
	{
		get { return mLine;}
	}

	//----------------------------------------------------------------------------
	public Vector3 normal 
	{
		get { return mFollowPoint.GetNormal (Vector3.forward);}
	}
	
	//----------------------------------------------------------------------------
	public Vector3 wavePathPos
	{
		get {return mGameLinePoint.pos;}
	}
	
	//----------------------------------------------------------------------------
	public Vector3 linePointPos
	{
		get {return mLinePoint.pos;}
	}
	
	//----------------------------------------------------------------------------
	public Vector3 velVector
	{
		get {return mVelVector;}
	}
	
	//----------------------------------------------------------------------------
	public Vector3 pos 
	{
		get {return mTransform.position;}
	}
}
