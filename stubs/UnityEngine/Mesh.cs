// Stand-in for UnityEngine.Mesh (Unity 4): vertex, UV, colour and triangle arrays, kept as given (nothing is drawn).
namespace UnityEngine
{
	/// <summary>As in Unity, each array property hands out and takes in copies.</summary>
	public class Mesh : Object
	{
		/// <summary>The mesh filter whose own instance this is (see MeshFilter.mesh).</summary>
		internal Component mOwner;

		private Vector3[] mVertices = new Vector3[0];
		private Vector2[] mUv = new Vector2[0];
		private Color[] mColors = new Color[0];
		private int[] mTriangles = new int[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])mVertices.Clone(); }
			set { mVertices = (Vector3[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])mUv.Clone(); }
			set { mUv = (Vector2[])value.Clone(); }
		}

		public Color[] colors
		{
			get { return (Color[])mColors.Clone(); }
			set { mColors = (Color[])value.Clone(); }
		}

		public int[] triangles
		{
			get { return (int[])mTriangles.Clone(); }
			set { mTriangles = (int[])value.Clone(); }
		}

		/// <summary>Bounds matter only to drawing, which does not happen here.</summary>
		public void RecalculateBounds()
		{
		}

		/// <summary>Normals matter only to lighting, which does not happen here.</summary>
		public void RecalculateNormals()
		{
		}

		internal override Object Copy()
		{
			Mesh copy = (Mesh)base.Copy();
			copy.mOwner = null;
			copy.mVertices = vertices;
			copy.mUv = uv;
			copy.mColors = colors;
			copy.mTriangles = triangles;
			return copy;
		}
	}
}
