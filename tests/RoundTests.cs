/*
 * Plays rounds started through Round, which walks the menu and loader into the wave, then steers
 * with SetTilt, places pickups next to the surfer and reads the Surfing instance, HUD texts,
 * meshes and drawn labels. Score grows by whole units of distance travelled plus pickup points, so
 * each check reads score and distance together before and after an action.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// A round on the wave: scoring, misses and the wipeout, the high lines, the debug HUD, what is
/// drawn, and the infinite events.
/// </summary>
public class RoundTests : GameTest
{
	[Fact]
	public void RoundCoinsScoreDistanceCountsAndMissesEndInAWipeoutAndTheResults()
	{
		Surfing surfing = Round();
		int score = surfing.score;
		float distance = surfing.distance;
		Pickup(SurfingPickupInfo.Type.kCoin);
		Pickup(SurfingPickupInfo.Type.kCoin);
		// Two coins give 10 points each, plus the distance covered in their two frames, truncated
		// to an int.
		Assert.Equal(score + 20 + (int)(surfing.distance - distance), surfing.score);
		Assert.Equal(2, surfing.coins);
		Assert.Equal(1.0625f, Sound("Coin").pitch);
		Assert.Equal(surfing.score.ToString("#,0"), Text("ScoreText"));

		score = surfing.score;
		distance = surfing.distance;
		Wait(2.5f);
		// 2.5 s of riding covers 20 to 30 units, 8 to 12 per second.
		Assert.InRange(surfing.distance - distance, 20, 30);
		Assert.Equal(score + (int)(surfing.distance - distance), surfing.score);

		// Full left tilt steers into misses; the first leaves health at 2 and fills one of the
		// three markers, while a fourth marker stays hidden.
		EngineHost.SetTilt(-1);
		Assert.True(WaitFor(() => Shown("Miss0"), 20));
		Assert.Equal(2, surfing.health);
		Assert.False(Shown("MissEmpty0"));
		Assert.True(Shown("MissEmpty1") && Shown("MissEmpty2") && !Shown("MissEmpty3"));
		Assert.False(Shown("WipeoutText"));
		Assert.True(WaitFor(() => Shown("WipeoutText"), 20));
		Assert.True(Shown("Miss2"));
		// The round's final values are read at the wipeout, before the menu loads, so the popup
		// can be compared with them.
		score = surfing.score;
		int coins = surfing.coins;
		distance = surfing.distance;
		Assert.True(WaitFor(() => EngineHost.loadedLevel == "Main", 8));
		Wait(0.1f);
		Assert.Equal(score.ToString("#,0"), Text("ResultsPopup/Results/TextPoints"));
		Assert.Equal(distance.ToString("#,0"), Text("ResultsPopup/Results/TextDistance"));
		Assert.Equal(coins.ToString(), Text("ResultsPopup/Results/TextCoins"));
		Assert.True(OnScreen("/ResultsPopup"));
	}

	[Fact]
	public void HighScoreLineStartsMovingOnceTheScorePassesTheStoredBest()
	{
		// A best of 40 is passed by two barrel coins, while a best distance of 100,000 stays out
		// of reach.
		PlayerPrefs.SetString("HighScore", "40");
		PlayerPrefs.SetString("HighDistance", "100000");
		Surfing surfing = Round();
		Transform scoreLine = GameObject.Find("/HighScoreLine").transform;
		Transform distanceLine = GameObject.Find("/HighDistanceLine").transform;
		Assert.InRange(surfing.score, 0, 40);
		// Until its best is passed, a line rests at the last point of the game line.
		Assert.Equal(Config.sInstance.mGameLine.lastPoint, scoreLine.position);
		Pickup(SurfingPickupInfo.Type.kBarrelCoin);
		Pickup(SurfingPickupInfo.Type.kBarrelCoin);
		float z = scoreLine.position.z;
		Assert.InRange(z, 55, 60);
		Wait(0.5f);
		// Once the score passes, the line starts near z 55 to 60 and within half a second its z
		// falls by at least 3 but stays above 50.
		Assert.InRange(scoreLine.position.z, 50, z - 3);
		Assert.Equal(Config.sInstance.mGameLine.lastPoint, distanceLine.position);
	}

	[Fact]
	public void DebugHudShowsTheRoundsValuesAndResetReloadsTheWaveThroughTheLoader()
	{
		Surfing surfing = Round();
		Wait(0.1f);
		// The HUD draws nothing until the debug flag is set, then lists Reset first and the live
		// values after it.
		Assert.Empty(EngineHost.guiLabels);
		Config.sIsDebugMenuOn = true;
		Wait(0.1f);
		List<string> labels = EngineHost.guiLabels;
		Assert.Equal("Reset", labels[0]);
		Assert.Contains("Health: 3", labels);
		Assert.Contains("Multiplier: x1", labels);
		Assert.Contains("Score: " + surfing.score, labels);
		Assert.Contains("Dis: " + surfing.distance, labels);
		EngineHost.ClickLabel("Reset");
		Wait(0.1f);
		Assert.Equal("Loader", EngineHost.loadedLevel);
		Assert.True(WaitFor(() => EngineHost.loadedLevel == "Backdoor", 6));
	}

	[Fact]
	public void DrawingWaveRowsUnderTheBarrelShiftTheirUPickupsAreDrawnAndTheWakeFollowsTheSurfer()
	{
		Surfing surfing = Round();
		Assert.True(WaitFor(() => EngineHost.draws.Count > 0, 5));
		foreach (CrossSection section in surfing.wave.activeCrossSections)
		{
			SurfingPickupInfo info = section.pickup.info as SurfingPickupInfo;
			if (section.pickup.isActive)
			{
				Vector3 pos = section.pickup.pos;
				// Each active pickup is logged as a draw: its type name without the first letter,
				// at its position to two decimals.
				Assert.Contains(string.Format(CultureInfo.InvariantCulture, "{0} @ ({1:F2}, {2:F2}, {3:F2})", info.type.ToString().Substring(1), pos.x, pos.y, pos.z), EngineHost.draws);
			}
		}

		Mesh wake = Plane("Wake");
		Transform board = ((Surfboard)UnityEngine.Object.FindObjectOfType(typeof(Surfboard))).transform;
		Vector3 start = board.position;
		// The wake's first vertex stays within 0.6 units of the board, both at the start and after
		// the board has moved 2 to 10 units.
		Assert.InRange(Vector3.Distance(wake.vertices[0], board.position), 0, 0.6f);
		EngineHost.SetTilt(-1);
		Wait(2);
		Assert.InRange(Vector3.Distance(start, board.position), 2, 10);
		Assert.InRange(Vector3.Distance(wake.vertices[0], board.position), 0, 0.6f);

		Mesh wave = Plane("WavePlane");
		// The wave plane's first vertex is the sum of the first points of the cross line and the
		// mesh line.
		Assert.Equal(Config.sInstance.mMeshCrossLine.firstPoint + Config.sInstance.mMeshLine.firstPoint, wave.vertices[0]);
		// A renderer split into far and near meshes shifts the same rows in the near one, which
		// holds the game line.
		new GameObject("SplitWaveRenderer").AddComponent<WaveRenderer>().mIsSingleMesh = false;
		Wait(kFrame);
		// Rows are 30 vertices wide, so column 1 has a U of 1/29.
		float uStep = 1f / 29;
		Pickup(SurfingPickupInfo.Type.kBarrel);
		Wait(2);
		// The barrel front lies on the game line, lerped from its last point toward its first by
		// the barrel's percent.
		float front = Mathf.Lerp(Config.sInstance.mGameLine.lastPoint.z, Config.sInstance.mGameLine.firstPoint.z, surfing.barrel.percent);
		foreach (Mesh mesh in new Mesh[] { wave, Plane("WavePlaneNear") })
		{
			Vector3[] verts = mesh.vertices;
			Vector2[] uvs = mesh.uv;
			int rows = verts.Length / 30;
			int covered = 0;
			int clear = 0;
			for (int row = 1; row < rows; ++row)
			{
				int i = NoPlane.GetVertIndex(1, row, rows);
				// Rows with z more than 1 below the front have U shifted by kWaveUMid; rows beyond
				// the falloff distance plus 1 keep the plain step; rows in between are not
				// checked, and row 0 is skipped.
				if (verts[i].z < front - 1)
				{
					Assert.Equal(uStep + Config.kWaveUMid, uvs[i].x, 4);
					covered++;
				}
				else if (verts[i].z > front + Config.kWaveBarrelFalloffDis + 1)
				{
					Assert.Equal(uStep, uvs[i].x, 4);
					clear++;
				}
			}
			// Both kinds must show up more than five times in the far mesh and in the near one.
			Assert.True(covered > 5 && clear > 5);
		}
	}

	[Fact]
	public void SurfingEventsShowAndHideReachTheirSubscribers()
	{
		List<string> heard = new List<string>();
		SurfingEvents.sInstance.HandleShowInfinite += () => heard.Add("show");
		SurfingEvents.sInstance.HandleHideInfinite += () => heard.Add("hide");
		SurfingEvents.sInstance.FireShowInfinite();
		SurfingEvents.sInstance.FireHideInfinite();
		// Handlers run in the order they were added, and each fire reaches only its own event.
		Assert.Equal(new string[] { "show", "hide" }, heard);
	}

	private static Mesh Plane(string inName)
	{
		// A name that matches no plane leaves Array.Find with null, so .mesh then throws.
		NoPlane[] planes = UnityEngine.Object.FindObjectsOfType(typeof(NoPlane)) as NoPlane[];
		return Array.Find(planes, p => p.name == inName).mesh;
	}
}
