/*
 * Decides, one call at a time, which pickup GetPickupInfo hands out, using a state machine driven
 * by a call counter. Surfing's level, barrel start, receding and end events switch states and load
 * per-level settings. Idle calls count up to a gap, and then StartPoints opens either a run of
 * coins or, if a bonus was requested, a bonus drawn from a weighted deck. The bonus state ends
 * through OnBonusMissed or OnBonusFinished, and the floater state ends when its sequence finishes.
 * SetState resets mCount to 0 and GetPickupInfo increments it before switching on the state, so
 * the first call in any state sees 1.
 */
using UnityEngine;

public class PickupManager
{
    private float mSinglePickupPointPercent = 1;
    
    /// <summary>
    /// Bonus choices for the current level; entry i matches card i of mPDeck.
    /// </summary>
    private PickupBonusInfo[] mBonusInfo;
    
    private int mPickupGap = 10;
    
    private NoRange mBonusGoalRange;
    private NoRange mPickupCountRange;
    
    private bool mIsBonusRequested;
    private bool mIsBonusRemoved;
    /// <summary>
    /// Set when the dealt bonus is a boost, so the next call follows it with a large coin.
    /// </summary>
    private bool mIsLastBonusBoost;
    
    private int mCount;
    private int mPickupCount;
    private int mFloaterCount;
    
    private NoProbabilityDeck mPDeck;
    private NoProbabilityDeck mCoinDeck;
    
    private SurfingPickupInfo[] mInfos;
    
    private State mState;
    
    public PickupManager()
    {
        mState = State.kOff;
        
        mInfos = SurfingPickupInfo.GetInfoSet();
        
        mIsBonusRemoved = true;
        mIsBonusRequested = false;
        
        // StartPoints uses this deck to choose between a multi-coin run (card 0) and a single coin
        // (any other card).
        mCoinDeck = new NoProbabilityDeck(5, 1.0f);
        
        // Needs Surfing.sInstance to exist at construction; every state change apart from the
        // public calls arrives through these handlers.
        Surfing.sInstance.HandleLevelChange += OnLevelChanged;
        Surfing.sInstance.HandleBarrelStart += OnBarrelStart;
        Surfing.sInstance.HandleBarrelReceding += OnBarrelReceding;
        Surfing.sInstance.HandleBarrelEnd += OnBarrelEnd;
    }
    
    private void OnBarrelEnd()
    {
        SetState(State.kIdle);
    }
    
    private void OnBarrelStart(Barrel inBarrel)
    {
        SetState(State.kBarrel);
    }
    
    private void OnBarrelReceding()
    {
        SetState(State.kOff);
    }
    
    public void OnBonusMissed()
    {
        mIsBonusRemoved = true;
        SetState(State.kIdle);
    }
    
    public void OnBonusFinished()
    {
        mIsBonusRemoved = true;
        SetState(State.kIdle);
    }
    
    public void RequestBonus()
    {
        // Ignored while a dealt bonus has not yet been missed or finished, so a second bonus
        // cannot be queued on top of it.
        if(mIsBonusRemoved)
        {
            mIsBonusRequested = true;
        }
    }
    
    public void OnPopup()
    {
        // Unlike SetState, this keeps mCount, so the idle gap continues from the current count.
        mState = State.kIdle;
    }
    
    private void OnLevelChanged(params object[] inArgs)
    {
        // The first argument is the level index used for every per-level Config table.
        int level = (int)inArgs[0];
        
        mSinglePickupPointPercent = Config.kLevelPickupSinglePointPercent[level];
        mPickupGap = Config.kLevelPickupGaps[level];
        
        mPickupCountRange = Config.kLevelPickupCounts[level];
        mBonusGoalRange = Config.kLevelBonusGoals[level];
        
        mBonusInfo = Config.kLevelPickupBonusInfos[level];
        
        // mPDeck and mBonusInfo are only built here, so the bonus state depends on a level change
        // having happened.
        mPDeck = new NoProbabilityDeck(mBonusInfo.Length, 1.0f);
        
        for(int x = 0; x < mBonusInfo.Length; ++x)
        {
            mPDeck.SetProbability(x, mBonusInfo[x].mProbability);
        }
    }
    
