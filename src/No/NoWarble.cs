using UnityEngine;

/// <summary>
/// An endless row of arches: each is a random width long and rises from the base height to a
/// random peak and back down.
/// </summary>
public class NoWarble
{
	private NoRange mWidthRange;
	private NoRange mHeightRange;
	private float mBaseHeight;

	private float mDistance;
	private float mWidth;
	private float mPeak;

	public NoWarble(NoRange inWidthRange, NoRange inHeightRange, float inBaseHeight)
	{
		mWidthRange = inWidthRange;
		mHeightRange = inHeightRange;
		mBaseHeight = inBaseHeight;
	}

	public NoRange widthRange
	{
		set { mWidthRange = value; }
	}

	public NoRange heightRange
	{
		set { mHeightRange = value; }
	}

	public float baseHeight
	{
		set { mBaseHeight = value; }
	}

	/// <summary>
	/// Moves inDistance further along the arches and gives the height there.
	/// </summary>
	public float GetHeight(float inDistance)
	{
		mDistance += inDistance;

		// The first call starts the first arch, since no arch is under way yet.
		while (mDistance >= mWidth)
		{
			mDistance -= mWidth;
			mWidth = mWidthRange.GetRandomFloat();
			mPeak = mHeightRange.GetRandomFloat();
		}

		return mBaseHeight + (mPeak - mBaseHeight) * Mathf.Sin(Mathf.PI * mDistance / mWidth);
	}
}
