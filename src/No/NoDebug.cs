using UnityEngine;

/// <summary>
/// Debug output: several parts on one log line, and the width of debug lines.
/// </summary>
public static class NoDebug
{
	public static float sDebugLineWidths = 1;

	public static void Log(params object[] inParts)
	{
		Debug.Log(string.Join(", ", inParts));
	}
}
