using UnityEngine;

/// <summary>
/// A grid mesh of columns x rows vertices on its own object, two triangles a cell. The vertex of
/// a column and row is at GetVertIndex(column, row, rowCount).
/// </summary>
public class NoPlane : MonoBehaviour
{
	/// <summary>
	/// The diagonal each cell is split along: kRightLeft from its right corner of the first row
	/// to its left corner of the next, kLeftRight from left to right.
	/// </summary>
	public enum TriangleDir
	{
		kRightLeft,
		kLeftRight
	}

	private Mesh mMesh;
	private MeshRenderer mMeshRenderer;

	public Mesh mesh
	{
		get { return mMesh; }
	}

	public MeshRenderer meshRenderer
	{
		get { return mMeshRenderer; }
	}

	public static NoPlane Create(string inName, int inColumns, int inRows, float inSpacing, TriangleDir inDir)
	{
		GameObject gameObject = new GameObject(inName);
		MeshFilter filter = gameObject.AddComponent<MeshFilter>();
		NoPlane plane = gameObject.AddComponent<NoPlane>();
		plane.mMeshRenderer = gameObject.AddComponent<MeshRenderer>();

		int count = inColumns * inRows;
		Vector3[] verts = new Vector3[count];
		Vector2[] uvs = new Vector2[count];
		Color[] colors = new Color[count];
		int[] triangles = new int[(inColumns - 1) * (inRows - 1) * 6];
		float uStep = 1f / Mathf.Max(1, inColumns - 1);
		float vStep = 1f / Mathf.Max(1, inRows - 1);
		int vi;
		int ti = 0;

		for (int col = 0; col < inColumns; ++col)
		{
			for (int row = 0; row < inRows; ++row)
			{
				vi = GetVertIndex(col, row, inRows);
				verts[vi] = new Vector3(col * inSpacing, 0f, -row * inSpacing);
				uvs[vi] = new Vector2(col * uStep, row * vStep);
				colors[vi] = Color.white;

				if (col == inColumns - 1 || row == inRows - 1)
				{
					continue;
				}

				// Cell corners: a, b on this row, c, d on the next, left to right; clockwise seen
				// from above.
				int a = vi;
				int b = GetVertIndex(col + 1, row, inRows);
				int c = vi + 1;
				int d = b + 1;

				if (inDir == TriangleDir.kRightLeft)
				{
					ti = AddTriangle(triangles, ti, a, b, c);
					ti = AddTriangle(triangles, ti, b, d, c);
				}
				else
				{
					ti = AddTriangle(triangles, ti, a, b, d);
					ti = AddTriangle(triangles, ti, a, d, c);
				}
			}
		}

		Mesh mesh = new Mesh();
		mesh.name = inName;
		mesh.vertices = verts;
		mesh.uv = uvs;
		mesh.colors = colors;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();

		filter.mesh = mesh;
		plane.mMesh = mesh;
		return plane;
	}

	public static int GetVertIndex(int inColumn, int inRow, int inRowCount)
	{
		return inColumn * inRowCount + inRow;
	}

	private static int AddTriangle(int[] inTriangles, int inIndex, int inA, int inB, int inC)
	{
		inTriangles[inIndex] = inA;
		inTriangles[inIndex + 1] = inB;
		inTriangles[inIndex + 2] = inC;
		return inIndex + 3;
	}
}
