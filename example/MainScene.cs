/*
 * Builds the menu in code and returns nothing: Build first creates the saved stat components with
 * their defaults, then the coin counter, the buttons, the two sliding item panels, the results
 * popup, the review prompt and the service nodes. ItemStats, SlideMenu, MenuItem and Results are
 * helpers that only Build calls. The static tables are read by index in step with Scenes.kBoards
 * and Scenes.kWaves, so their lengths and order must agree with those arrays.
 */
using UnityEngine;

/// <summary>
/// The "Main" scene, the menu: the saved stats, the coin count, the buttons MainGui wires by name,
/// the boards and waves panels, the results popup, the review prompt and the services.
/// </summary>
public static class MainScene
{
	/// <summary>
	/// Items in a panel sit kItemWidth apart (item i at x = i * 15), and the same value goes to
	/// each NoSlideMenu as mItemWidth, so both change together.
	/// </summary>
	private const float kItemWidth = 15;

	/// <summary>
	/// kTracks and kStatTracks are paired by index t: kTracks names the star sprites and result
	/// rows, while kStatTracks goes into stat keys, so "FreeSurf" stars match "Free" stats.
	/// </summary>
	private static readonly string[] kTracks = new string[] { "Stability", "PowerTurn", "FreeSurf", "Barrel" };
	private static readonly string[] kStatTracks = new string[] { "Stability", "PowerTurn", "Free", "Barrel" };
	/// <summary>
	/// One price a upgrade level; each level and track gets a stat, such as "UpgradePowerTurn1"
	/// defaulting to 500.
	/// </summary>
	private static readonly int[] kUpgradePrices = new int[] { 100, 500, 2000 };
	/// <summary>
	/// Row i belongs to Scenes.kBoards[i] and is read at t = 0..3, so each row needs at least four
	/// entries, one a stat track.
	/// </summary>
	private static readonly int[][] kBoardStats = new int[][] { Config.kFunStats, Config.kFishStats, Config.kThrusterStats, Config.kRoundPinStats };
	/// <summary>
	/// A price of 0 makes that board unlocked and selected from the start (see ItemStats).
	/// </summary>
	private static readonly int[] kBoardPrices = new int[] { 0, 500, 2000, 5000 };
	private static readonly int[] kWavePrices = new int[] { 0, 1000 };

