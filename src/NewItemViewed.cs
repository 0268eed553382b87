/*
 * Shows a "new" marker on a button until the button is pressed; the press sets the bound bool stat
 * and hides the marker.
 */
using UnityEngine;

public class NewItemViewed : MonoBehaviour
{
	public NoStatBool mBoolStat = null;
	public Renderer mNewRenderer = null;

	void Awake()
	{
		NoButton button = GetComponent<NoButton>();
		button.HandleButtonTriggered += OnButton;
		button.HandleModeChanged += OnModeChanged;
	}

	void Start()
	{
		SetVisability(mBoolStat.value);
	}

	void OnButton()
	{
		mBoolStat.SetStat(true, true);
		SetVisability(true);
	}

	/// <summary>
	/// A disabled button keeps the marker as it was, an off button always hides it, and an on
	/// button shows it only if the stat is still false.
	/// </summary>
	void OnModeChanged(NoButton.DisplayMode inMode)
	{
		switch (inMode)
		{
		case NoButton.DisplayMode.kDisabled:
			break;
			
		case NoButton.DisplayMode.kOn:
			SetVisability(mBoolStat.value);
			break;

		case NoButton.DisplayMode.kOff:
			SetVisability(true);
			break;
		}
	}

	/// <summary>
	/// A true argument hides the marker and false shows it, so passing the viewed flag hides the
	/// marker once the item has been viewed.
	/// </summary>
	void SetVisability(bool inIsOff)
	{
		if (inIsOff)
		{
			mNewRenderer.enabled = false;
		}
		else
		{
			mNewRenderer.enabled = true;
		}
	}
}
