// Stand-in for UnityEngine.GUILayoutOption (Unity 4): a layout size hint for GUILayout controls.
namespace UnityEngine
{
	/// <summary>Nothing is laid out here, so an option carries nothing.</summary>
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption()
		{
		}
	}
}