	public static void Build()
	{
		SceneKit.Sounds();
		Camera camera = SceneKit.GuiCamera();

		Transform stats = SceneKit.Node("Stats", null, 0, 0).transform;
		SceneKit.StatInt(stats, "Coins", 0);
		SceneKit.StatBool(stats, "Sound", true);
		NoStatInt highScore = SceneKit.StatInt(stats, "HighScore", 0);
		SceneKit.StatInt(stats, "HighDistance", 0);
		SceneKit.StatInt(stats, "HighCoins", 0);
		SceneKit.StatBool(stats, "CanShowAds", true);
		SceneKit.StatBool(stats, "HasAdChecked", false);
		NoStatBool wavesViewed = SceneKit.StatBool(stats, "WavesViewed", false);
		// Three levels times four tracks give twelve upgrade stats.
		for (int i = 0; i < kUpgradePrices.Length; ++i)
		{
			for (int t = 0; t < kStatTracks.Length; ++t)
			{
				SceneKit.StatInt(stats, "Upgrade" + kStatTracks[t] + i, kUpgradePrices[i]);
			}
		}
		for (int i = 0; i < Scenes.kBoards.Length; ++i)
		{
			for (int t = 0; t < kStatTracks.Length; ++t)
			{
				// Each board gets one stat a track, for example "FishPowerTurn" defaulting to
				// kFishStats[1].
				SceneKit.StatInt(stats, Scenes.kBoards[i] + kStatTracks[t], kBoardStats[i][t]);
			}
			ItemStats(stats, Scenes.kBoards[i], kBoardPrices[i]);
		}
		for (int i = 0; i < Scenes.kWaves.Length; ++i)
		{
			ItemStats(stats, Scenes.kWaves[i], kWavePrices[i]);
		}

		Transform topLeft = SceneKit.Node("TopLeft", null, -6.8f, 4.4f).transform;
		SceneKit.Sprite("Coin", topLeft, 0, 0, "coin");
		SceneKit.Text("TextCoin", topLeft, 1, 0);

		SceneKit.Node("MainGui", null, 0, 0).AddComponent<MainGui>();

		SceneKit.Button("ButtonPlay", null, 0, -0.5f, "play");
		SceneKit.Button("ButtonSound", null, 6.8f, 4.4f, "sound").mIsToggle = true;
		SceneKit.Button("ButtonBack", null, -6.8f, 3.2f, "back");
		SceneKit.Button("ButtonUpgrade", null, 0, -4.4f, "upgrade");
		string[] corner = new string[] { "ButtonGameCenter", "ButtonGameCenterAchievements", "ButtonMoreGames", "Facebook", "Twitter" };
		string[] looks = new string[] { "gameCenter", "achievements", "moreGames", "facebook", "twitter" };
		float[] cornerX = new float[] { -6.5f, -5, -3.5f, 5, 6.5f };
		for (int i = 0; i < corner.Length; ++i)
		{
			SceneKit.Button(corner[i], null, cornerX[i], -4.4f, looks[i]);
		}

		Transform boards = SlideMenu("ButtonBoards", "Boards", -4).mPanel;
		for (int i = 0; i < Scenes.kBoards.Length; ++i)
		{
			Transform item = MenuItem(boards, i, Scenes.kBoards[i], 3.5f);
			for (int t = 0; t < kTracks.Length; ++t)
			{
				for (int s = 0; s < 3; ++s)
				{
					// Each star holds both sprite names and shows "Star" first; track t puts its
					// row at y = 2.2 - 1.1t, with stars at x -1, 0 and 1.
					SceneKit.Sprite(kTracks[t] + "Star" + s, item, s - 1, 2.2f - 1.1f * t, "Star", "StarEmpty");
				}
			}
			item.gameObject.AddComponent<BoardMenuItem>().mKey = Scenes.kBoards[i];
		}

		NoSlideMenu waves = SlideMenu("ButtonWaves", "Waves", 4);
		for (int i = 0; i < Scenes.kWaves.Length; ++i)
		{
			MenuItem(waves.mPanel, i, Scenes.kWaves[i], 2).gameObject.AddComponent<WaveMenuItem>().mKey = Scenes.kWaves[i];
		}
		// The "New" sprite hangs under the waves button, and the WavesViewed stat is shared with
		// NewItemViewed.
		NewItemViewed viewed = waves.gameObject.AddComponent<NewItemViewed>();
		viewed.mBoolStat = wavesViewed;
		viewed.mNewRenderer = SceneKit.Sprite("New", viewed.transform, 0.8f, 0.5f, "new").renderer;

		Results(camera);

		Transform review = SceneKit.Node("Review", null, 0, 0, -1).transform;
		SceneKit.Label("TextReview", review, 0, 1.5f, "enjoying the waves? rate the game");
		SceneKit.Button("ButtonReviewRate", review, -2, -0.5f, "rate");
		SceneKit.Button("ButtonReviewLater", review, 2, -0.5f, "later");
		NoReview noReview = review.gameObject.AddComponent<NoReview>();
		noReview.mLaunchesBeforeReview = 3;
		noReview.mUrl = "http://example.com/rate";

		SceneKit.Node("AdCheck", null, 0, 0).AddComponent<AdCheck>();
		// Gets the same HighScore stat component created near the top of Build.
		SceneKit.Node("EncryptionFix", null, 0, 0).AddComponent<EncryptionFix>().mHighScoreStat = highScore;
		// A null parent makes this stat a root node rather than a child of "Stats".
		SceneKit.StatBool(null, "HighScoreUpdated", false).gameObject.AddComponent<HighScoreUpdateFix>();
		SceneKit.Node("GameCenter", null, 0, 0).AddComponent<NoGameCenter>();
		SceneKit.Node("Chartboost", null, 0, 0).AddComponent<NoChartboost>();
	}

