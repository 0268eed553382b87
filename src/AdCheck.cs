/*
 * Decides once, on the first run where the saved HasAdChecked flag is false, whether ads may show.
 * A nonzero Launch pref turns the saved CanShowAds flag off. Start and DisableAds copy that flag
 * into the static sCanShowAds.
 */
using UnityEngine;

public class AdCheck : MonoBehaviour
{
	public static bool sCanShowAds = true;

	NoStatBool mCanShowAds;
	NoStatBool mHasAdChecked;

	void Start ()
	{
		mCanShowAds = NoStatBool.Find("CanShowAds");
		mHasAdChecked = NoStatBool.Find("HasAdChecked");

		if(!mHasAdChecked.value)
		{
			if(PlayerPrefs.GetInt ("Launch", 0) != 0)
			{
				mCanShowAds.SetStat(false, true);
			}
			mHasAdChecked.SetStat(true, true);
		}

		if(mCanShowAds.value)
		{
			Debug.Log ("AdCheck: Can Show Ads");
		}
		else
		{
			Debug.Log ("AdCheck: Can't Show Ads");
		}

		sCanShowAds = mCanShowAds.value;
	}

	public static void DisableAds()
	{
		NoStatBool.Find("CanShowAds").SetStat(false, true);
		sCanShowAds = false;
	}
}
