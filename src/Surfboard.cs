/*
 * Drives the pose of a surfboard model by following the player's position and surface normal each
 * frame and turning three nested child transforms (Yaw, then Pitch, then Roll) toward a target
 * angle set held in mRotation. In normal riding the angles ease toward values derived from how far
 * the player's distance lags its goal distance. Power turns, floaters, air and air exit are
 * triggered by events from the Surfing singleton; each eases over a fixed time from a start pose
 * to a goal pose and then moves to the next state. A wipeout hands the board to the physics
 * engine, and Update stops driving it from then on.
 */
using UnityEngine;

public class Surfboard : MonoBehaviour
{
	private const float kAirExitTime = 1.0f;
	
	private const float kPowerTurnPitch = -30.0f;
	private const float kPowerTurnYaw = -120.0f;
	private const float kPowerTurnRoll = 45.0f;
	
	private const float kFloaterPitch = -35.0f;
	private const float kFloaterYaw = 30.0f;
	private const float kFloaterRoll = -70.0f;
	
	private const float kFloaterStartTime = 1.0f;
	private const float kFloaterEndTime = 0.5f;
	
	public const float kPowerTurnStartTime = 0.5f;
	public const float kPowerTurnHoldTime = 0.5f;
	public const float kPowerTurnEndTime = 1.0f;
	
	private static float sNormalLerp = 8.0f;
	private static float sRotationLerp = 10.0f;
	
	private static float sPitchStart = -2.0f;
	private static float sYawStart = 5.0f;
	private static float sLineOffset = 0.1f;
	
	private enum State {
		kNormal,
		
		kPowerTurnStart,
		kPowerTurnHold,
		kPowerTurnEnd,
		
		kFloaterStart,
		kFloaterHold,
		kFloaterEnd,
		
		kAir,
		kAirExit,
		kWipeout
	}
	
	private AudioSource mAudioSource = null;
	
	private static readonly float kWipeoutForce = 5.0f;
	private static readonly NoRange kWipeoutYawForce = new NoRange(-10.0f, 10.0f);
	private static readonly NoRange kWipeoutPitchForce = new NoRange(-10.0f, -30.0f);
	private static readonly NoRange kWipeoutRollForce = new NoRange(-10.0f, 10.0f);
	
	private float mAirTiltZero = 0.0f;
	private float mAirTiltRightDis = 0.0f;
	private float mAirTiltLeftDis = 0.0f;
	
	private float mPitchMax = 0.0f;
	private float mYawMax = 0.0f;
	private float mRollMax = 0.0f;
	
	private float mFloaterPitch = 0.0f;
	private float mFloaterYaw = 0.0f;
	private float mFloaterRoll = 0.0f;
	
	private float mFloaterHoldRollBase = 0.0f;
	
	private float mPowerTurnPitch = 0.0f;
	private float mPowerTurnYaw = 0.0f;
	private float mPowerTurnRoll = 0.0f;
	
	private float mBonusTime = 0.0f;
	
	private float mLastNormalDis = 0.0f;
	private float mYawOffset = 0.0f;
	
	private GameObject mSurfboard = null;
	private Player mPlayer = null;
	private Rigidbody mRigidBody = null;
	private State mState = State.kNormal;
	
	private Transform mTransform = null;
	private Transform mYaw = null;
	private Transform mYawGoal = null;
	private Transform mPitch = null;
	private Transform mPitchGoal = null;
	private Transform mRoll = null;
	private Transform mRollGoal = null;
	private Transform mSoundTransform = null;
	
	private Vector3 mNormal = Vector3.zero;
	private Vector3 mLastNormal = Vector3.zero;
	private Vector3 mRotation = Vector3.zero;
	private Vector3 mRotationStart = Vector3.zero;
	private Vector3 mRotationGoal = Vector3.zero;
	private Vector3 mRotationSnapshot = Vector3.zero;
	
	private WakeRenderer mWakeRenderer = null;
	
	/// <summary>
	/// Current local pitch, yaw and roll in degrees, as last applied to the child transforms.
	/// </summary>
	public Vector3 rotation
	{
		get { return mRotation; }
	}
	
	/// <summary>
	/// Loads the named prefab from the Surfboards resource folder, instantiates it and adds this
	/// component. Awake then runs on the new object, so Surfing.sInstance and Config.sInstance must
	/// already exist.
	/// </summary>
	public static Surfboard LoadSurfboard(string inName)
	{
		GameObject o = Instantiate(Resources.Load("Surfing/Prefabs/Surfboards/" + inName)) as GameObject;
		Surfboard board = o.AddComponent<Surfboard>();
		
		return board;
	}
	
