/*
 * Each frame turns the player's screen and goal values into mirrored x positions around the GUI
 * camera's horizontal center, at 0.8 units per unit of input; Hide and Show stop or resume this by
 * toggling enabled.
 */
using UnityEngine;

public class TiltGoalGui : MonoBehaviour
{
    private float mScreenCenter;
    private const float kHeight = -0.5f;
    private const int kDepth = 1;
    private float mScreenRadius;
    
    private Vector3 mTiltPos;
    private Vector3 mTiltGoalPos;
    
    public bool mIsDebug = true;
    
    private void Awake()
    {
        mTiltGoalPos = new Vector3(0, kHeight, kDepth);
        mTiltPos = new Vector3(0, kHeight, kDepth);
    }
    
    private void Start()
    {
        mScreenCenter = Surfing.sInstance.mGuiCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f,0)).x;
        mScreenRadius = 0.8f;
    }
    
    
    public void Hide()
    {
        enabled = false;
    }
    
    public void Show()
    {
        enabled = true;
    }
    
    private void Update()
    {
        // A screenX of 0.5 gives the center minus 0.4.
        mTiltPos.x = mScreenCenter + (-Surfing.sInstance.player.screenX * mScreenRadius);
        mTiltGoalPos.x = mScreenCenter + (-Surfing.sInstance.player.goalX * mScreenRadius);
    }
}
