using UnityEngine;

/// <summary>
/// Holds the texture U shift of one wave mesh row. While a barrel is active, the rows on the game
/// line that the barrel covers take Config.kWaveUMid, and the rows ahead of its front fall off to 0
/// over Config.kWaveBarrelFalloffDis.
/// </summary>
public class WaveUvInfo
{
	public float mU;
	
	private float mSplitZ;
	private float mEndZ;
	private float mRowZ;
	
	public WaveUvInfo(float inStartZ, float inSplitZ, float inEndZ, float inRowZ)
	{
		mSplitZ = inSplitZ;
		mEndZ = inEndZ;
		mRowZ = inRowZ;
		mU = 0f;
	}
	
	public void Update(float inBarrelPercent, Barrel.State inState)
	{
		// Distances run from the game line's end toward its split with the mesh line.
		float line_length = Mathf.Abs(mSplitZ - mEndZ);
		float row_dis = Mathf.Abs(mRowZ - mEndZ);
		float front_dis = Mathf.Abs(Mathf.Lerp(mEndZ, mSplitZ, inBarrelPercent) - mEndZ);
		
		if(inState == Barrel.State.kInactive || row_dis > line_length)
		{
			mU = 0f;
		}
		else if(row_dis <= front_dis)
		{
			mU = Config.kWaveUMid;
		}
		else
		{
			mU = Config.kWaveUMid * Mathf.Max(0f, 1f - (row_dis - front_dis) / Config.kWaveBarrelFalloffDis);
		}
	}
}
