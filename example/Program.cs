using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays the engine's host. Loads the splash screen, then runs the commands read from
/// standard input, one a line ("#" starts a comment; a missing or bad number is reported), while
/// the host prints each scene it loads: wait SECONDS, tilt X, tap NAME, swipe left|right, show, debug.
/// PlayerPrefs live in --prefs FILE (PlayerPrefs.txt by default), saved when the input ends.
/// </summary>
public static class Program
{
	private const float kFrameTime = 1f / 30f;

	public static void Main(string[] inArgs)
	{
		string prefs = "PlayerPrefs.txt";
		for (int i = 0; i + 1 < inArgs.Length; ++i)
		{
			if (inArgs[i] == "--prefs")
			{
				prefs = inArgs[i + 1];
			}
		}

		EngineHost.SetPrefsFile(prefs);
		Scenes.Register();
		EngineHost.LoadLevel("Splash");
		EngineHost.RunFrame(kFrameTime);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			RunCommand(line, Console.Out);
		}
		EngineHost.SavePrefs();
	}

	public static void RunCommand(string inLine, TextWriter inOut)
	{
		int comment = inLine.IndexOf('#');
		string command = (comment < 0 ? inLine : inLine.Substring(0, comment)).Trim();
		string[] words = command.Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}

		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		float number = 0;
		inOut.WriteLine("> " + command);
		if ((words[0] == "wait" || words[0] == "tilt") && !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
		{
			inOut.WriteLine("not a number: " + arg);
			return;
		}
		switch (words[0])
		{
		case "wait":
			for (float time = number; time > kFrameTime * 0.5f; time -= kFrameTime)
			{
				EngineHost.RunFrame(kFrameTime);
			}
			break;
		case "tilt":
			EngineHost.SetTilt(number);
			break;
		case "tap":
			Tap(arg, inOut);
			break;
		case "swipe":
			float from = arg == "left" ? 0.8f : 0.2f;
			EngineHost.Drag(new Vector3(Screen.width * from, Screen.height * 0.5f, 0), new Vector3(Screen.width * (1 - from), Screen.height * 0.5f, 0));
			break;
		case "show":
			Show(inOut);
			break;
		case "debug":
			Config.sIsDebugMenuOn = true;
			break;
		default:
			inOut.WriteLine("unknown command: " + words[0]);
			break;
		}
	}

	/// <summary>
	/// An object on screen, as Unity taps it; else the debug HUD's button of that label.
	/// </summary>
	private static void Tap(string inName, TextWriter inOut)
	{
		if (EngineHost.Tap(inName))
		{
			return;
		}
		if (!EngineHost.guiLabels.Contains(inName))
		{
			inOut.WriteLine("nothing to tap: " + inName);
			return;
		}
		EngineHost.ClickLabel(inName);
		EngineHost.RunFrame(kFrameTime);
	}

	/// <summary>
	/// The loaded scenes, each text and sprite on screen, the high lines and the other meshes shown,
	/// the debug HUD's labels and the meshes drawn in the last frame.
	/// </summary>
	private static void Show(TextWriter inOut)
	{
		List<string> levels = EngineHost.loadedLevels;
		int first = Mathf.Max(0, levels.LastIndexOf(EngineHost.loadedLevel));
		inOut.WriteLine("scenes: " + string.Join(", ", levels.GetRange(first, levels.Count - first)));
		foreach (tk2dTextMesh text in UnityEngine.Object.FindObjectsOfType(typeof(tk2dTextMesh)) as tk2dTextMesh[])
		{
			if (text.shownText != string.Empty && IsOnScreen(text))
			{
				inOut.WriteLine(PathOf(text.transform) + ": " + text.shownText);
			}
		}
		foreach (tk2dSprite sprite in UnityEngine.Object.FindObjectsOfType(typeof(tk2dSprite)) as tk2dSprite[])
		{
			if (IsOnScreen(sprite))
			{
				inOut.WriteLine(PathOf(sprite.transform) + ": " + sprite.mSpriteNames[Mathf.Clamp(sprite.spriteId, 0, sprite.mSpriteNames.Length - 1)]);
			}
		}
		Surfboard surfboard = UnityEngine.Object.FindObjectOfType(typeof(Surfboard)) as Surfboard;
		if (surfboard != null)
		{
			inOut.WriteLine("surfer @ " + surfboard.transform.position);
		}
		foreach (LineRenderer line in UnityEngine.Object.FindObjectsOfType(typeof(LineRenderer)) as LineRenderer[])
		{
			if (line.enabled)
			{
				inOut.WriteLine("line: " + PathOf(line.transform) + " @ " + line.transform.position);
			}
		}
		foreach (MeshRenderer mesh in UnityEngine.Object.FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[])
		{
			if (mesh.enabled && mesh.GetComponent<tk2dSprite>() == null && mesh.GetComponent<tk2dTextMesh>() == null)
			{
				Vector2 offset = mesh.sharedMaterial == null ? Vector2.zero : mesh.sharedMaterial.mainTextureOffset;
				inOut.WriteLine("mesh: " + PathOf(mesh.transform) + " @ " + mesh.transform.position + " rot " + mesh.transform.eulerAngles + " uv " + offset);
			}
		}
		if (EngineHost.guiLabels.Count > 0)
		{
			inOut.WriteLine("hud: " + string.Join(" | ", EngineHost.guiLabels));
		}
		foreach (string draw in EngineHost.draws)
		{
			inOut.WriteLine("drawn: " + draw);
		}
	}

	private static bool IsOnScreen(Component inComponent)
	{
		if (!inComponent.renderer.enabled)
		{
			return false;
		}
		foreach (Camera camera in UnityEngine.Object.FindObjectsOfType(typeof(Camera)) as Camera[])
		{
			Vector3 view = camera.WorldToViewportPoint(inComponent.transform.position);
			if (camera.orthographic && view.x >= 0 && view.x <= 1 && view.y >= 0 && view.y <= 1)
			{
				return true;
			}
		}
		return false;
	}

	private static string PathOf(Transform inTransform)
	{
		return inTransform.parent == null ? "/" + inTransform.name : PathOf(inTransform.parent) + "/" + inTransform.name;
	}
}
