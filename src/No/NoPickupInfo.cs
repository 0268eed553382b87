using UnityEngine;

/// <summary>
/// What a kind of pickup looks like to the framework: its colour and its trigger radius.
/// </summary>
public class NoPickupInfo
{
	private Color mColor;

	private float mRadius;

	public NoPickupInfo(Color inColor, float inRadius)
	{
		mColor = inColor;
		mRadius = inRadius;
	}

	public Color color
	{
		get { return mColor; }
	}

	public float radius
	{
		get { return mRadius; }
	}
}