	/// <summary>
	/// Requires children named Yaw, Pitch under Yaw, Roll under Pitch, and Wake under Yaw, plus a
	/// Rigidbody. The body starts kinematic so the board follows the player rather than physics.
	/// </summary>
	void Awake()
	{
		mPlayer = Surfing.sInstance.player;
		mSurfboard = gameObject;
		mTransform = mSurfboard.transform;
		mYaw = mTransform.FindChild("Yaw");
		mPitch = mYaw.FindChild("Pitch");
		mRoll = mPitch.FindChild("Roll");
		mRigidBody = mSurfboard.GetComponent<Rigidbody>();
		
		mRigidBody.isKinematic = true;
		mPitch.Rotate(sPitchStart, 0, 0);
		
		mRotation = new Vector3();
		mRotationGoal = new Vector3();
		mRotationStart = new Vector3();
		mRotationSnapshot = new Vector3();
		
		mWakeRenderer = new WakeRenderer(mYaw.FindChild("Wake"));
		
		mState = State.kNormal;
		
		mPowerTurnPitch = kPowerTurnPitch;
		mFloaterPitch = kFloaterPitch;
		
		GameObject o;
		o = new GameObject("SurfboardRendererPitchGoal");
		mPitchGoal = o.transform;
		
		o = new GameObject("SurfboardRendererYawGoal");
		mYawGoal = o.transform;
		
		o = new GameObject("SurfboardRendererRollGoal");
		mRollGoal = o.transform;
		
		// Direction-dependent signs for the trick poses and the resting yaw offset (-5 degrees
		// when riding right, +5 otherwise).
		if(Config.sInstance.mDir == Config.Dir.kRight)
		{
			mPowerTurnYaw = kPowerTurnYaw;
			mPowerTurnRoll = kPowerTurnRoll;
			
			mFloaterYaw = kFloaterYaw;
			mFloaterRoll = kFloaterRoll;
			
			mYawOffset = sYawStart * -1;
		}
		else
		{
			mPowerTurnYaw = 120;
			mPowerTurnRoll = -45;
			
			mFloaterYaw = kPowerTurnPitch;
			mFloaterRoll = 70;
			
			mYawOffset = sYawStart;
		}
		
		// All trick state changes enter through these subscriptions; the handlers only set state
		// and start or goal poses, and Update does the easing.
		Surfing.sInstance.HandleLevelChange += OnLevelChanged;
		Surfing.sInstance.HandlePowerTurn += OnPowerTurn;
		Surfing.sInstance.HandleFloater += OnFloater;
		Surfing.sInstance.HandleFloaterEnd += OnFloaterEnd;
		Surfing.sInstance.HandleAir += OnAir;
		Surfing.sInstance.HandleAirExit += OnAirExit;
		Surfing.sInstance.HandleWipeout += OnWipeout;
	}
	
	/// <summary>
	/// Steps the wake 60 times with the current steering value and normal before the first Update,
	/// so the wake is already built up when the board first appears.
	/// </summary>
	void Start()
	{
		float inSeconds = 0.5f;
		float wantDis = mPlayer.goalDistance - mPlayer.distance;
		// Same steering value as in Update: the distance gap over half a second, clamped. A gap of
		// 0.25 gives 0.5; a gap of 2 clamps to 1.
		float wantPer = Mathf.Clamp(wantDis / inSeconds, -1.0f, 1.0f);;
		
		if(Config.sInstance.mDir == Config.Dir.kRight) mNormal = -mPlayer.normal;
		else mNormal = mPlayer.normal;
		
		for(int index = 0; index < 60; ++index)
		{
			mWakeRenderer.Update(wantPer, mNormal);
		}
	}
	
	/// <summary>
	/// Attaches the "Surfing" sound source to the board so it moves with it. Until this is called,
	/// mAudioSource stays null and Update skips the volume change.
	/// </summary>
	public void InitSound()
	{
		mSoundTransform = NoSoundManager.sInstance.GetTransform("Surfing");
		mSoundTransform.parent = mTransform;
		mSoundTransform.position = mTransform.position;
		mAudioSource = NoSoundManager.sInstance.GetAudioSource("Surfing");
	}
	
