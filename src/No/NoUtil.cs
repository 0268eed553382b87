using UnityEngine;

/// <summary>
/// Small helpers shared by the game.
/// </summary>
public static class NoUtil
{
	/// <summary>
	/// The colour at inPercent along the gradient that inColors gives, blended between the two
	/// nearest entries.
	/// </summary>
	public static Color GetColor(Color[] inColors, float inPercent)
	{
		if (inColors.Length == 1)
		{
			return inColors[0];
		}

		float pos = Mathf.Clamp01(inPercent) * (inColors.Length - 1);
		int i = Mathf.Min((int)pos, inColors.Length - 2);

		return Color.Lerp(inColors[i], inColors[i + 1], pos - i);
	}

	/// <summary>
	/// Turns the renderers of inTransform and all its children on or off.
	/// </summary>
	public static void SetRenderers(Transform inTransform, bool inIsOn)
	{
		if (inTransform.renderer != null)
		{
			inTransform.renderer.enabled = inIsOn;
		}
		for (int i = 0; i < inTransform.childCount; i++)
		{
			SetRenderers(inTransform.GetChild(i), inIsOn);
		}
	}
}
