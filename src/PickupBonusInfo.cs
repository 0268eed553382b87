/*
 * Serializable pickup type and weight pair that PickupManager loads into its bonus deck.
 */
using System;

[Serializable]
public class PickupBonusInfo
{
    public SurfingPickupInfo.Type mType;
    public float mProbability;
    
    public PickupBonusInfo(SurfingPickupInfo.Type inType, float inProbability)
    {
        mType = inType;
        mProbability = inProbability;
    }
}
