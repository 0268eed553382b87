using UnityEngine;

/// <summary>
/// A range of values from min to max, with random picks inside it.
/// </summary>
[System.Serializable]
public class NoRange
{
	private float mMin;
	private float mMax;

	public NoRange(float inMin, float inMax)
	{
		mMin = inMin;
		mMax = inMax;
	}

	public float min
	{
		get { return mMin; }
	}

	public float max
	{
		get { return mMax; }
	}

	public float distance
	{
		get { return mMax - mMin; }
	}

	public float GetRandomFloat()
	{
		return Random.Range(mMin, mMax);
	}

	/// <summary>
	/// An int from min to max, both ends included.
	/// </summary>
	public int GetRandomInt()
	{
		return Random.Range((int)mMin, (int)mMax + 1);
	}
}
