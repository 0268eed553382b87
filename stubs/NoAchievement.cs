// Stand-in for Game Center's achievements: no service is reached; each report is written to the log.
using UnityEngine;

public static class NoAchievement
{
	public static void ReportProgress(string inId, float inPercent)
	{
		Debug.Log("Achievement: " + inId + " " + inPercent + "%");
	}
}
