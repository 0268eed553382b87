// Stand-in for the ad service: no ad is fetched; showing an interstitial is written to the log.
using UnityEngine;

public class NoChartboost : MonoBehaviour
{
	public static NoChartboost sInstance;
	
	private void Awake()
	{
		sInstance = this;
	}
	
	public void ShowInterstitial()
	{
		Debug.Log("Chartboost: interstitial ad shown");
	}
}
