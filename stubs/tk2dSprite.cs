// Stand-in for 2D Toolkit's sprite (tk2dSprite): a textured quad picked by sprite id, with a colour and a scale.
using System;
using UnityEngine;

/// <summary>
/// The quad lives in its object's MeshFilter (that filter's own mesh); setting scale rebuilds its
/// corners as the unit quad times scale, so scaled copies of one prefab differ in their vertices.
/// </summary>
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class tk2dSprite : MonoBehaviour
{
	private static readonly Vector3[] kUnitQuad = { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
	private static readonly Vector2[] kUnitUv = { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
	private static readonly int[] kTriangles = { 0, 2, 1, 2, 3, 1 };

	/// <summary>The names of the sprites in this sprite's collection, in id order (set by the scene).</summary>
	public string[] mSpriteNames = new string[0];

	private Vector3 mScale = Vector3.one;

	public Color color { get; set; } = Color.white;

	public int spriteId { get; set; }

	public Vector3 scale
	{
		get { return mScale; }
		set
		{
			mScale = value;
			Mesh mesh = GetComponent<MeshFilter>().mesh;
			Vector3[] verts = new Vector3[kUnitQuad.Length];
			for (int i = 0; i < verts.Length; ++i)
			{
				verts[i] = Vector3.Scale(kUnitQuad[i], mScale);
			}
			mesh.vertices = verts;
			mesh.uv = kUnitUv;
			mesh.triangles = kTriangles;
		}
	}

	/// <summary>The id of the named sprite in the collection, or -1.</summary>
	public int GetSpriteIdByName(string inName)
	{
		return Array.IndexOf(mSpriteNames, inName);
	}
}
