/*
 * Plays a timed splash scene. After mHideTime seconds it swaps the title for the wet-sand image.
 * After mTime seconds, or when the skip button is pressed, it loads the "Main" level, and both
 * routes depend on mIsLoadOnFinish.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour
{
	public bool mIsLoadOnFinish = true;
	public float mTime = 4.0f;
	
	public float mHideTime = 3.0f;
	
	private NoButton mSkipButton;
	
	private Renderer mTitleRenderer;
	private Renderer mWetSandRenderer;
	
	// Use this for initialization
	private void Start()
	{
		mSkipButton = GameObject.Find("/SkipButton").GetComponent<NoButton>();
		mSkipButton.HandleButtonTriggered += OnSkipButton;
		
		mTitleRenderer = GameObject.Find("/Title").renderer;
		mWetSandRenderer = GameObject.Find("/Splash/WetSand").renderer;
		// The wet sand starts hidden, and HideTitle reveals it once the title is hidden.
		mWetSandRenderer.enabled = false;
		
		StartCoroutine(LoadTimer());
		StartCoroutine(HideTitle());
	}
	
	private IEnumerator HideTitle()
	{
		yield return new WaitForSeconds(mHideTime);
		mWetSandRenderer.enabled = true;
		mTitleRenderer.enabled = false;
	}
	
	private void OnSkipButton()
	{
		Load();
	}
	
	private void Load()
	{
		if(mIsLoadOnFinish)
		{
			Application.LoadLevel("Main");
		}
	}
	
	private IEnumerator LoadTimer()
	{
		yield return new WaitForSeconds(mTime);
		Load();
	}
}
