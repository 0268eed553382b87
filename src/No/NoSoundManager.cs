using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sounds: each child with an AudioSource is a sound named after the child. The first
/// manager outlives scene loads. A later one, as each scene holds one, hands over the sounds the
/// first has lost (a sound attached to a scene object goes with that scene) and removes itself.
/// </summary>
public class NoSoundManager : MonoBehaviour
{
	public static NoSoundManager sInstance;

	private Dictionary<string, AudioSource> mSounds = new Dictionary<string, AudioSource>();

	private bool mIsMuted;

	private void Awake()
	{
		if (sInstance != null && sInstance != this)
		{
			sInstance.TakeSounds(transform);
			Destroy(gameObject);
			return;
		}

		sInstance = this;
		DontDestroyOnLoad(gameObject);
		TakeSounds(transform);
	}

	private void TakeSounds(Transform inFrom)
	{
		for (int i = inFrom.childCount - 1; i >= 0; --i)
		{
			Transform child = inFrom.GetChild(i);
			AudioSource source = child.GetComponent<AudioSource>();
			AudioSource old;

			if (source == null || mSounds.TryGetValue(child.name, out old) && old != null)
				continue;

			mSounds[child.name] = source;
			source.mute = mIsMuted;

			if (inFrom != transform)
				child.parent = transform;
		}
	}

	public AudioSource GetAudioSource(string inName)
	{
		AudioSource source;

		if (mSounds.TryGetValue(inName, out source) && source != null)
			return source;

		Debug.LogWarning("NoSoundManager: no sound " + inName);
		return null;
	}

	public Transform GetTransform(string inName)
	{
		AudioSource source = GetAudioSource(inName);
		return source == null ? null : source.transform;
	}

	public void Play(string inName)
	{
		Play(GetAudioSource(inName), 1);
	}

	public void Play(string inName, Vector3 inPos)
	{
		Play(inName, inPos, 1);
	}

	public void Play(string inName, Vector3 inPos, float inPitch)
	{
		AudioSource source = GetAudioSource(inName);

		if (source != null)
			source.transform.position = inPos;

		Play(source, inPitch);
	}

	private void Play(AudioSource inSource, float inPitch)
	{
		if (inSource == null)
			return;

		inSource.pitch = inPitch;
		inSource.Play();
	}

	public void SetVolume(string inName, float inVolume)
	{
		AudioSource source = GetAudioSource(inName);

		if (source != null)
			source.volume = inVolume;
	}

	public void Mute()
	{
		SetMute(true);
	}

	public void UnMute()
	{
		SetMute(false);
	}

	private void SetMute(bool inIsMuted)
	{
		mIsMuted = inIsMuted;

		foreach (AudioSource source in mSounds.Values)
		{
			if (source != null)
				source.mute = inIsMuted;
		}
	}
}
