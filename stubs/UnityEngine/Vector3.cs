// Stand-in for UnityEngine.Vector3 (Unity 4): a point or direction in 3D, with Unity's operators and helpers.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>Three floats with Unity's arithmetic; == compares within Unity's tolerance.</summary>
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float inX, float inY, float inZ) { x = inX; y = inY; z = inZ; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { return Normalize(this); } }

		public void Normalize() { this = Normalize(this); }

		public static Vector3 Normalize(Vector3 inV)
		{
			float mag = inV.magnitude;
			return mag > 1E-05f ? inV / mag : zero;
		}

		public static float Dot(Vector3 inA, Vector3 inB) { return inA.x * inB.x + inA.y * inB.y + inA.z * inB.z; }

		public static Vector3 Cross(Vector3 inA, Vector3 inB)
		{
			return new Vector3(inA.y * inB.z - inA.z * inB.y, inA.z * inB.x - inA.x * inB.z, inA.x * inB.y - inA.y * inB.x);
		}

		public static float Distance(Vector3 inA, Vector3 inB) { return (inA - inB).magnitude; }
		public static Vector3 Scale(Vector3 inA, Vector3 inB) { return new Vector3(inA.x * inB.x, inA.y * inB.y, inA.z * inB.z); }

		/// <summary>Interpolates from inA to inB; inT is clamped to 0..1 as Unity 4 does.</summary>
		public static Vector3 Lerp(Vector3 inA, Vector3 inB, float inT)
		{
			inT = Mathf.Clamp01(inT);
			return new Vector3(inA.x + (inB.x - inA.x) * inT, inA.y + (inB.y - inA.y) * inT, inA.z + (inB.z - inA.z) * inT);
		}

		public static Vector3 operator +(Vector3 inA, Vector3 inB) { return new Vector3(inA.x + inB.x, inA.y + inB.y, inA.z + inB.z); }
		public static Vector3 operator -(Vector3 inA, Vector3 inB) { return new Vector3(inA.x - inB.x, inA.y - inB.y, inA.z - inB.z); }
		public static Vector3 operator -(Vector3 inA) { return new Vector3(-inA.x, -inA.y, -inA.z); }
		public static Vector3 operator *(Vector3 inA, float inD) { return new Vector3(inA.x * inD, inA.y * inD, inA.z * inD); }
		public static Vector3 operator *(float inD, Vector3 inA) { return inA * inD; }
		public static Vector3 operator /(Vector3 inA, float inD) { return new Vector3(inA.x / inD, inA.y / inD, inA.z / inD); }
		public static bool operator ==(Vector3 inA, Vector3 inB) { return (inA - inB).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 inA, Vector3 inB) { return !(inA == inB); }

		public override bool Equals(object inOther) { return inOther is Vector3 && this == (Vector3)inOther; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
}
