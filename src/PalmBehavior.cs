/*
 * Sways the object's z rotation back and forth across mRotationRange. mT bounces between 0 and 1
 * at mVel per second, and Hermite easing slows the turn at each end.
 */
using UnityEngine;

public class PalmBehavior : MonoBehaviour
{
	public float mVel = 0f;
	public NoRange mRotationRange = null;

	private bool mIsForward = false;
	private float mT = 0f;
	private float mDistance = 0f;
	private Transform mTransform = null;

	void Start()
	{
		mTransform = transform;
		// Cached once, so later changes to the range's distance are not picked up.
		mDistance = mRotationRange.distance;
	}

	void Update()
	{
		if (mT >= 1f)
		{
			mIsForward = false;
			mT = 1f;
		}
		else if (mT <= 0f)
		{
			mIsForward = true;
			mT = 0f;
		}

		if (mIsForward)
			mT += mVel*Time.deltaTime;
		else
			mT -= mVel*Time.deltaTime;

		mTransform.localEulerAngles = new Vector3(0, 0, mRotationRange.min+mDistance*Mathfx.Hermite(0f, 1f, mT));
	}
}
