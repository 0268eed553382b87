/*
 * Runs one wave's unlock-and-select button in a menu and keeps its state in stats named after
 * mKey. A press buys a locked wave when the coin stat covers the price, or selects an unlocked
 * one. Either way, the key is broadcast on a static event shared by every item, and other unlocked
 * items that are selected drop their selection. SetButton shows the state on the button and writes
 * the selected key to Config.sWave.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveMenuItem : MonoBehaviour
{
    /// <summary>
    /// Must be set before Awake, which builds the stat names from it, such as the key followed by
    /// IsUnlocked.
    /// </summary>
    public string mKey = string.Empty;
    public string mName = string.Empty;
    
    
    private delegate void OnUnlockSelect(string inKey);    
    /// <summary>
    /// Static, so all items share it; each item subscribes in Awake and unsubscribes in OnDestroy.
    /// </summary>
    private static event OnUnlockSelect HandleUnlockSelect;
    
    /// <summary>
    /// Kept in step with the price stat by OnPriceChanged and compared with the coin stat on
    /// purchase.
    /// </summary>
    private int mPrice;
    
    private NoButton mUnlockButton;
    
    private NoStatBool mIsUnlocked;
    private NoStatBool mIsSelected;
    private NoStatInt mCoins;
    private NoStatInt mPriceStat;
    
    private NoDynamicTextMesh mPriceText;
    private tk2dTextMesh mTitleText;
    private tk2dTextMesh mButtonText;
    
    private void Awake()
    {
        Transform t = transform;
        
        mUnlockButton = t.FindChild("ButtonUnlock").GetComponent<NoButton>();
        mUnlockButton.HandleButtonTriggered += OnUnlockButton;
        
        mButtonText = t.FindChild("ButtonUnlock/Up/TextMesh").GetComponent<tk2dTextMesh>();
        
        mCoins = NoStatInt.Find("Coins");
        
        mPriceText = t.FindChild("TextPrice").GetComponent<NoDynamicTextMesh>();
        
        mTitleText = t.FindChild("TextTitle").GetComponent<tk2dTextMesh>();
        
        mIsUnlocked = NoStatBool.Find(mKey + "IsUnlocked");
        mIsSelected = NoStatBool.Find(mKey + "IsSelected");
        
        mPriceStat = NoStatInt.Find(mKey + "Price");
        
        mPriceStat.HandleStatChanged += OnPriceChanged;
        
        HandleUnlockSelect += OnUnlockSelectButton;
    }
    
    private void OnPriceChanged(int inInt)
    {
        mPrice = inInt;
        
        if(inInt != 0)
        {
            mPriceText.SetText(inInt.ToString());
        }
        else
        {
            // A zero price shows free, without comma separation.
            mPriceText.mIsCommaSeperated = false;
            mPriceText.SetText("free");
        }
    }
    
    private void Start()
    {
        if(mName == string.Empty)
        {
            mTitleText.text = mKey.ToLower();
        }
        else
        {
            mTitleText.text = mName;
        }
        
        mTitleText.Commit();
        
        SetButton();
    }
    
    private void OnDestroy()
    {
        HandleUnlockSelect -= OnUnlockSelectButton;
        mPriceStat.HandleStatChanged -= OnPriceChanged;
    }
    
    private void OnUnlockSelectButton(string inKey)
    {
        // The item that broadcast, and any locked item, ignore the broadcast.
        if(inKey == mKey || mIsUnlocked.value == false)
        {
            return;
        }
        
        if(mIsSelected.value)
        {
            mIsSelected.SetStat(false);
            SetButton();
        }
    }
    
    private void OnUnlockButton()
    {
        // Purchase path: unlock, select and spend in one step, then tell the other items before
        // updating this button.
        if(!mIsUnlocked.value && mCoins.value >= mPrice)
        {
            mIsUnlocked.SetStat(true);
            mIsSelected.SetStat(true);
            mCoins.SetStat(mCoins.value - mPrice);
            
            HandleUnlockSelect.Invoke(mKey);
            SetButton();

            Dictionary<string,string> parms = new Dictionary<string, string>();
            parms.Add("Name", mKey);
            NoMetrics.LogEventWithParameters("WaveUnlock", parms, false);
            NoAchievement.ReportProgress("Endless" + mKey, 100);
        }
        else if(mIsUnlocked.value && !mIsSelected.value)
        {
            mIsSelected.SetStat(true);
            
            HandleUnlockSelect.Invoke(mKey);
            NoAchievement.ReportProgress("Endless" + mKey, 100);
            SetButton();
        }
		
		// The sound plays on every press, including presses that change nothing.
		NoSoundManager.sInstance.Play("Button");
    }
    
    /// <summary>
    /// A locked item matches neither branch and keeps its current button text.
    /// </summary>
    private void SetButton()
    {
        if(mIsUnlocked.value && mIsSelected.value)
        {
            mButtonText.text = "selected";
            mButtonText.Commit();
            
            Config.sWave = mKey;
        }
        else if(mIsUnlocked.value && !mIsSelected.value)
        {
            mButtonText.text = "select";
            mButtonText.Commit();
        }
    }
}
