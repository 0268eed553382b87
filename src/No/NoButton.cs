using UnityEngine;

/// <summary>
/// A tappable button: a tap (OnMouseUpAsButton) counts only in kOn; a toggle flips first, then
/// HandleButtonTriggered is raised after mDelay seconds. Its look is the renderers under "Up".
/// </summary>
public class NoButton : MonoBehaviour
{
	public enum DisplayMode
	{
		kOn,
		kOff,
		kDisabled
	}

	public delegate void OnButtonTriggered();
	public event OnButtonTriggered HandleButtonTriggered;

	public delegate void OnModeChanged(DisplayMode inMode);
	public event OnModeChanged HandleModeChanged;

	public float mDelay = 0.1f;
	public bool mIsToggle;

	private DisplayMode mMode = DisplayMode.kOn;
	private bool mIsToggleOn;

	public bool isToggleOn
	{
		get { return mIsToggleOn; }
	}

	public void SetToggle(bool inIsOn)
	{
		mIsToggleOn = inIsOn;
	}

	public void SetMode(DisplayMode inMode)
	{
		mMode = inMode;
		Transform up = transform.FindChild("Up");
		if (up != null)
			NoUtil.SetRenderers(up, inMode != DisplayMode.kOff);
		if (HandleModeChanged != null)
			HandleModeChanged(inMode);
	}

	private void OnMouseUpAsButton()
	{
		if (mMode != DisplayMode.kOn)
			return;
		if (mIsToggle)
			mIsToggleOn = !mIsToggleOn;
		if (mDelay > 0f)
			Invoke("Trigger", mDelay);
		else
			Trigger();
	}

	private void Trigger()
	{
		if (HandleButtonTriggered != null)
			HandleButtonTriggered();
	}
}
