// Stand-in for UnityEngine.Input (Unity 4): tilt and mouse state, set by the host.
namespace UnityEngine
{
	/// The device's accelerometer and the first mouse button, as the host sets them.
	public static class Input
	{
		internal static bool sIsDown;
		internal static bool sIsHeld;
		internal static bool sIsUp;

		public static Vector3 acceleration = new Vector3(0, 0, -1);
		public static Vector3 mousePosition = Vector3.zero;

		public static bool GetMouseButtonDown(int inButton)
		{
			return inButton == 0 && sIsDown;
		}

		public static bool GetMouseButton(int inButton)
		{
			return inButton == 0 && sIsHeld;
		}

		public static bool GetMouseButtonUp(int inButton)
		{
			return inButton == 0 && sIsUp;
		}

		internal static void Reset()
		{
			sIsDown = sIsHeld = sIsUp = false;
			acceleration = new Vector3(0, 0, -1);
			mousePosition = Vector3.zero;
		}
	}
}
