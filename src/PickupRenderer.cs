/*
 * Draws every active pickup on the wave each frame, using one pre-built sub-renderer per pickup
 * type. Awake pairs each type with its prefab and marks only the boost as carrying text. Update
 * walks the wave's active cross sections and passes each active pickup's position and active time
 * to the sub-renderer whose type matches. A level change rewrites the boost label with a level
 * multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

public class PickupRenderer : MonoBehaviour
{
    public GameObject mAir;
    public GameObject mBarrel;
    public GameObject mBarrelCoin;
    public GameObject mBoost;
    public GameObject mCoin;
    public GameObject mCoinMissed;
    public GameObject mFree;
    public GameObject mFloater;
    public GameObject mFloaterCoin;
    public GameObject mLargeCoin;
    public GameObject mPowerTurn;

    /// <summary>
    /// Searched in order; a pickup whose type has no entry here is not drawn.
    /// </summary>
    private List<PickupSubRenderer> mSubRenderers;
    
    private void Awake()
    {
        mSubRenderers = new List<PickupSubRenderer>();
        
        mSubRenderers.Add(new PickupSubRenderer(SurfingPickupInfo.Type.kAir, mAir, false));
        mSubRenderers.Add(new PickupSubRenderer(SurfingPickupInfo.Type.kBarrel, mBarrel, false));
        mSubRenderers.Add(new PickupSubRenderer(SurfingPickupInfo.Type.kBarrelCoin, mBarrelCoin, false));
        mSubRenderers.Add(new PickupSubRenderer(SurfingPickupInfo.Type.kBoost, mBoost, true));
        mSubRenderers.Add(new PickupSubRenderer(SurfingPickupInfo.Type.kCoin, mCoin, false));
        mSubRenderers.Add(new PickupSubRenderer(SurfingPickupInfo.Type.kCoinMissed, mCoinMissed, false));
        mSubRenderers.Add(new PickupSubRenderer(SurfingPickupInfo.Type.kFloater, mFloater, false));
        mSubRenderers.Add(new PickupSubRenderer(SurfingPickupInfo.Type.kFloaterCoin, mFloaterCoin, false));
        mSubRenderers.Add(new PickupSubRenderer(SurfingPickupInfo.Type.kLargeCoin, mLargeCoin, false));
        mSubRenderers.Add(new PickupSubRenderer(SurfingPickupInfo.Type.kPowerTurn, mPowerTurn, false));
        mSubRenderers.Add(new PickupSubRenderer(SurfingPickupInfo.Type.kFree, mFree, false));
    }
    
    private void Start()
    {
        // Subscribed in Start, which runs after Awake has built the mSubRenderers list that the
        // handler reads.
        Surfing.sInstance.HandleLevelChange += OnLevelChanged;
    }
    
    private void OnLevelChanged(params object[] inArgs)
    {
        int level = (int)inArgs[0];
        
        // The label shows the next level's multiplier, except on the last level, which shows its
        // own: with five multipliers, level 2 shows entry 3 and level 4 shows entry 4.
        if(level != Config.kLevelMultiplier.Length - 1)
        {
            ++level;
        }
        
        for(int x = 0; x < mSubRenderers.Count; ++x)
        {
            if(mSubRenderers[x].mType == SurfingPickupInfo.Type.kBoost)
            {
                mSubRenderers[x].SetText("x" + Config.kLevelMultiplier[level].ToString());
                // Awake adds exactly one boost sub-renderer, so the search stops at it.
                break;
            }
        }
    }
    
    private void Update()
    {
        List<CrossSection> sections = Surfing.sInstance.wave.activeCrossSections;
        for(int x = 0; x < sections.Count; ++x)
        {
            if(sections[x].pickup.isActive)
            {
                for(int y = 0; y < mSubRenderers.Count; ++y)
                {
                    SurfingPickupInfo info = sections[x].pickup.info as SurfingPickupInfo;
                    if(mSubRenderers[y].type == info.type)
                    {
                        // The active time picks the grow-in frame inside the sub-renderer.
                        mSubRenderers[y].Render(sections[x].pickup.pos, sections[x].activeTime);
                        break;
                    }
                }
            }
        }
    }
}
