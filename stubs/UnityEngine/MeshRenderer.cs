// Stand-in for UnityEngine.MeshRenderer (Unity 4): shows the mesh of its object's MeshFilter.
namespace UnityEngine
{
	/// <summary>A Renderer for meshes; nothing more is needed here.</summary>
	public class MeshRenderer : Renderer
	{
	}
}
