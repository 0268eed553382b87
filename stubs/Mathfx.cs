// Stand-in for Mathfx, the community Unity helper of eased interpolations.
using UnityEngine;

/// <summary>Eased versions of Mathf.Lerp.</summary>
public static class Mathfx
{
	/// <summary>Eases in and out: Lerp by the smoothstep of value.</summary>
	public static float Hermite(float inStart, float inEnd, float inValue)
	{
		return Mathf.Lerp(inStart, inEnd, inValue * inValue * (3.0f - 2.0f * inValue));
	}

	/// <summary>Eases out: Lerp by the sine of value times a quarter turn.</summary>
	public static float Sinerp(float inStart, float inEnd, float inValue)
	{
		return Mathf.Lerp(inStart, inEnd, Mathf.Sin(inValue * Mathf.PI * 0.5f));
	}
}
