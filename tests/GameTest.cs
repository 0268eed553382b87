using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts from a fresh engine, empty PlayerPrefs and the scripts' statics
/// as declared, with the example's scenes registered; it plays frames of 1/30 s as the start does
/// and fails on any error the engine logged.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected const float kFrame = 1f / 30f;

	private static readonly List<KeyValuePair<FieldInfo, object>> sStatics = new List<KeyValuePair<FieldInfo, object>>();

	static GameTest()
	{
		Assembly[] assemblies = new Assembly[] { typeof(Surfing).Assembly, typeof(NoButton).Assembly, typeof(NoGameCenter).Assembly, typeof(Scenes).Assembly };
		foreach (Assembly assembly in assemblies)
		{
			foreach (Type type in assembly.GetTypes())
			{
				if (type.Namespace != null || type.Name.Contains("<") || type.ContainsGenericParameters)
				{
					continue;
				}
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsInitOnly && !field.IsLiteral)
					{
						sStatics.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
					}
				}
			}
		}
		Scenes.Register();
	}

	protected GameTest()
	{
		Restart();
	}

	public void Dispose()
	{
		Assert.DoesNotContain(EngineHost.log, l => l.StartsWith("Error:"));
	}

	/// <summary>
	/// A fresh engine and the statics the scripts keep back at their declared values.
	/// </summary>
	protected static void Restart()
	{
		EngineHost.Reset();
		foreach (KeyValuePair<FieldInfo, object> pair in sStatics)
		{
			pair.Key.SetValue(null, pair.Value);
			IDictionary dictionary = pair.Value as IDictionary;
			if (dictionary != null)
			{
				dictionary.Clear();
			}
		}
	}

	protected static void Load(string inScene)
	{
		EngineHost.LoadLevel(inScene);
	}

	protected static void Wait(float inSeconds)
	{
		for (float time = inSeconds; time > kFrame * 0.5f; time -= kFrame)
		{
			EngineHost.RunFrame(kFrame);
		}
	}

	/// <summary>
	/// Plays frames until inIsDone holds, for at most inSeconds; false if it never did.
	/// </summary>
	protected static bool WaitFor(Func<bool> inIsDone, float inSeconds)
	{
		for (float time = 0; !inIsDone(); time += kFrame)
		{
			if (time > inSeconds)
			{
				return false;
			}
			EngineHost.RunFrame(kFrame);
		}
		return true;
	}

	/// <summary>
	/// Taps an object on screen, then lets a button's delay pass.
	/// </summary>
	protected static void Tap(string inName)
	{
		Assert.True(EngineHost.Tap(inName), "nothing on screen to tap: " + inName);
		Wait(0.2f);
	}

	protected static void Swipe(bool inIsLeft)
	{
		float from = inIsLeft ? 0.8f : 0.2f;
		EngineHost.Drag(new Vector3(Screen.width * from, Screen.height * 0.5f, 0), new Vector3(Screen.width * (1 - from), Screen.height * 0.5f, 0));
	}

	protected static string Text(string inPath)
	{
		return GameObject.Find(inPath).GetComponent<tk2dTextMesh>().shownText;
	}

	protected static bool Shown(string inPath)
	{
		return GameObject.Find(inPath).renderer.enabled;
	}

	/// <summary>
	/// Whether the object's position lies inside the main camera's view.
	/// </summary>
	protected static bool OnScreen(string inPath)
	{
		Vector3 view = Camera.main.WorldToViewportPoint(GameObject.Find(inPath).transform.position);
		return view.x >= 0 && view.x <= 1 && view.y >= 0 && view.y <= 1;
	}

	protected static int Count(string inLogLine)
	{
		return EngineHost.log.FindAll(l => l.StartsWith(inLogLine)).Count;
	}

	protected static AudioSource Sound(string inName)
	{
		return NoSoundManager.sInstance.GetAudioSource(inName);
	}

	/// <summary>
	/// The menu after its first frame.
	/// </summary>
	protected static void Menu()
	{
		Load("Main");
		Wait(0.1f);
	}

	/// <summary>
	/// From the menu through the loader into the selected wave, until the surfer has popped up.
	/// </summary>
	protected static Surfing Round()
	{
		Menu();
		Tap("ButtonPlay");
		Assert.True(WaitFor(() => EngineHost.loadedLevels.Contains("InGame"), 8));
		Wait(2.5f);
		return Surfing.sInstance;
	}

	/// <summary>
	/// A pickup of that type activated next to the surfer, taken on the next physics step.
	/// </summary>
	protected static void Pickup(SurfingPickupInfo.Type inType)
	{
		NoPickup pickup = NoPickup.Create();
		pickup.transform.position = Surfing.sInstance.player.pos;
		pickup.Activate(new SurfingPickupInfo(inType));
		EngineHost.RunFrame(kFrame);
		Assert.False(pickup.isActive, inType + " was not taken");
	}
}