	private static void ItemStats(Transform inStats, string inKey, int inPrice)
	{
		// Only free items start unlocked and selected: Fun and Backdoor cost 0, Fish (500) and
		// Pipeline (1000) do not.
		SceneKit.StatBool(inStats, inKey + "IsUnlocked", inPrice == 0);
		SceneKit.StatBool(inStats, inKey + "IsSelected", inPrice == 0);
		SceneKit.StatInt(inStats, inKey + "Price", inPrice);
	}

	/// <summary>
	/// A menu button with its panel, kept above the screen until the menu slides it on.
	/// </summary>
	private static NoSlideMenu SlideMenu(string inButton, string inPanel, float inX)
	{
		// The button's sprite name is the lower-cased panel name, so "Boards" uses "boards".
		NoSlideMenu menu = SceneKit.Button(inButton, null, inX, -2.5f, inPanel.ToLower()).gameObject.AddComponent<NoSlideMenu>();
		menu.mPanel = SceneKit.Node(inPanel, null, 0, 0).transform;
		menu.mOffPos = new Vector3(0, 12, 0);
		menu.mItemWidth = kItemWidth;
		return menu;
	}

	/// <summary>
	/// The children a board or wave item finds: its buy or select button, price and title.
	/// </summary>
	private static Transform MenuItem(Transform inPanel, int inIndex, string inKey, float inTitleY)
	{
		Transform item = SceneKit.Node(inKey, inPanel, inIndex * kItemWidth, 0).transform;
		SceneKit.Label("TextTitle", item, 0, inTitleY, string.Empty);
		SceneKit.Text("TextPrice", item, 0, -2.4f);
		NoButton unlock = SceneKit.Button("ButtonUnlock", item, 0, -3.5f, "button");
		// "Up" is the sprite child that SceneKit.Button always creates, so the "buy" label sits on
		// the button's look.
		SceneKit.Label("TextMesh", unlock.transform.FindChild("Up"), 0, 0, "buy");
		return item;
	}

	private static void Results(Camera inCamera)
	{
		Transform popup = SceneKit.Node("ResultsPopup", null, -150, 0, -2).transform;
		NoScreenSpace screenSpace = popup.gameObject.AddComponent<NoScreenSpace>();
		screenSpace.mPos = new Vector3(-10, 0.5f, 0);
		screenSpace.mCamera = inCamera;

		Transform upgrades = SceneKit.Node("Upgrades", popup, 1, 0).transform;
		for (int t = 0; t < kTracks.Length; ++t)
		{
			// Rows step down 1.2 from y 2: 2, 0.8, -0.4 and -1.6 for the four tracks.
			Transform track = SceneKit.Node(kTracks[t], upgrades, 0, 2 - 1.2f * t).transform;
			for (int s = 0; s < 3; ++s)
			{
				SceneKit.Sprite("Star" + s + "On", track, s * 0.8f, 0, "Star");
				SceneKit.Sprite("Star" + s + "Off", track, s * 0.8f, 0, "StarEmpty");
			}
			SceneKit.Text("Price", track, 3.5f, 0);
			SceneKit.Button("Upgrade", track, 5.2f, 0, "upgrade");
		}

		Transform results = SceneKit.Node("Results", popup, -5, 0).transform;
		string[] texts = new string[] { "TextPoints", "TextPointsHigh", "TextDistance", "TextDistanceHigh", "TextCoins", "TextCoinsHigh" };
		for (int i = 0; i < texts.Length; ++i)
		{
			// i % 2 picks the column (value or best) and i / 2 the row; TextDistanceHigh, i = 3,
			// lands at x 2.5, y 0.8.
			SceneKit.Text(texts[i], results, (i % 2) * 2.5f, 2 - (i / 2) * 1.2f);
		}

		SceneKit.Button("ButtonClose", popup, 6.5f, 4, "close");
		SceneKit.Button("ButtonResultsPlay", popup, 0, -3.5f, "play");
		popup.gameObject.AddComponent<ResultsPopup>();
	}
}
