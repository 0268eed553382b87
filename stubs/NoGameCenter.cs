// Stand-in for Game Center's sign-in and leaderboards: no service is reached; the local player is
// signed in one frame after start, and score reports are written to the log.
using System.Collections;
using UnityEngine;

public class NoGameCenter : MonoBehaviour
{
	public static NoGameCenter sInstance;
	
	public delegate void OnAuthenticated();
	public event OnAuthenticated HandleAuthenticated;
	
	private void Awake()
	{
		sInstance = this;
	}
	
	private void Start()
	{
		StartCoroutine(Authenticate());
	}
	
	private IEnumerator Authenticate()
	{
		yield return null;
		Debug.Log("GameCenter: local player authenticated");
		if(HandleAuthenticated != null)
		{
			HandleAuthenticated();
		}
	}
	
	public void ReportScore(long inScore, string inLeaderboardId)
	{
		Debug.Log("GameCenter: report score " + inScore + " to " + inLeaderboardId);
	}
}
