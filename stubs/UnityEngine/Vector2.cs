// Stand-in for UnityEngine.Vector2 (Unity 4): a 2D vector, used for texture offsets, scales and UVs.
using System.Globalization;

namespace UnityEngine
{
	/// <summary>Two floats with Unity's arithmetic and its conversions to and from Vector3.</summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float inX, float inY) { x = inX; y = inY; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }

		public static Vector2 operator +(Vector2 inA, Vector2 inB) { return new Vector2(inA.x + inB.x, inA.y + inB.y); }
		public static Vector2 operator -(Vector2 inA, Vector2 inB) { return new Vector2(inA.x - inB.x, inA.y - inB.y); }
		public static Vector2 operator *(Vector2 inA, float inD) { return new Vector2(inA.x * inD, inA.y * inD); }
		public static Vector2 operator *(float inD, Vector2 inA) { return inA * inD; }
		public static bool operator ==(Vector2 inA, Vector2 inB) { Vector2 d = inA - inB; return d.x * d.x + d.y * d.y < 9.99999944E-11f; }
		public static bool operator !=(Vector2 inA, Vector2 inB) { return !(inA == inB); }

		public static implicit operator Vector3(Vector2 inV) { return new Vector3(inV.x, inV.y, 0f); }
		public static implicit operator Vector2(Vector3 inV) { return new Vector2(inV.x, inV.y); }

		public override bool Equals(object inOther) { return inOther is Vector2 && this == (Vector2)inOther; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}
}
