/*
 * A lazily created shared instance lets any code raise or listen for the show-infinite and
 * hide-infinite actions; each Fire method invokes its event only when it has subscribers.
 */
using UnityEngine;

public class SurfingEvents
{
	public delegate void OnSurfingAction();
	
	private static SurfingEvents sGlobalInstance;
	
	public static SurfingEvents sInstance
	{
		get
		{
			if (sGlobalInstance == null)
			{
				sGlobalInstance = new SurfingEvents();
			}
			
			return sGlobalInstance;
		}
	}
	
	public event OnSurfingAction HandleShowInfinite;

    public event OnSurfingAction HandleHideInfinite;
	
	public void FireHideInfinite()
	{
		if (HandleHideInfinite != null)
		{
			HandleHideInfinite();
		}
	}
	
	public void FireShowInfinite()
	{
		if (HandleShowInfinite != null)
		{
			HandleShowInfinite();
		}
	}
}
