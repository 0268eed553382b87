using UnityEngine;

/// <summary>
/// A prompt asking the player to review the game. Counts the menu's launches in PlayerPrefs and
/// shows itself (its renderers and its children's) on launch mLaunchesBeforeReview; its child
/// buttons "ButtonReviewRate" (opens mUrl) and "ButtonReviewLater" close it.
/// </summary>
public class NoReview : MonoBehaviour
{
	private const string kLaunchesKey = "NoReviewLaunches";

	public delegate void OnReview();
	public event OnReview HandleShowReview;
	public event OnReview HandleHideReview;

	public int mLaunchesBeforeReview = 3;
	public string mUrl = string.Empty;

	private void Awake()
	{
		transform.FindChild("ButtonReviewRate").GetComponent<NoButton>().HandleButtonTriggered += OnRate;
		transform.FindChild("ButtonReviewLater").GetComponent<NoButton>().HandleButtonTriggered += Close;
	}

	private void Start()
	{
		int launches = PlayerPrefs.GetInt(kLaunchesKey, 0) + 1;
		PlayerPrefs.SetInt(kLaunchesKey, launches);

		bool isShown = launches == mLaunchesBeforeReview;
		NoUtil.SetRenderers(transform, isShown);
		if (isShown && HandleShowReview != null)
			HandleShowReview();
	}

	private void OnRate()
	{
		Application.OpenURL(mUrl);
		Close();
	}

	private void Close()
	{
		NoUtil.SetRenderers(transform, false);
		if (HandleHideReview != null)
			HandleHideReview();
	}
}
