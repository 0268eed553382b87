// Stand-in for UnityEngine.GUILayout (Unity 4): immediate-mode GUI; labels are recorded and clicks come from the host.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Button and Box record their labels for the frame; a Button returns true once for a click the host queued.</summary>
	public static class GUILayout
	{
		internal static List<string> sFrameLabels = new List<string>();
		internal static List<string> sQueuedClicks = new List<string>();

		public static bool Button(string inText, params GUILayoutOption[] inOptions)
		{
			sFrameLabels.Add(inText);
			return sQueuedClicks.Remove(inText);
		}

		public static void Box(string inText, params GUILayoutOption[] inOptions)
		{
			sFrameLabels.Add(inText);
		}

		public static void Space(float inPixels)
		{
		}

		public static void BeginHorizontal(params GUILayoutOption[] inOptions)
		{
		}

		public static void EndHorizontal()
		{
		}

		public static void BeginVertical(params GUILayoutOption[] inOptions)
		{
		}

		public static void EndVertical()
		{
		}

		public static GUILayoutOption Width(float inWidth)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float inHeight)
		{
			return new GUILayoutOption();
		}
	}
}
