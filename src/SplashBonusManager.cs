/*
 * Keeps two pools of SplashBonus objects made from prefabs in Awake: scoring bonuses and
 * zero-point splashes. Whenever Surfing raises HandleSpawnSplashPoints, it launches every pooled
 * object from a random point inside the rectangle between the LowerLeft and UpperRight children.
 * Each launch direction is tipped a few degrees off vertical, alternating sides. Bonus points come
 * from the Config table for the current power-turn level.
 */
using UnityEngine;

public class SplashBonusManager : MonoBehaviour 
{
	//============================================================================
	public enum SpawnDirection
	{
		kUp,
		kLeft,
		kRight,
		kCenter
	}
	
	//============================================================================
	public int mBonusCount = 5;
	public int mSplashCount = 10;
	public GameObject mSplashSmallPrefab;
	public GameObject mSplashPrefab;

	/// <summary>
	/// Passed to SplashBonus.Spawn as base impulse and its ± variation.
	/// </summary>
	private const float kForce = 0.8f;
	private const float kForceVar = 0.2f;

	private NoRange mRange;
	private SplashBonus [] mSplashBonuses;
	private SplashBonus [] mSplashes;
	private Transform mPointerTransform;
	private Vector3 mLowerLeft;
	private Vector3 mUpperRight;
	
	//============================================================================
	void Awake () 
	{
		// Index range for the point tables. It is built from the 0-star table and used for all
		// four, so the others need at least as many entries.
		mRange = new NoRange (0.0f, Config.kSplashPoints0Star.Length - 1.0f);
		
		mSplashBonuses = new SplashBonus [mBonusCount];
		GameObject go;
		for (int i = 0; i < mBonusCount; i++)
		{
			go = (GameObject) Instantiate (mSplashSmallPrefab);
			mSplashBonuses [i] = go.GetComponent<SplashBonus> ();
		}
		
		mSplashes = new SplashBonus [mSplashCount];
		for (int i = 0; i < mSplashCount; i++)
		{
			go = (GameObject) Instantiate (mSplashPrefab);
			mSplashes [i] = go.GetComponent<SplashBonus> ();
		}
		
		go = new GameObject ("SplashBonusPointer");
		mPointerTransform = go.transform;
		
		if (Surfing.sInstance != null)
		{
			// Spawns are tied to Surfing's event; without Surfing.sInstance, nothing triggers
			// them.
			Surfing.sInstance.HandleSpawnSplashPoints += Spawn;
		}
	}

	private void Start ()
	{
		// Corners are cached here, after Awake; they bound every spawn position.
		mLowerLeft = transform.FindChild ("LowerLeft").position;
		mUpperRight = transform.FindChild ("UpperRight").position;
	}

	void OnDrawGizmos ()
	{
		// Editor view of the spawn rectangle: its four edges and two diagonals.
		Vector3 lowerLeft = transform.FindChild ("LowerLeft").position;
		Vector3 upperRight = transform.FindChild ("UpperRight").position;
		Vector3 upperLeft = lowerLeft;
		upperLeft.y = upperRight.y;
		
		Vector3 lowerRight = upperRight;
		lowerRight.y = lowerLeft.y;
		
		Gizmos.DrawLine (lowerLeft, upperRight);
		Gizmos.DrawLine (upperLeft, lowerRight);

		Gizmos.DrawLine (lowerLeft, upperLeft);
		Gizmos.DrawLine (upperLeft, upperRight);
		Gizmos.DrawLine (upperRight, lowerRight);
		Gizmos.DrawLine (lowerRight, lowerLeft);
	}
	
	//============================================================================
	private void Spawn () 
	{
		Vector3 startPos = Vector3.zero;
		Vector3 dir = Vector3.up;
		
		float rotZ = 0.0f;
		float rotZc = 5.0f;
		
		for (int i = 0; i < mBonusCount; i++)
		{
			startPos.x = Random.Range (mLowerLeft.x, mUpperRight.x);
			startPos.y = Random.Range (mLowerLeft.y, mUpperRight.y);
			// Each bonus gets its own z, and all plain splashes share the next z after them.
			startPos.z = mLowerLeft.z + i;
			
			// Even indices tip 0 to 5 degrees one way and odd indices the other. The pointer is
			// set back to vertical after each read so tilts do not add up.
			if (i % 2 == 0)
			{
				mPointerTransform.Rotate (0, 0, Random.Range (rotZ, rotZc));
				dir = mPointerTransform.up;
				mPointerTransform.up = Vector3.up;
			}
			else
			{
				mPointerTransform.Rotate (0, 0, Random.Range (-rotZ, -rotZc));
				dir = mPointerTransform.up;
				mPointerTransform.up = Vector3.up;
			}
			
			// Only levels 0 to 3 have a table; any other level launches no bonuses, though the
			// splashes below still fly.
			switch (Config.sPowerTurnLevel)
			{
			case 0:
				mSplashBonuses [i].Spawn (Config.kSplashPoints0Star [mRange.GetRandomInt ()], kForce, kForceVar, dir, startPos);
				break;
			
			case 1:
				mSplashBonuses [i].Spawn (Config.kSplashPoints1Star [mRange.GetRandomInt ()], kForce, kForceVar, dir, startPos);
				break;
				
			case 2:
				mSplashBonuses [i].Spawn (Config.kSplashPoints2Star [mRange.GetRandomInt ()], kForce, kForceVar, dir, startPos);
				break;
				
			case 3:
				mSplashBonuses [i].Spawn (Config.kSplashPoints3Star [mRange.GetRandomInt ()], kForce, kForceVar, dir, startPos);
				break;
			}
		}
		
		for (int i = 0; i < mSplashCount; i++)
		{
			startPos.x = Random.Range (mLowerLeft.x, mUpperRight.x);
			startPos.y = Random.Range (mLowerLeft.y, mUpperRight.y);
			startPos.z = mLowerLeft.z + mBonusCount;
			
			if (i % 2 == 0)
			{
				mPointerTransform.Rotate (0, 0, Random.Range (rotZ, rotZc));
				dir = mPointerTransform.up;
				mPointerTransform.up = Vector3.up;
			}
			else
			{
				mPointerTransform.Rotate (0, 0, Random.Range (-rotZ, -rotZc));
				dir = mPointerTransform.up;
				mPointerTransform.up = Vector3.up;
			}
			
			// Plain splashes give zero points.
			mSplashes [i].Spawn (0, kForce, kForceVar, dir, startPos);
		}
	}
}