    private SurfingPickupInfo GetInfoFromSet(SurfingPickupInfo.Type inType)
    {
        // Linear search that returns the first info of the type, or null when the set has none.
        for(int x = 0; x < mInfos.Length; ++x)
        {
            if(mInfos[x].type == inType)
            {
                return mInfos[x];
            }
        }
        
        return null;
    }
    
    public SurfingPickupInfo GetPickupInfo()
    {
        int card;
        ++mCount;
        
        switch(mState)
        {
            case State.kIdle:
                if(mCount >= mPickupGap)
                {
                    StartPoints();
                }
            break;
            
            case State.kPoints:
                // With mPickupCount 3, the calls that see mCount 1, 2 and 3 return coins, and the
                // fourth call goes idle.
                if(mCount <= mPickupCount)
                {
                    return GetInfoFromSet(SurfingPickupInfo.Type.kCoin);
                }
                else
                {
                    SetState(State.kIdle);
                    
                    // Counts this call as the first idle one, so a gap of 1 starts the next run at
                    // once; this call still returns null.
                    mCount = 1;
                    
                    if(mCount >= mPickupGap)
                    {
                        StartPoints();
                    }
                }
            break;
            
            case State.kBonus:
                // The bonus is dealt only on the state's first call; later calls return null until
                // OnBonusMissed or OnBonusFinished moves to idle.
                if(mCount == 1)
                {
                    mIsBonusRemoved = false;
                    
                    card = mPDeck.GetCard(true);
                    
                    if(card < mBonusInfo.Length)
                    {
                        if(mBonusInfo[card].mType == SurfingPickupInfo.Type.kBoost)
                        {
                            mIsLastBonusBoost = true;
                        }
                        else
                        {
                            mIsLastBonusBoost = false;
                        }
                        
                        return GetInfoFromSet(mBonusInfo[card].mType);
                    }
                    else
                    {
                        // A card outside mBonusInfo falls back to a barrel pickup.
                        Debug.LogWarning("something went wrong");
                        return GetInfoFromSet(SurfingPickupInfo.Type.kBarrel);
                    }
                }
                else if(mCount == 2)
                {
                    if(mIsLastBonusBoost)
                    {
                        return GetInfoFromSet(SurfingPickupInfo.Type.kLargeCoin);
                    }
                }
            break;
            
            case State.kFloater:
                // With mFloaterCount 3 the calls return coin, coin, end, and the fourth call goes
                // idle and returns null.
                if( mCount < mFloaterCount )
                {
                    return GetInfoFromSet(SurfingPickupInfo.Type.kFloaterCoin);
                }
                else if( mCount == mFloaterCount )
                {
                    return GetInfoFromSet(SurfingPickupInfo.Type.kFloaterEnd);
                }
                
                mIsBonusRequested = false;
                
                SetState(State.kIdle);
                
                // Leaves mCount at 1 after SetState's reset, so this call counts toward the idle
                // gap.
                ++mCount;
            break;
            
            case State.kBarrel:
                return GetInfoFromSet(SurfingPickupInfo.Type.kBarrelCoin);
        }
        
        // kOff, and any branch that does not return, hands out no pickup.
        return null;
    }
    
    private void StartPoints()
    {
        
        if(mIsBonusRequested)
        {
            SetState(State.kBonus);
            
            mIsBonusRequested = false;
        }
        else
        {
            
            // Card 0 gives a run sized from the level's count range; any other card gives a single
            // coin.
            if( mCoinDeck.GetCard(true) == 0 )
            {
                mPickupCount = mPickupCountRange.GetRandomInt();
            }
            else
            {
                mPickupCount = 1;    
            }
            
            SetState(State.kPoints);
        }
    }
    
    public void SetFloaterState(int inFloaterCount)
    {
        mFloaterCount = inFloaterCount;
        SetState(State.kFloater);
    }
    
    private void SetState(State inState)
    {
        mCount = 0;
        mState = inState;
    }
    
    private enum State
    {
        kOff,
        kIdle,
        kPoints,
        kBonus,
        kFloater,
        kBarrel,
    }
}
