/*
 * Runs the loading screen. When coming from the main menu, it shows three text meshes one after
 * another, each fading out, before calling NoLoader.Load; otherwise it waits briefly and then
 * loads. MainGui.LoadGame sets sIsFromMainMenu to true before it loads.
 */
using UnityEngine;
using System.Collections;

public class Loader : MonoBehaviour
{
	public static bool sIsFromMainMenu = true;
	
	private const float kLoadingDelay = 0.25f;
	
	private const float kPoemTime = 0.25f;
	private const float kPoemFade = 0.125f;
	
	private tk2dTextMesh mText0 = null;
	private tk2dTextMesh mText1 = null;
	private tk2dTextMesh mText2 = null;
	
	private void Awake()
	{
		// Cleared before Start; the load is then started by one of the coroutines below.
		NoLoader.sIsLoadOnStart = false;
		
		mText0 = transform.Find("TextMesh0").GetComponent<tk2dTextMesh>();
		mText1 = transform.Find("TextMesh1").GetComponent<tk2dTextMesh>();
		mText2 = transform.Find("TextMesh2").GetComponent<tk2dTextMesh>();
		
		mText0.renderer.enabled = false;
		mText1.renderer.enabled = false;
		mText2.renderer.enabled = false;
	}

	private void Start()
	{
		if (sIsFromMainMenu)
			StartCoroutine(PoemText());
		else
			StartCoroutine(Load());
	}
	
	private IEnumerator PoemText()
	{
		Color color = Color.white;
		
		mText0.renderer.enabled = true;
		
		NoSoundManager.sInstance.Play("LoadingSplash");
		
		yield return new WaitForSeconds(kLoadingDelay);
		
		bool isFading = true;
		float time = 0f;
		// Alpha falls with elapsed time, so each text fades over about one second. With frames of
		// 0.25 s, alpha goes 0.75, 0.5 and 0.25, and the loop ends when time reaches 1 without
		// writing a zero alpha, after which the renderer is hidden.
		while (isFading)
		{
			time += Time.deltaTime;
			if (time >= 1f)
			{
				isFading = false;
			}
			else
			{
				color.a = 1f - time;
				mText0.color = color;
				mText0.Commit();
			}
			yield return 0;
		}
		mText0.renderer.enabled = false;
		
		mText1.renderer.enabled = true;
		
		yield return new WaitForSeconds(kLoadingDelay);
		
		isFading = true;
		time = 0f;
		while (isFading)
		{
			time += Time.deltaTime;
			if (time >= 1f)
			{
				isFading = false;
			}
			else
			{
				color.a = 1f - time;
				mText1.color = color;
				mText1.Commit();
			}
			yield return 0;
		}
		mText1.renderer.enabled = false;
		
		mText2.renderer.enabled = true;
		
		yield return new WaitForSeconds(kLoadingDelay);
		
		isFading = true;
		time = 0f;
		while (isFading)
		{
			time += Time.deltaTime;
			if (time >= 1f)
			{
				isFading = false;
			}
			else
			{
				color.a = 1f - time;
				mText2.color = color;
				mText2.Commit();
			}
			yield return 0;
		}
		mText2.renderer.enabled = false;
			
		yield return new WaitForSeconds(kLoadingDelay);
		
		NoLoader.Load();
	}
	
	private IEnumerator Load()
	{
		yield return new WaitForSeconds(kLoadingDelay);
		NoLoader.Load();
	}
}
