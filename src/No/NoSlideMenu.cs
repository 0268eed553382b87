using UnityEngine;

/// <summary>
/// A panel of items (one a child, mItemWidth apart along x) slid onto and off the screen. While
/// on, a drag toward smaller x longer than mSwipeDistance pixels shows the next item and raises
/// HandleSlideLeft; toward larger x the previous item and HandleSlideRight.
/// </summary>
public class NoSlideMenu : MonoBehaviour
{
	public delegate void OnSlide();
	public event OnSlide HandleSlideLeft;
	public event OnSlide HandleSlideRight;

	public Transform mPanel;
	public Vector3 mOnPos;
	public Vector3 mOffPos;
	public float mItemWidth;
	public float mSwipeDistance = 50f;

	private bool mIsOn;
	private int mItem;
	private float mDownX;

	private void Awake()
	{
		mPanel.localPosition = mOffPos;
	}

	public void SetMenuOn()
	{
		mIsOn = true;
		mPanel.localPosition = mOnPos - new Vector3(mItem * mItemWidth, 0f, 0f);
	}

	public void SetMenuOff()
	{
		mIsOn = false;
		mPanel.localPosition = mOffPos;
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
			mDownX = Input.mousePosition.x;
		if (!mIsOn || !Input.GetMouseButtonUp(0))
			return;

		float drag = Input.mousePosition.x - mDownX;
		if (drag < -mSwipeDistance && mItem < mPanel.childCount - 1)
		{
			mItem++;
			SetMenuOn();
			if (HandleSlideLeft != null)
				HandleSlideLeft();
		}
		else if (drag > mSwipeDistance && mItem > 0)
		{
			mItem--;
			SetMenuOn();
			if (HandleSlideRight != null)
				HandleSlideRight();
		}
	}
}
