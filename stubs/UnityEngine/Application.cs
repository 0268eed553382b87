// Stand-in for UnityEngine.Application (Unity 4): level loads at the end of the frame, OpenURL.
namespace UnityEngine
{
	/// Level loading by name through the host's registered scene builders.
	public static class Application
	{
		public static bool isLoadingLevel
		{
			get { return EngineHost.sPendingLoads.Count > 0; }
		}

		public static void LoadLevel(string inName)
		{
			EngineHost.sPendingLoads.Add(new EngineHost.PendingLoad { mName = inName });
		}

		public static void LoadLevelAdditive(string inName)
		{
			EngineHost.sPendingLoads.Add(new EngineHost.PendingLoad { mName = inName, mIsAdditive = true });
		}

		public static void OpenURL(string inUrl)
		{
			Debug.Log("OpenURL: " + inUrl);
		}
	}
}
