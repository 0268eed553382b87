/*
 * Moves one cross-section of the wave along the game line, carrying a copy of the face line and a
 * single pickup placed on it. SetPickup positions and activates the pickup. TranslateAlongPath
 * advances the section and pulls magnetic non-bonus pickups toward the player's distance as the
 * section nears the player. It also fires one missed message once the section passes behind the
 * player. Reset or SetDistance returns the section to the start and deactivates the pickup.
 */
using UnityEngine;

public class CrossSection : MonoBehaviour
{
    bool mIsMissed;

    bool mIsPickupMagnetic;

    float mDis;

    float mActiveTime;

    float mPlayerDis;

    NoLine mLine;
    NoLinePoint mGameLinePoint;
    NoLinePoint mPickupLinePoint;

    NoPickup mPickup;

    Transform mTransform;

    Vector3 mLastPos;
    Vector3 mPickupAim;

    Vector3 mStartPos;
    Vector3 mEndPos;

    public bool isMagnetic
    {
        set { mIsPickupMagnetic = value; }
    }
    public bool isAtEnd
    {
        get { return mGameLinePoint.isAtEnd; }
    }

    public float pathDis
    {
        get { return mGameLinePoint.distance; }
    }
    public float activeTime
    {
        get { return mActiveTime; }
    }

    public NoLine line
    {
        get { return mLine; }
    }
    public NoPickup pickup
    {
        get { return mPickup; }
    }

    public Vector3 pos
    {
        get { return mLine.firstPoint; }
    }
    public Vector3 pickupLinePointPos
    {
        get { return mPickupLinePoint.pos; }
    }

    #region - Creation -

    public static CrossSection Create()
    {
        GameObject gameObject = new GameObject("CrossSection");
        return gameObject.AddComponent<CrossSection>();
    }

    #endregion

    #region - MonoBehaviour Interface -

    void Awake()
    {
        mTransform = transform;

        mLine = gameObject.AddComponent<NoLine>();
        mLine.points = Config.sInstance.mFaceLine.points;

        mPickup = NoPickup.Create();

        mPickupLinePoint = NoLinePoint.Create("PickupLinePoint", mLine);

        mPickup.transform.parent = mPickupLinePoint.transform;
        mPickup.transform.position = mPickupLinePoint.transform.position;

        mGameLinePoint = NoLinePoint.Create("CrossSectionPathPoint", Config.sInstance.mGameLine);
        mTransform.position = mGameLinePoint.pos;

        mLastPos = mGameLinePoint.pos;
        mPickupAim = Vector3.forward;

        // Distance at which the section meets the player: a 100-unit game line with percent 0.7
        // gives 70.
        mPlayerDis = Config.sInstance.mGameLine.distance * Config.sInstance.mPlayerGamePathPercent;

        Reset();
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawLine(mPickupLinePoint.pos, mPickupLinePoint.pos + mPickupAim);
    }
    
    #endregion

    #region - Interface -

    public void Reset()
    {
        mGameLinePoint.Reset();
        mLastPos = mGameLinePoint.pos;

        mTransform.position = mLastPos;

        mActiveTime = 0;

        mPickup.Deactivate();

        mIsMissed = false;
    }

    public void SetPickup(float inPercent, SurfingPickupInfo inInfo)
    {
        mPickupLinePoint.TranslatePercentOfLine(inPercent);
        // mDis keeps the pickup's own resting distance, the start point for the magnetic pull.
        mDis = mPickupLinePoint.distance;
        mPickup.Activate(inInfo);
    }

    public void SetDistance(float inDis)
    {
        Reset();
        TranslateAlongPath(inDis);
    }
    
    #endregion

    #region - Travel -

    public void TranslateAlongPath(float inAmount)
    {
        SurfingPickupInfo info = mPickup.info as SurfingPickupInfo;

        mGameLinePoint.TranslateAlongLine(inAmount);
        mTransform.position = mGameLinePoint.pos;

		mLine.ForceWorldUpdate();

        mLastPos = mGameLinePoint.pos;

        // Adds frame time once per call, whatever distance was moved.
        mActiveTime += Time.deltaTime;

        if (mPickup.isActive && !info.isBonus && mIsPickupMagnetic)
        {
            // Example: with mPlayerDis 70 and the section at 35 this gives 0.5, so the pickup sits
            // halfway between mDis and the player's distance; from 70 onward it sits on the
            // player's distance.
            float playerPickupPercent = Mathf.Clamp(mGameLinePoint.distance / mPlayerDis, 0, 1);
            float playerPickupDis = Mathf.Lerp(mDis, Surfing.sInstance.player.distance, playerPickupPercent);

            mPickupLinePoint.Reset();
            mPickupLinePoint.TranslateAlongLine(playerPickupDis);
        }

        if (mPickup.isActive && !mIsMissed)
        {
            // A section more than 1 unit behind the player in z counts as missed; mIsMissed limits
            // this to one message until Reset.
            if (mTransform.position.z < Surfing.sInstance.player.pos.z - 1)
            {
                mIsMissed = true;
                
                // All three coin types report a coin miss; every other pickup type reports a bonus
                // miss.
                if (info.type == SurfingPickupInfo.Type.kCoin ||
                    info.type == SurfingPickupInfo.Type.kFloaterCoin || 
					info.type == SurfingPickupInfo.Type.kBarrelCoin)
                {
                    NoGameManager.sInstance.FireGameMessage(Surfing.Messages.kCoinMissed);
                }
                else
                {
                    NoGameManager.sInstance.FireGameMessage(Surfing.Messages.kBonusMissed);
                }
            }
        }        
    }

    #endregion
}
