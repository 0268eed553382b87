// Stand-in for UnityEngine.Gizmos (Unity 4): editor-only debug drawing, which does nothing outside the editor.
namespace UnityEngine
{
	/// <summary>Gizmos appear only in the editor's scene view, so here they draw nothing.</summary>
	public static class Gizmos
	{
		public static void DrawLine(Vector3 inFrom, Vector3 inTo)
		{
		}
	}
}
