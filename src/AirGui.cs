/*
 * Component whose Show and Hide only toggle its own enabled flag; rotation is write-only storage.
 */
using UnityEngine;

public class AirGui : MonoBehaviour 
{
	float mRotation;

	public bool mIsDebug = true;

	public float rotation
	{
		set { mRotation = value; }
	}

	void Awake()
	{

	}

	public void Hide()
	{
		enabled = false;
	}

	public void Show()
	{
		enabled = true;
	}
}
