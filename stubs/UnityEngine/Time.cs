// Stand-in for UnityEngine.Time (Unity 4): frame time, scaled and real, set by the host's frames.
namespace UnityEngine
{
	/// The clock the host advances each frame.
	public static class Time
	{
		internal static double sTime;
		internal static double sRealTime;

		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;

		public static float time
		{
			get { return (float)sTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)sRealTime; }
		}
	}
}
