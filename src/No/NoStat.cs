using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A value saved in PlayerPrefs under mKey, always as a string; read in Awake (mDefault when none
/// is saved) and raised once in Start so that handlers added in Awake receive it.
/// </summary>
public class NoStat<T> : MonoBehaviour
{
	public delegate void OnStatChanged(T inValue);
	public event OnStatChanged HandleStatChanged;

	public string mKey = string.Empty;
	public T mDefault;

	private T mValue;
	private bool mIsLoaded;

	public T value
	{
		get { Load(); return mValue; }
	}

	protected void Awake()
	{
		Load();
	}

	protected void Start()
	{
		if (HandleStatChanged != null)
			HandleStatChanged(mValue);
	}

	public void SetStat(T inValue, bool inIsSaved = false)
	{
		mValue = inValue;
		mIsLoaded = true;
		PlayerPrefs.SetString(mKey, Convert.ToString(inValue, CultureInfo.InvariantCulture));
		if (inIsSaved)
			PlayerPrefs.Save();
		if (HandleStatChanged != null)
			HandleStatChanged(inValue);
	}

	public void Reset()
	{
		SetStat(mDefault);
	}

	/// <summary>
	/// The live stat of type S with that key, or null; loaded even if its Awake has not run yet.
	/// </summary>
	protected static S Find<S>(string inKey) where S : NoStat<T>
	{
		S[] stats = FindObjectsOfType(typeof(S)) as S[];
		for (int i = 0; i < stats.Length; i++)
		{
			if (stats[i].mKey == inKey)
			{
				stats[i].Load();
				return stats[i];
			}
		}
		return null;
	}

	private void Load()
	{
		if (mIsLoaded)
			return;
		mIsLoaded = true;
		string text = PlayerPrefs.GetString(mKey, null);
		mValue = text == null ? mDefault : (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
	}
}
