using UnityEngine;

/// <summary>
/// A wave scene and the surfboard prefabs. The wave's lines: the game line runs 60 from far to
/// near in z; the face line rises 10 across the wave toward the side it breaks to; the mesh line
/// runs the game line on 60 further out, and the mesh cross line is the wave's section, from the
/// flat in front over the face to the lip. The face sits in the middle of the GUI camera's view.
/// </summary>
public static class WaveScene
{
	private static readonly string[] kPickups = new string[] { "Air", "Barrel", "BarrelCoin", "Boost", "Coin", "CoinMissed", "Free", "Floater", "FloaterCoin", "LargeCoin", "PowerTurn" };

	public static void Build(Config.Dir inDir)
	{
		float side = inDir == Config.Dir.kRight ? 1 : -1;
		Vector3 origin = new Vector3(-4 * side, -3, 0);

		SceneKit.Sounds();
		Camera camera = SceneKit.GuiCamera();

		Config config = SceneKit.Node("Config", null, 0, 0).AddComponent<Config>();
		config.mDir = inDir;
		config.mColors = new Color[] { new Color(0.05f, 0.25f, 0.45f), new Color(0.1f, 0.55f, 0.65f), new Color(0.9f, 0.97f, 1) };
		config.mGameLine = NoLine.Create("GameLine", new Vector3[] { origin + new Vector3(0, 0, 60), origin });
		config.mMeshLine = NoLine.Create("MeshLine", new Vector3[] { origin + new Vector3(0, 0, 120), origin });
		config.mFaceLine = NoLine.Create("FaceLine", Shape(side, 0, 0, 4, 2, 8, 6));
		config.mMeshCrossLine = NoLine.Create("MeshCrossLine", Shape(side, -6, -0.5f, 0, 0, 4, 2, 8, 6, 9.5f, 8.5f, 8.5f, 9.5f));
		config.mWaveMaterial = SceneKit.Mat("Wave");
		config.mWaveMaterial.mainTextureScale = new Vector2(1, 4);
		config.mWakeMaterial = SceneKit.Mat("Wake");
		ParticleEmitter emitter = SceneKit.Node("WakeParticle", null, 0, 0).AddComponent<ParticleEmitter>();
		emitter.minEmission = 20;
		emitter.maxEmission = 40;
		emitter.worldVelocity = new Vector3(1, 1, 0);
		config.mWakeParticlePrefab = EngineHost.MakePrefab(emitter.gameObject);

		SceneKit.Node("GameManager", null, 0, 0).AddComponent<NoGameManager>();

		GameObject surfingObject = SceneKit.Node("Surfing", null, 0, 0);
		Surfing surfing = surfingObject.AddComponent<Surfing>();
		surfing.mConfig = config;
		surfing.mGuiCamera = camera;
		surfingObject.AddComponent<DebugRenderer>();
		surfingObject.AddComponent<AirGui>();
		surfingObject.AddComponent<TiltGoalGui>();
		surfingObject.AddComponent<DebugGui>();

		// Splashes fly up from a box low on the screen; the small ones are tapped for points.
		GameObject splashes = SceneKit.Node("SplashBonusManager", null, 0, 0);
		SceneKit.Node("LowerLeft", splashes.transform, -5, -1.5f, -1);
		SceneKit.Node("UpperRight", splashes.transform, 5, -1, -1);
		SplashBonusManager manager = splashes.AddComponent<SplashBonusManager>();
		NoButton small = SceneKit.Button("SplashBonus", null, 0, -10, "splashBonus");
		SceneKit.Text("TextPoints", small.transform.FindChild("Up"), 0, 0);
		manager.mSplashSmallPrefab = SplashPrefab(small.gameObject);
		manager.mSplashPrefab = SplashPrefab(SceneKit.Sprite("Splash", null, 0, -10, "splash").gameObject);

		SceneKit.Look("BarrelSplash", null, 0, 0).AddComponent<ParticleSystem>();
		SceneKit.Node("WaveRenderer", null, 0, 0).AddComponent<WaveRenderer>();

		PickupRenderer pickups = SceneKit.Node("PickupRenderer", null, 0, 0).AddComponent<PickupRenderer>();
		GameObject[] prefabs = new GameObject[kPickups.Length];
		for (int i = 0; i < kPickups.Length; ++i)
		{
			prefabs[i] = SceneKit.Sprite(kPickups[i], null, 0, 0, kPickups[i]).gameObject;
		}
		SceneKit.Label("Text", prefabs[3].transform, 0, 0, "x2");
		for (int i = 0; i < kPickups.Length; ++i)
		{
			EngineHost.MakePrefab(prefabs[i]);
		}
		pickups.mAir = prefabs[0];
		pickups.mBarrel = prefabs[1];
		pickups.mBarrelCoin = prefabs[2];
		pickups.mBoost = prefabs[3];
		pickups.mCoin = prefabs[4];
		pickups.mCoinMissed = prefabs[5];
		pickups.mFree = prefabs[6];
		pickups.mFloater = prefabs[7];
		pickups.mFloaterCoin = prefabs[8];
		pickups.mLargeCoin = prefabs[9];
		pickups.mPowerTurn = prefabs[10];

		SceneKit.Look("Background", null, 0, 2, 130).AddComponent<EnvironmentScroll>();
		PalmBehavior palm = SceneKit.Look("Palm", null, -6 * side, 0, 40).AddComponent<PalmBehavior>();
		palm.mVel = 0.5f;
		palm.mRotationRange = new NoRange(-5, 5);
	}

	/// <summary>
	/// A surfboard prefab: tagged "Player", a body and a sphere for the pickups, the Yaw/Pitch/Roll
	/// gimbals with the board under Roll, and the wake's edges and spray points under Yaw/Wake.
	/// </summary>
	public static GameObject Surfboard(string inKey)
	{
		GameObject board = new GameObject("Surfboard" + inKey);
		board.tag = "Player";
		board.AddComponent<Rigidbody>();
		board.AddComponent<SphereCollider>().radius = Config.kPlayerRadius;
		Transform yaw = SceneKit.Node("Yaw", board.transform, 0, 0).transform;
		SceneKit.Look(inKey, SceneKit.Node("Roll", SceneKit.Node("Pitch", yaw, 0, 0).transform, 0, 0).transform, 0, 0);
		Transform wake = SceneKit.Node("Wake", yaw, 0, 0, -1).transform;
		SceneKit.Node("Left", wake, -0.25f, 0);
		SceneKit.Node("Right", wake, 0.25f, 0);
		SceneKit.Node("LeftParticle", wake, -0.3f, 0);
		SceneKit.Node("RightParticle", wake, 0.3f, 0);
		return board;
	}

	private static GameObject SplashPrefab(GameObject inSplash)
	{
		inSplash.AddComponent<Rigidbody>();
		inSplash.AddComponent<SplashBonus>();
		return EngineHost.MakePrefab(inSplash);
	}

	/// <summary>
	/// Points from x, y pairs, x toward the side the wave breaks to.
	/// </summary>
	private static Vector3[] Shape(float inSide, params float[] inXY)
	{
		Vector3[] points = new Vector3[inXY.Length / 2];
		for (int i = 0; i < points.Length; ++i)
		{
			points[i] = new Vector3(inSide * inXY[2 * i], inXY[2 * i + 1], 0);
		}
		return points;
	}
}
