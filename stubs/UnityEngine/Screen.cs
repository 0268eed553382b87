// Stand-in for UnityEngine.Screen (Unity 4): a fixed 960 x 640 screen.
namespace UnityEngine
{
	/// The screen size in pixels.
	public static class Screen
	{
		public static int width
		{
			get { return 960; }
		}

		public static int height
		{
			get { return 640; }
		}
	}
}
