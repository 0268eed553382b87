/*
 * Moves a pool of cross sections along the game line at the level's speed. Each time the wave
 * travels mCrossSpacing it activates a recycled section, and it returns sections that reach the
 * end. A new section's height comes from the barrel's warble, a pickup's offline percent or the
 * wave's own warble, depending on the state and the pickup. Two marker points for high score and
 * high distance advance with the wave, and a distance message fires every 10 units. Level and
 * barrel events set the speed, the warble ranges and the 1.5 barrel multiplier.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Wave
{
	public enum State
	{
		kBreaking,
		kBarreling,
		kClosedOut
	}
	
	private float mCrossSpacing = 7.5f;
	private float mLastBoostHeight;
	private float mVel;
	private float mVelMultiplier;
	private float mDistance;
	private float mCrossDistance;
	
	private List<CrossSection> mInactiveCrossSections;
	private List<CrossSection> mActiveCrossSections;
	
	private NoLinePoint mHighScorePoint;
	private NoLinePoint mHighDistancePoint;
	private PickupManager mPickupManager;
	private State mState;
	private NoWarble mWarble;
	
	public bool isHighScoreAtEnd
	{
		get { return mHighScorePoint.isAtEnd; }
	}
	
	public bool isHighDistanceAtEnd
	{
		get { return mHighDistancePoint.isAtEnd; }
	}
	
	public List<CrossSection> activeCrossSections
	{
		get { return mActiveCrossSections; }
	}
	
	public PickupManager pickupManager
	{
		get { return mPickupManager; }
	}
	
	public Vector3 highScorePos
	{
		get { return mHighScorePoint.pos; }
	}
	
	public Vector3 highDistancePos
	{
		get { return mHighDistancePoint.pos; }
	}
	
	public WaveWarbleRanges warble
	{
		set
		{
			mWarble.widthRange = value.mWidthRange;
			mWarble.heightRange = value.mHeightRange;
			mWarble.baseHeight = value.mBaseHeight;
		}
	}
	
	public Wave()
	{
		mWarble = new NoWarble(new NoRange(1f, 1f), new NoRange(1f, 1f), 0f);
		
		mPickupManager = new PickupManager();
		
		mHighDistancePoint = NoLinePoint.Create("HighDistance", Config.sInstance.mGameLine);
		// Both markers are moved the line's full distance at creation; UpdateCross moves them only
		// while isAtEnd is false, and the Show methods reset them.
		mHighDistancePoint.TranslateAlongLine(mHighDistancePoint.line.distance);
		
		mHighScorePoint = NoLinePoint.Create("HighScore", Config.sInstance.mGameLine);
		mHighScorePoint.TranslateAlongLine(mHighScorePoint.line.distance);
		mState = State.kBreaking;
		
		mVelMultiplier = 1f;
		
		// The pool holds one section per spacing plus one, so a 60-unit line gives 9.
		// ActivateCrossSection takes from this pool, and indexing an empty list throws.
		int count = (int)(Mathf.Abs(Config.sInstance.mGameLine.distance/mCrossSpacing)) + 1;
		
		mInactiveCrossSections = new List<CrossSection>();
		mActiveCrossSections = new List<CrossSection>();
		
		for(int i=0; i<count; i++)
		{
			mInactiveCrossSections.Add(CrossSection.Create());
		}
		
		Surfing.sInstance.HandleLevelChange += OnLevelChange;
		Surfing.sInstance.HandleBarrelStart += OnBarrelStart;
		Surfing.sInstance.HandleBarrelEnd += OnBarrelEnd;
	}
	
	// <summary>
	// Activates a cross section and puts it on the tube line
	// </summary>
	private void ActivateCrossSection(float inDis, bool isPickup)
	{
		// inDis is the leftover distance past the spacing threshold, so the new section starts
		// that far along; negative values are clamped to 0.
		if(inDis < 0f)
		{
			inDis = 0f;
		}

		CrossSection cs = mInactiveCrossSections[0];

		cs.SetDistance(inDis);
		mActiveCrossSections.Add(cs);
		mInactiveCrossSections.RemoveAt(0);
		
		SurfingPickupInfo si = null;
		
		if(isPickup)
		{
			si = (SurfingPickupInfo)mPickupManager.GetPickupInfo();
		}
		
		// In a barrel, the barrel's warble sets the height and the pickup's offline percent is
		// ignored. Otherwise an off-line pickup uses its offline percent (0.1 for a boost, 0.9 for
		// the rest), while an on-line pickup or no pickup uses the wave warble.
		if(mState == State.kBarreling)
		{
			cs.SetPickup(Surfing.sInstance.barrel.warble.GetHeight(mCrossSpacing), si);
		}
		else
		{
			float height;
            
            if (si != null && !si.isOnLine)
            {
                height = si.offlinePercent;
            }
            else
            {
                height = mWarble.GetHeight(mCrossSpacing);
            }
			
			cs.SetPickup(height, si);
		}
	}

	/// <summary>
	/// Returns the line of the section with the greatest pos.x below inX, scanning from index 1 and
	/// falling back to index 0.
	/// </summary>
	private NoLine GetLeftCrossLine(float inX)
	{
		float d = 0f;
		float last_dis = -9999999f;
		int last_i = 0;
		
		for(int i=1; i<mActiveCrossSections.Count; ++i)
		{
			d = mActiveCrossSections[i].pos.x;
			
			if(d < inX && d > last_dis)
			{
				last_dis = d;
				last_i = i;
			}
		}
		
		return mActiveCrossSections[last_i].line;
	}
	
	// <summary>
	// finds the cross section whose max height location is closest the x value to the left
	// </summary>
	public Vector3 GetLeftMaxHeight(float inX)
	{
		// Picks the greatest last-point x below inX, scanning from index 1. Index 0 is returned
		// when no other section qualifies, and an empty list throws.
		float d = 0f;
		float last_dis = -9999999f;
		int last_i = 0;

		for(int i=1; i<mActiveCrossSections.Count; ++i)
		{
			d = mActiveCrossSections[i].line.lastPoint.x;
			
			if(d < inX && d > last_dis)
			{
				last_dis = d;
				last_i = i;
			}
		}
		
		return mActiveCrossSections[last_i].line.lastPoint;
	}
	
	// <summary>
	// finds the smallest path distance among the active cross sections
	// </summary>
	private float GetFurthestCrossPathDis()
	{
		// Returns the smallest pathDis among active sections; an empty list throws.
		float d = 0f;
		float last_dis = 9999999f;
		int last_i = 0;

		for(int i=0; i<mActiveCrossSections.Count; ++i)
		{
			d = mActiveCrossSections[i].pathDis;
			
			if(d < last_dis)
			{
				last_dis = d;
				last_i = i;
			}
		}
		
		return mActiveCrossSections[last_i].pathDis;
	}
	
	/// <summary>
	/// Mirrors GetLeftMaxHeight by taking the smallest last-point x above inX, again falling back
	/// to index 0.
	/// </summary>
	public Vector3 GetRightMaxHeight(float inX)
	{
		float d = 0f;
		float last_dis = 9999999f;
		int last_i = 0;

		for(int i=0; i<mActiveCrossSections.Count; ++i)
		{
			d = mActiveCrossSections[i].line.lastPoint.x;
			
			if(d > inX && d < last_dis)
			{
				last_dis = d;
				last_i = i;
			}
		}
		
		return mActiveCrossSections[last_i].line.lastPoint;
	}
	
	private void OnBarrelEnd()
	{
		mVelMultiplier = 1f;
	}
	
	private void OnBarrelStart(Barrel inBarrel)
	{
		mVelMultiplier = 1.5f;
	}
	
	private void OnLevelChange(params object[] inArgs)
	{
		// The first argument is the level index into both the speed table and the warble table.
		mVel = Config.kLevelVel[(int)inArgs[0]];
		WaveWarbleRanges wr = Config.kLevelWarbles[(int)inArgs[0]];
		
		mWarble.baseHeight = wr.mBaseHeight;
		mWarble.heightRange = wr.mHeightRange;
		mWarble.widthRange = wr.mWidthRange;
	}
	
	public void SetState(State inState)
	{
		mState = inState;
	}
	
	/// <summary>
	/// Sections in both lists are set, so recycled sections keep the setting when they are
	/// activated.
	/// </summary>
	public void SetMagnetic(bool inIsMagnetic)
	{
		for(int i=0; i<mActiveCrossSections.Count;++i)
		{
			mActiveCrossSections[i].isMagnetic = inIsMagnetic;
		}
		
		for(int i=0; i<mInactiveCrossSections.Count;++i)
		{
			mInactiveCrossSections[i].isMagnetic = inIsMagnetic;
		}
	}
	
	public void ShowHighScoreLine()
	{
		mHighScorePoint.Reset();
	}
	
	public void ShowHighDistanceLine()
	{
		mHighDistancePoint.Reset();
	}
	
	public void Update()
	{
		UpdateCross();
	}
	
	/// <summary>
	/// Encapsulate all the update logic concerning the cross section together
	/// </summary>
	private void UpdateCross()
	{
		// d is this frame's travel. mDistance fires at most one kDistance message per frame and
		// carries the remainder over 10 into the next frame.
		float d = mVel * Time.deltaTime * mVelMultiplier;
		
		// move all active cross sections along the line
		for(int i=0; i<mActiveCrossSections.Count; ++i)
		{
			mActiveCrossSections[i].TranslateAlongPath(d);
		}
		
		// increment the wave distance
		mDistance += d;
		
		// if we've crossed the distancing line...
		if(mDistance > 10f)
		{
			// send message
			NoGameManager.sInstance.FireGameMessage(Surfing.Messages.kDistance);
			
			// adjust distance
			mDistance -= 10f;
		}
		
		// move the line point for the high score
		if(!mHighScorePoint.isAtEnd)
		{
			mHighScorePoint.TranslateAlongLine(d);
		}
		
		// move the line point for the high distance
		if(!mHighDistancePoint.isAtEnd)
		{
			mHighDistancePoint.TranslateAlongLine(d);
		}
		
		// pull out cross-sections that are at the end of their lines
		// and place them at the bottom deactive list
		CrossSection cs;

		// Walking backward keeps RemoveAt from skipping the next item, and each section is reset
		// before it rejoins the pool.
		for(int i=mActiveCrossSections.Count-1; i>=0; --i)
		{
			if(mActiveCrossSections[i].isAtEnd)
			{
				cs = mActiveCrossSections[i];
				cs.Reset();

				mActiveCrossSections.RemoveAt(i);
				mInactiveCrossSections.Add(cs);
			}
		}

		mCrossDistance += d;
		
		// At most one section activates per frame, placed by the leftover distance.
		if(mCrossDistance >= mCrossSpacing)
		{
			mCrossDistance -= mCrossSpacing;

			ActivateCrossSection(mCrossDistance, true);
		}
	}
}

/// <summary>
/// Marked serializable; the constructor turns min and max pairs into the width and height ranges
/// that Wave copies into its warble.
/// </summary>
[Serializable]
public class WaveWarbleRanges
{
	public NoRange mWidthRange;
	public NoRange mHeightRange;
	public float mBaseHeight;
	
	public WaveWarbleRanges(float inBaseHeight, float inHeightMin, float inHeightMax, float inWidthMin, float inWidthMax)
	{
		mBaseHeight = inBaseHeight;
		mHeightRange = new NoRange(inHeightMin, inHeightMax);
		mWidthRange = new NoRange(inWidthMin, inWidthMax);
	}
}
