/*
 * Drives one board entry in a board menu: it shows the board's title, price and four rows of up to
 * three stars, and its button either buys the board with coins or selects a board already owned.
 * Every value comes from stat objects looked up by mKey plus a suffix, and the item redraws when
 * those stats announce changes. A static event shared by all items lets the item just chosen tell
 * the others to drop their selection. The selected item copies its levels into Config.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardMenuItem : MonoBehaviour
{
	/// <summary>
	/// Copied into Config.sStartLevel, but only while this board is the selected one.
	/// </summary>
	public int mStartLevel = 0;
	/// <summary>
	/// Prefix for every stat lookup in Awake; a key of "Foam" would read "FoamStability",
	/// "FoamIsUnlocked" and "FoamPrice". It is also the lowercased fallback title.
	/// </summary>
	public string mKey = string.Empty;
	public string mNameOverride = string.Empty;
	/// <summary>
	/// Holds the last value received through OnPriceChanged; OnUnlockButton compares the coin stat
	/// against it and subtracts it.
	/// </summary>
	private int mPrice = 0;
	/// <summary>
	/// Sprite ids for a filled star and an empty star, both looked up on the first stability star's
	/// sprite collection and then used for all twelve star sprites.
	/// </summary>
	private int mStarId = 0;
	private int mStarEmptyId = 0;
	
	private NoButton mUnlockButton;
	
	private NoStatBool mIsUnlocked = null;
	private NoStatBool mIsSelected = null;
	private NoStatInt mCoins = null;
	private NoStatInt mStabilityStarStat = null;
	private NoStatInt mPowerTurnStarStat = null;
	private NoStatInt mFreeStarStat = null;
	private NoStatInt mBarrelStarStat = null;
	private NoStatInt mPriceStat = null;
	private NoDynamicTextMesh mPriceText = null;
	private tk2dTextMesh mTitleText = null;
	private tk2dTextMesh mButtonText = null;
	
	private tk2dSprite mStabilityStar0 = null;
	private tk2dSprite mStabilityStar1 = null;
	private tk2dSprite mStabilityStar2 = null;
	
	private tk2dSprite mPowerTurnStar0 = null;
	private tk2dSprite mPowerTurnStar1 = null;
	private tk2dSprite mPowerTurnStar2 = null;
	
	private tk2dSprite mFreeSurfStar0 = null;
	private tk2dSprite mFreeSurfStar1 = null;
	private tk2dSprite mFreeSurfStar2 = null;
	
	private tk2dSprite mBarrelStar0 = null;
	private tk2dSprite mBarrelStar1 = null;
	private tk2dSprite mBarrelStar2 = null;

    private delegate void OnUnlockSelect(string inKey);
    /// <summary>
    /// Static, so one invocation list is shared by every item: each instance adds itself in Awake
    /// and removes itself in OnDestroy, and a broadcast key reaches all live items.
    /// </summary>
    private static event OnUnlockSelect HandleUnlockSelect;

	void Awake()
	{
		Transform trans = transform;
		
		mUnlockButton = trans.FindChild("ButtonUnlock").GetComponent<NoButton>();
		mUnlockButton.HandleButtonTriggered += OnUnlockButton;
		
		mButtonText = trans.FindChild("ButtonUnlock/Up/TextMesh").GetComponent<tk2dTextMesh>();
		
		mCoins = NoStatInt.Find("Coins");
		mPriceText = trans.FindChild("TextPrice").GetComponent<NoDynamicTextMesh>();
		
        mTitleText = trans.FindChild("TextTitle").GetComponent<tk2dTextMesh>();
        // An empty override falls back to the key in lower case.
        if (mNameOverride == string.Empty)
        {
            mTitleText.text = mKey.ToLower();
        }
        else
        {
            mTitleText.text = mNameOverride;
        }
        mTitleText.Commit();
			
		mStabilityStar0 = trans.FindChild("StabilityStar0").GetComponent<tk2dSprite>();
		mStabilityStar1 = trans.FindChild("StabilityStar1").GetComponent<tk2dSprite>();
		mStabilityStar2 = trans.FindChild("StabilityStar2").GetComponent<tk2dSprite>();
		
		mPowerTurnStar0 = trans.FindChild("PowerTurnStar0").GetComponent<tk2dSprite>();
		mPowerTurnStar1 = trans.FindChild("PowerTurnStar1").GetComponent<tk2dSprite>();
		mPowerTurnStar2 = trans.FindChild("PowerTurnStar2").GetComponent<tk2dSprite>();
		
		mFreeSurfStar0 = trans.FindChild("FreeSurfStar0").GetComponent<tk2dSprite>();
		mFreeSurfStar1 = trans.FindChild("FreeSurfStar1").GetComponent<tk2dSprite>();
		mFreeSurfStar2 = trans.FindChild("FreeSurfStar2").GetComponent<tk2dSprite>();
		
		mBarrelStar0 = trans.FindChild("BarrelStar0").GetComponent<tk2dSprite>();
		mBarrelStar1 = trans.FindChild("BarrelStar1").GetComponent<tk2dSprite>();
		mBarrelStar2 = trans.FindChild("BarrelStar2").GetComponent<tk2dSprite>();
			
		// Fetched before SetStars below, which needs both ids.
		mStarId = mStabilityStar0.GetSpriteIdByName("Star");
		mStarEmptyId = mStabilityStar0.GetSpriteIdByName("StarEmpty");
		
		mStabilityStarStat = NoStatInt.Find(mKey + "Stability");
		mStabilityStarStat.HandleStatChanged += OnStatChanged;
		
		mPowerTurnStarStat = NoStatInt.Find(mKey + "PowerTurn");
		mPowerTurnStarStat.HandleStatChanged += OnStatChanged;
		
		mFreeStarStat = NoStatInt.Find(mKey + "Free");
		mFreeStarStat.HandleStatChanged += OnStatChanged;
		
		mBarrelStarStat = NoStatInt.Find(mKey + "Barrel");
		mBarrelStarStat.HandleStatChanged += OnStatChanged;
		
		// Draws the stars once from the current stat values; later changes arrive through
		// OnStatChanged.
		SetStars();
		
		mIsUnlocked = NoStatBool.Find(mKey + "IsUnlocked");
		mIsSelected = NoStatBool.Find(mKey + "IsSelected");
		
		mPriceStat = NoStatInt.Find(mKey + "Price");
		mPriceStat.HandleStatChanged += OnPriceChanged;
		
		HandleUnlockSelect += OnUnlockSelectButton;
	}

	void Start()
	{
		// Runs after Awake has found the unlock and selection stats that SetButton reads.
		SetButton();
	}

	/// <summary>
	/// Stores the price for OnUnlockButton and shows it. Zero is shown as the word "free" with
	/// comma separation turned off, and a later nonzero price does not turn that setting back on
	/// here.
	/// </summary>
	void OnPriceChanged(int inInt)
	{
		mPrice = inInt;
		if (inInt != 0)
		{
			mPriceText.SetText(inInt.ToString());
		}
		else 
		{
			mPriceText.mIsCommaSeperated = false;
			mPriceText.SetText("free");
		}
	}
	
	/// <summary>
	/// Removes the handlers from the static event and from the stat objects, which outlive this
	/// item; if they stayed attached, they would keep calling into a destroyed component.
	/// </summary>
	void OnDestroy()
	{
		HandleUnlockSelect -= OnUnlockSelectButton;
		mStabilityStarStat.HandleStatChanged -= OnStatChanged;
		mPowerTurnStarStat.HandleStatChanged -= OnStatChanged;
		mFreeStarStat.HandleStatChanged -= OnStatChanged;
		mBarrelStarStat.HandleStatChanged -= OnStatChanged;
		mPriceStat.HandleStatChanged -= OnPriceChanged;
	}
	
	void OnStatChanged(int inInt)
	{
		SetStars();
	}
	
	/// <summary>
	/// Handler for the shared event: it skips the item that raised it and any locked item, then
	/// deselects an item that was selected, leaving the sender as the selected one.
	/// </summary>
	void OnUnlockSelectButton(string inKey)
	{
		if (inKey == mKey || !mIsUnlocked.value)
		{
			return;
		}
		
		if (mIsSelected.value)
		{
			mIsSelected.SetStat(false);
			SetButton();
		}
	}
	
	/// <summary>
	/// Buy path: a locked board is bought only when coins cover mPrice (500 coins and a price of
	/// 300 leave 200), and it becomes selected at once; with too few coins nothing changes but the
	/// click sound still plays. Select path: an owned, unselected board becomes selected. Both
	/// paths set this item's selection before broadcasting, so the other items deselect while this
	/// one keeps its flag.
	/// </summary>
	void OnUnlockButton()
	{
		if (!mIsUnlocked.value && mCoins.value >= mPrice)
		{
			mIsUnlocked.SetStat(true);
			mIsSelected.SetStat(true);
			mCoins.SetStat(mCoins.value - mPrice);
			// The event is not null here because this item joined it in Awake.
			HandleUnlockSelect(mKey);
			SetButton();
			
			Dictionary<string, string> eventInfo = new Dictionary<string, string>();
			eventInfo.Add("Name", mKey);
			NoMetrics.LogEventWithParameters("BoardUnlock", eventInfo, false);
			
			NoAchievement.ReportProgress("Endless" + mKey, 100f);
		}
		else if (mIsUnlocked.value && !mIsSelected.value)
		{
			mIsSelected.SetStat(true);
			HandleUnlockSelect(mKey);
			SetButton();
			NoAchievement.ReportProgress("Endless" + mKey, 100f);
		}
		
		NoSoundManager.sInstance.Play("Button");
	}
	
	/// <summary>
	/// Only the unlocked, selected item writes its board key, four star levels and start level into
	/// Config, so Config follows whichever board is selected. A locked item leaves its button text
	/// unchanged.
	/// </summary>
	void SetButton()
	{
		if (mIsUnlocked.value && mIsSelected.value)
		{
			mButtonText.text = "selected";
			mButtonText.Commit();
			
			Config.sSurfboard = mKey;
			Config.sStabilityLevel = mStabilityStarStat.value;
			Config.sPowerTurnLevel = mPowerTurnStarStat.value;
			Config.sFreeSurfLevel = mFreeStarStat.value;
			Config.sBarrelLevel = mBarrelStarStat.value;
			Config.sStartLevel = mStartLevel;
			
			// The full-star achievement needs all four stat rows at their top value of 3.
			if (mStabilityStarStat.value == 3 && mPowerTurnStarStat.value == 3 && mBarrelStarStat.value == 3 && mFreeStarStat.value == 3)
			{
				NoAchievement.ReportProgress("Endless" + mKey + "Stars", 100f);
			}
		}
		else if (mIsUnlocked.value && !mIsSelected.value)
		{
			mButtonText.text = "select";
			mButtonText.Commit();
		}
	}
	
	/// <summary>
	/// Each switch fills stars from the left according to the level, so level 2 gives Star, Star,
	/// StarEmpty. A value outside 0 to 3 matches no case and leaves that row's sprites as they
	/// were.
	/// </summary>
	void SetStars()
	{
		switch (mStabilityStarStat.value)
		{
		case 0:
			mStabilityStar0.spriteId = mStarEmptyId;
			mStabilityStar1.spriteId = mStarEmptyId;
			mStabilityStar2.spriteId = mStarEmptyId;
			break;
			
		case 1:
			mStabilityStar0.spriteId = mStarId;
			mStabilityStar1.spriteId = mStarEmptyId;
			mStabilityStar2.spriteId = mStarEmptyId;
			break;
			
		case 2:
			mStabilityStar0.spriteId = mStarId;
			mStabilityStar1.spriteId = mStarId;
			mStabilityStar2.spriteId = mStarEmptyId;
			break;
			
		case 3:
			mStabilityStar0.spriteId = mStarId;
			mStabilityStar1.spriteId = mStarId;
			mStabilityStar2.spriteId = mStarId;
			break;
		}
		
		switch (mPowerTurnStarStat.value)
		{
		case 0:
			mPowerTurnStar0.spriteId = mStarEmptyId;
			mPowerTurnStar1.spriteId = mStarEmptyId;
			mPowerTurnStar2.spriteId = mStarEmptyId;
			break;
			
		case 1:
			mPowerTurnStar0.spriteId = mStarId;
			mPowerTurnStar1.spriteId = mStarEmptyId;
			mPowerTurnStar2.spriteId = mStarEmptyId;
			break;
			
		case 2:
			mPowerTurnStar0.spriteId = mStarId;
			mPowerTurnStar1.spriteId = mStarId;
			mPowerTurnStar2.spriteId = mStarEmptyId;
			break;
			
		case 3:
			mPowerTurnStar0.spriteId = mStarId;
			mPowerTurnStar1.spriteId = mStarId;
			mPowerTurnStar2.spriteId = mStarId;
			break;
		}
		
		switch (mFreeStarStat.value)
		{
		case 0:
			mFreeSurfStar0.spriteId = mStarEmptyId;
			mFreeSurfStar1.spriteId = mStarEmptyId;
			mFreeSurfStar2.spriteId = mStarEmptyId;
			break;
			
		case 1:
			mFreeSurfStar0.spriteId = mStarId;
			mFreeSurfStar1.spriteId = mStarEmptyId;
			mFreeSurfStar2.spriteId = mStarEmptyId;
			break;
			
		case 2:
			mFreeSurfStar0.spriteId = mStarId;
			mFreeSurfStar1.spriteId = mStarId;
			mFreeSurfStar2.spriteId = mStarEmptyId;
			break;
			
		case 3:
			mFreeSurfStar0.spriteId = mStarId;
			mFreeSurfStar1.spriteId = mStarId;
			mFreeSurfStar2.spriteId = mStarId;
			break;
		}
			
		switch (mBarrelStarStat.value)
		{
		case 0:
			mBarrelStar0.spriteId = mStarEmptyId;
			mBarrelStar1.spriteId = mStarEmptyId;
			mBarrelStar2.spriteId = mStarEmptyId;
			break;
			
		case 1:
			mBarrelStar0.spriteId = mStarId;
			mBarrelStar1.spriteId = mStarEmptyId;
			mBarrelStar2.spriteId = mStarEmptyId;
			break;
			
		case 2:
			mBarrelStar0.spriteId = mStarId;
			mBarrelStar1.spriteId = mStarId;
			mBarrelStar2.spriteId = mStarEmptyId;
			break;
			
		case 3:
			mBarrelStar0.spriteId = mStarId;
			mBarrelStar1.spriteId = mStarId;
			mBarrelStar2.spriteId = mStarId;
			break;
		}
	}
}
