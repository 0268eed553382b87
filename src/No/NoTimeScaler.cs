/*
 * Create adds a scaler on its own object and starts it. Each Update adds the unscaled frame time,
 * so the ease keeps running even at a time scale of zero. It sets the scale by a linear blend
 * until the full time has passed.
 */
using UnityEngine;

/// <summary>
/// Eases Time.timeScale from one value to another over seconds of real, unscaled time.
/// </summary>
public class NoTimeScaler : MonoBehaviour
{
	private float mStart;

	private float mEnd;

	private float mTime;

	private float mElapsed;

	private bool mIsScaling;

	public static NoTimeScaler Create(float inStart, float inEnd, float inTime)
	{
		NoTimeScaler scaler = new GameObject("NoTimeScaler").AddComponent<NoTimeScaler>();
		scaler.StartScaling(inStart, inEnd, inTime);
		return scaler;
	}

	public void StartScaling(float inStart, float inEnd, float inTime)
	{
		mStart = inStart;
		mEnd = inEnd;
		mTime = inTime;
		mElapsed = 0;
		mIsScaling = true;
		Time.timeScale = inStart;
	}

	public void Stop()
	{
		// Stop leaves Time.timeScale at the last value it reached.
		mIsScaling = false;
	}

	private void Update()
	{
		if (!mIsScaling)
			return;

		mElapsed += Time.unscaledDeltaTime;
		// A time of zero or less jumps straight to the end value. For example, start 1, end 0 and
		// time 2 give 0.5 after one second.
		float per = mTime > 0 ? Mathf.Clamp(mElapsed / mTime, 0, 1) : 1;
		Time.timeScale = Mathf.Lerp(mStart, mEnd, per);
		mIsScaling = per < 1;
	}
}
