using UnityEngine;

/// <summary>
/// Registers the game's scenes and resources with the engine, as the built game holds them: the
/// splash screen, the menu, the loader, one scene a wave (named by its menu key), the in-game GUI
/// and the surfboard prefabs. Also builds the two small screens, the splash and the loader.
/// </summary>
public static class Scenes
{
	public const string kSurfboardPath = "Surfing/Prefabs/Surfboards/";

	public static readonly string[] kBoards = new string[] { "Fun", "Fish", "Thruster", "RoundPin" };
	public static readonly string[] kWaves = new string[] { "Backdoor", "Pipeline" };
	public static readonly Config.Dir[] kWaveDirs = new Config.Dir[] { Config.Dir.kRight, Config.Dir.kLeft };

	private static readonly string[] kVerses = new string[] { "the sea draws a breath", "a line stands up on the reef", "paddle, rise, and go" };

	public static void Register()
	{
		EngineHost.RegisterScene("Splash", BuildSplash);
		EngineHost.RegisterScene("Main", MainScene.Build);
		EngineHost.RegisterScene("Loader", BuildLoader);
		EngineHost.RegisterScene("InGame", InGameScene.Build);

		for (int i = 0; i < kWaves.Length; ++i)
		{
			Config.Dir dir = kWaveDirs[i];
			EngineHost.RegisterScene(kWaves[i], () => WaveScene.Build(dir));
		}

		for (int i = 0; i < kBoards.Length; ++i)
		{
			EngineHost.RegisterResource(kSurfboardPath + kBoards[i], WaveScene.Surfboard(kBoards[i]));
		}
		EngineHost.RegisterResource(kSurfboardPath + "Debug", WaveScene.Surfboard("Debug"));
	}

	private static void BuildSplash()
	{
		SceneKit.Sounds();
		SceneKit.GuiCamera();
		SceneKit.Node("SplashScreen", null, 0, 0).AddComponent<SplashScreen>();
		SceneKit.Button("SkipButton", null, 6, -4.2f, "skip");
		SceneKit.Sprite("Title", null, 0, 1, "title");
		SceneKit.Sprite("WetSand", SceneKit.Node("Splash", null, 0, 0).transform, 0, 0, "wetSand");
	}

	private static void BuildLoader()
	{
		SceneKit.Sounds();
		SceneKit.GuiCamera();
		Transform loader = SceneKit.Node("Loader", null, 0, 0).transform;
		for (int i = 0; i < kVerses.Length; ++i)
		{
			SceneKit.Label("TextMesh" + i, loader, 0, 0, kVerses[i]);
		}
		loader.gameObject.AddComponent<Loader>();
		SceneKit.Node("NoLoader", null, 0, 0).AddComponent<NoLoader>();
	}
}
