using UnityEngine;

/// <summary>
/// The "InGame" scene that Surfing loads on top of a wave: the round's GUI (score, multiplier,
/// free-surf metres, wipeout, bonus coins, miss icons), the high lines, the bursts and the bests.
/// </summary>
public static class InGameScene
{
	public static void Build()
	{
		SceneKit.Sounds();
		// The wave's GUI camera shows this scene; loaded on its own, it brings one.
		if (Camera.main == null)
		{
			SceneKit.GuiCamera();
		}

		Transform stats = SceneKit.Node("StatsInGame", null, 0, 0).transform;
		SceneKit.StatInt(stats, "HighScore", 0);
		SceneKit.StatInt(stats, "HighDistance", 0);

		SceneKit.Node("HighScoreLine", null, 0, 0).AddComponent<LineRenderer>();
		SceneKit.Node("HighDistanceLine", null, 0, 0).AddComponent<LineRenderer>();
		string[] bursts = new string[] { "SplashBonusParticle", "CoinParticle", "PickupParticle", "BarrelCoinParticle" };
		for (int i = 0; i < bursts.Length; ++i)
		{
			SceneKit.Node(bursts[i], null, 0, 0).AddComponent<ParticleSystem>();
		}

		SceneKit.Text("ScoreText", null, 6, 4.3f);
		SceneKit.Text("MultiplierText", null, 6, 3.5f);
		SceneKit.Text("FreeText", null, 0.5f, 2.5f);
		SceneKit.Sprite("Free", null, -0.5f, 2.5f, "free");
		SceneKit.Label("WipeoutText", null, 0, 0.5f, "wipeout!");
		Transform bonusCoins = SceneKit.Node("BonusCoins", null, 0, 1.5f).transform;
		SceneKit.Text("CoinsText", bonusCoins, 0.5f, 0);
		SceneKit.Sprite("Coin", bonusCoins, -0.5f, 0, "coin");
		SceneKit.Sprite("MissFlash", null, 0, 0, "missFlash");

		// One icon a unit of health, in a row across the top; Surfing centres the row it uses.
		for (int i = 0; i < 6; ++i)
		{
			SceneKit.Sprite("Miss" + i, null, 0, 0, "miss").gameObject.AddComponent<NoScreenSpace>().mPos = new Vector3(0.75f - 0.1f * i, 0.93f, 0);
			SceneKit.Sprite("MissEmpty" + i, null, 0, 0, "missEmpty").gameObject.AddComponent<NoScreenSpace>().mPos = new Vector3(0.75f - 0.1f * i, 0.93f, 0);
		}
	}
}