	/// <summary>
	/// Takes the spun yaw back by whole turns before the air exit easing starts. Traced: 200
	/// becomes -160, 500 becomes -220, 400 becomes 40, -300 becomes 60, -400 becomes -40; values in
	/// -270..0 and 0..90 stay as they are.
	/// </summary>
	private void OnAirExit(params object[] inArgs)
	{
		mState = State.kAirExit;
		
		if(mRotation.y > 90 && mRotation.y < 360 ||
		   mRotation.y > 450 ||
		   mRotation.y < 0 && mRotation.y > -270 ||
		   mRotation.y < -360)
		{
			if(mRotation.y > 0)
			{
				// > 90
				if(mRotation.y < 360)
				{
					mRotation.y += -360;
				}
				else
				{
					mRotation.y += -360 + -360;
				}
			}
			else if(mRotation.y < -360)
			{
				mRotation.y += 360;
			}
		}
		else if(mRotation.y < -270)
		{
			mRotation.y += 360;
		}
		else if(mRotation.y > 360)
		{
			mRotation.y -= 360;
		}
	}
	
	/// <summary>
	/// Records the tilt at takeoff as the zero point. The two distances let tilt on either side of
	/// it scale so that reaching -1 or +1 gives a full unit of spin input. Saves the pose to return
	/// to on air exit.
	/// </summary>
	private void OnAir(params object[] inArgs)
	{
		mAirTiltZero = mPlayer.tilt;
		mAirTiltRightDis = 1.0f + mAirTiltZero;
		mAirTiltLeftDis = 1.0f - mAirTiltZero;
		
		mState = State.kAir;
		mRotationStart = mRotation;
		mBonusTime = 0;
	}
	
	private void OnFloaterEnd(params object[] inArgs)
	{
		mState = State.kFloaterEnd;
		mRotationStart = mRotation;
		mBonusTime = 0;
	}
	
	/// <summary>
	/// Goal is the direction-dependent floater pose. Start and snapshot both capture the pose at
	/// trigger time.
	/// </summary>
	private void OnFloater(params object[] inArgs)
	{
		mState = State.kFloaterStart;
		mRotationGoal.x = mFloaterPitch;
		mRotationGoal.y = mFloaterYaw;
		mRotationGoal.z = mFloaterRoll;
		
		mRotationStart = mRotation;
		mRotationSnapshot = mRotation;
		mBonusTime = 0;
	}
	
	/// <summary>
	/// Begins the power turn sequence: ease to the turn pose, swing the roll to its opposite, then
	/// ease back to the normal steering pose.
	/// </summary>
	private void OnPowerTurn(params object[] inArgs)
	{
		mState = State.kPowerTurnStart;
		mRotationGoal.x = mPowerTurnPitch;
		mRotationGoal.y = mPowerTurnYaw;
		mRotationGoal.z = mPowerTurnRoll;
		
		mRotationStart = mRotation;
		mRotationSnapshot = mRotation;
		mBonusTime = 0;
	}
	
	/// <summary>
	/// The first argument must be a boxed int level; it is divided by 8, so level 4 gives 0.5 of
	/// each Config range. Pitch is negated, and yaw and roll are flipped by direction.
	/// </summary>
	private void OnLevelChanged(params object[] inArgs)
	{
		float percent = (int)inArgs[0] / 8.0f;

		mPitchMax = -(Config.kLevelPitchMax.min + Config.kLevelPitchMax.distance * percent);
		mYawMax = Config.kLevelYawMax.min + Config.kLevelYawMax.distance * percent;
		if(Config.sInstance.mDir == Config.Dir.kLeft) mYawMax *= -1;
		
		mRollMax = Config.kLevelRollMax.min + Config.kLevelRollMax.distance * percent;
		if(Config.sInstance.mDir == Config.Dir.kRight) mRollMax *= -1;
	}
	
	/// <summary>
	/// Makes the body non-kinematic, applies an upward impulse and a random relative torque. Update
	/// then returns early every frame, so physics alone moves the board.
	/// </summary>
	private void OnWipeout()
	{
		mState = State.kWipeout;
		mRigidBody.isKinematic = false;
		mRigidBody.AddForce(transform.up * kWipeoutForce, ForceMode.Impulse);
		mRigidBody.AddRelativeTorque(new Vector3(
			kWipeoutPitchForce.GetRandomFloat(),
			kWipeoutYawForce.GetRandomFloat(),
			kWipeoutRollForce.GetRandomFloat()
		));
	}
	
