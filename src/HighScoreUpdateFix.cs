/*
 * Reports the stored high score to a leaderboard once NoGameCenter signals authentication, then
 * sets this object's bool stat so later runs skip the report.
 */
using UnityEngine;

public class HighScoreUpdateFix : MonoBehaviour
{
	private NoStatBool mIsFixedStat = null;
	private NoStatInt mHighScoreStat = null;
	
	private void Start()
	{
		NoGameCenter.sInstance.HandleAuthenticated += OnAuthenticated;
		mIsFixedStat = GetComponent<NoStatBool>();
		if (mIsFixedStat.value)
		{
			return;
		}
		// Stays null when the flag is already set, which makes OnAuthenticated return without
		// reporting.
		mHighScoreStat = NoStatInt.Find("HighScore");
	}
	
	private void OnDestroy()
	{
		NoGameCenter.sInstance.HandleAuthenticated -= OnAuthenticated;
	}
	
	private void OnAuthenticated()
	{
		if (mHighScoreStat == null)
		{
			return;
		}
		
		NoGameCenter.sInstance.ReportScore(mHighScoreStat.value, "LEADERBOARD_ID_PLACEHOLDER");
		mIsFixedStat.value = true;
	}
}
