// Stand-in for UnityEngine.Graphics (Unity 4): immediate mesh drawing, recorded instead of drawn.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>Each DrawMesh of the frame becomes a line "material @ (x, y, z)"; the host clears the list each frame.</summary>
	public static class Graphics
	{
		internal static List<string> sFrameDraws = new List<string>();

		public static void DrawMesh(Mesh inMesh, Vector3 inPosition, Quaternion inRotation, Material inMaterial, int inLayer)
		{
			sFrameDraws.Add(string.Format(CultureInfo.InvariantCulture, "{0} @ ({1:F2}, {2:F2}, {3:F2})", inMaterial.name, inPosition.x, inPosition.y, inPosition.z));
		}
	}
}