	private void Update()
	{
		if(mState == State.kWipeout) return;
		
		mTransform.position = mPlayer.pos;
		if(Config.sInstance.mDir == Config.Dir.kRight) mNormal = -mPlayer.normal;
		else mNormal = mPlayer.normal;
		
		// The board's up vector chases the player normal at a rate of 8 per second instead of
		// snapping. The offset along up is 0.1 units at linePercent 1.
		mLastNormal = Vector3.Lerp(mLastNormal, mNormal, sNormalLerp * Time.deltaTime);
		mTransform.up = mLastNormal;
		mTransform.Translate(mTransform.up * (sLineOffset * mPlayer.linePercent), Space.World);
		
		// The current local angles are read so that only the difference to mRotation is applied
		// below. Each child turns on a single axis, so a wrapped value read from localEulerAngles
		// still ends at the target angle.
		Vector3 pitchRot = mPitch.localEulerAngles;
		Vector3 yawRot = mYaw.localEulerAngles;
		Vector3 rollRot = mRoll.localEulerAngles;
		
		float inSeconds = 0.5f;
		float wantDis = mPlayer.goalDistance - mPlayer.distance;
		float wantPer = Mathf.Clamp(wantDis / inSeconds, -1.0f, 1.0f);;
		
		float p;
		
		switch(mState)
		{
			case State.kAir:
				float t = mPlayer.tilt;
				float t2;
				
				// Example: zero 0.2 and tilt -0.4 give t2 = -0.6 / 1.2 = -0.5, so yaw grows by 180
				// degrees per second.
				if(t <= mAirTiltZero)
				{
					t2 = -(mAirTiltZero - t) / mAirTiltRightDis;
				}
				else
				{
					t2 = (t - mAirTiltZero) / mAirTiltLeftDis;
				}

				mRotation.y += 360.0f * -t2 * Time.deltaTime;
				break;
			// Lerps from the live angle back toward the takeoff pose with a rising eased fraction,
			// so the board reaches the takeoff pose exactly when the one-second timer ends.
			case State.kAirExit:
				mBonusTime += Time.deltaTime;
				
				p = mBonusTime / kAirExitTime;
				p = Mathf.Clamp(p, 0.0f, 1.0f);
				p = Mathfx.Hermite(0.0f, 1.0f, p);
				
				mRotation.x = Mathf.Lerp(mRotation.x, mRotationStart.x, p);
				mRotation.y = Mathf.Lerp(mRotation.y, mRotationStart.y, p);
				mRotation.z = Mathf.Lerp(mRotation.z, mRotationStart.z, p);
				
				// The clamp makes p reach 1 once the timer passes the phase length, which ends the
				// phase.
				if(p == 1)
				{
					mState = State.kNormal;
					mBonusTime = 0;
				}
				
				break;
			case State.kFloaterStart:
				mBonusTime += Time.deltaTime;
				
				p = mBonusTime / kFloaterStartTime;
				p = Mathf.Clamp(p, 0.0f, 1.0f);
				p = Mathfx.Hermite(0.0f, 1.0f, p);
				
				mRotation.x = Mathf.Lerp(mRotationStart.x, mRotationGoal.x, p);
				mRotation.y = Mathf.Lerp(mRotationStart.y, mRotationGoal.y, p);
				mRotation.z = Mathf.Lerp(mRotationStart.z, mRotationGoal.z, p);
				
				if(p == 1.0f)
				{
					mState = State.kFloaterHold;
					// The hold has no timer. It lasts until OnFloaterEnd and lets screenX shift
					// the roll by up to 45 degrees either way from the floater roll.
					mRotationStart = mRotationGoal;
					mFloaterHoldRollBase = mRotationGoal.z;
					mBonusTime = 0;
				}
				break;
			case State.kFloaterHold:
				mRotation.z = Mathf.Lerp(mRotation.z,
					mFloaterHoldRollBase + mPlayer.screenX * kPowerTurnRoll,
					sRotationLerp * Time.deltaTime);
				break;
			case State.kFloaterEnd:
				mBonusTime += Time.deltaTime;
				
				p = mBonusTime / kFloaterEndTime;
				p = Mathf.Clamp(p, 0.0f, 1.0f);
				p = Mathfx.Hermite(0.0f, 1.0f, p);
				
				// The goal is recomputed every frame from live steering, so the board blends into
				// the same pose the normal state would be chasing.
				mRotationGoal.x = sPitchStart + Mathf.Abs(wantPer) * mPitchMax;
				mRotationGoal.y = mYawOffset + wantPer * mYawMax;
				mRotationGoal.z = wantPer * mRollMax;
				
				mRotation.x = Mathf.Lerp(mRotationStart.x, mRotationGoal.x, p);
				mRotation.y = Mathf.Lerp(mRotationStart.y, mRotationGoal.y, p);
				mRotation.z = Mathf.Lerp(mRotationStart.z, mRotationGoal.z, p);
				
				if(p == 1)
				{
					mState = State.kNormal;
					mBonusTime = 0;
				}
				break;
			case State.kPowerTurnStart:
				mBonusTime += Time.deltaTime;
				
				p = mBonusTime / kPowerTurnStartTime;
				p = Mathf.Clamp(p, 0.0f, 1.0f);
				p = Mathfx.Hermite(0.0f, 1.0f, p);
				
				mRotation.x = Mathf.Lerp(mRotationStart.x, mRotationGoal.x, p);
				mRotation.y = Mathf.Lerp(mRotationStart.y, mRotationGoal.y, p);
				mRotation.z = Mathf.Lerp(mRotationStart.z, mRotationGoal.z, p);
				
				if(p == 1.0f)
				{
					mState = State.kPowerTurnHold;
					mRotationStart = mRotationGoal;
					// The hold phase swings roll from the turn roll to its negative over half a
					// second.
					mRotationGoal.z = -mPowerTurnRoll;
					mBonusTime = 0;
				}
				break;
			case State.kPowerTurnHold:
				mBonusTime += Time.deltaTime;
				
				p = mBonusTime / kPowerTurnHoldTime;
				p = Mathf.Clamp(p, 0.0f, 1.0f);
				p = Mathfx.Hermite(0.0f, 1.0f, p);
				
				mRotation.x = Mathf.Lerp(mRotationStart.x, mRotationGoal.x, p);
				mRotation.y = Mathf.Lerp(mRotationStart.y, mRotationGoal.y, p);
				mRotation.z = Mathf.Lerp(mRotationStart.z, mRotationGoal.z, p);
				
				if(p == 1.0f)
				{
					mState = State.kPowerTurnEnd;
					mRotationStart = mRotationGoal;
					// This goal is replaced in the end phase, which recomputes the goal each frame
					// from steering as the floater end does.
					mRotationGoal = mRotationSnapshot;
					mBonusTime = 0;
				}
				break;
			case State.kPowerTurnEnd:
				mBonusTime += Time.deltaTime;
				
				p = mBonusTime / kPowerTurnEndTime;
				p = Mathf.Clamp(p, 0.0f, 1.0f);
				p = Mathfx.Hermite(0.0f, 1.0f, p);
				
				mRotationGoal.x = sPitchStart + Mathf.Abs(wantPer) * mPitchMax;
				mRotationGoal.y = mYawOffset + wantPer * mYawMax;
				mRotationGoal.z = wantPer * mRollMax;
				
				mRotation.x = Mathf.Lerp(mRotationStart.x, mRotationGoal.x, p);
				mRotation.y = Mathf.Lerp(mRotationStart.y, mRotationGoal.y, p);
				mRotation.z = Mathf.Lerp(mRotationStart.z, mRotationGoal.z, p);
				
				if(p == 1)
				{
					mState = State.kNormal;
					mBonusTime = 0;
				}
				break;
			// Normal riding and any other state: each angle approaches its steering target at a
			// rate of 10 per second. Pitch depends on the size of wantPer only, while yaw and roll
			// keep its sign.
			default:
				mRotation.x = Mathf.Lerp(mRotation.x, sPitchStart + Mathf.Abs(wantPer) * mPitchMax, sRotationLerp * Time.deltaTime);
				mRotation.y = Mathf.Lerp(mRotation.y, mYawOffset + wantPer * mYawMax, sRotationLerp * Time.deltaTime);
				mRotation.z = Mathf.Lerp(mRotation.z, wantPer * mRollMax, sRotationLerp * Time.deltaTime);
				break;
		}
		
		mPitch.Rotate(mRotation.x - pitchRot.x, 0, 0);
		mYaw.Rotate(0, mRotation.y - yawRot.y, 0);
		mRoll.Rotate(0, 0, mRotation.z - rollRot.z);
		
		mWakeRenderer.Update(wantPer, mNormal);
		
		if(mAudioSource != null)
		{
			// Volume rises from 0.05 with no distance gap to 0.175 at full steering.
			mAudioSource.volume = 0.05f + 0.125f * Mathf.Abs(wantPer);
		}
	}
}
