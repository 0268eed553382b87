// Stand-in for UnityEngine.Quaternion (Unity 4): rotations, with Unity's Euler order (z, then x, then y) and degrees.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A unit quaternion; Unity's left-handed axes give the same arithmetic as the usual formulas.</summary>
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float inX, float inY, float inZ, float inW) { x = inX; y = inY; z = inZ; w = inW; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>Degrees about x, y and z, each in 0..360, as Unity reports them.</summary>
		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2f * (y * z - w * x);
				float ex, ey, ez;
				if (Math.Abs(m12) < 0.999999f)
				{
					ex = (float)Math.Asin(-m12);
					ey = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					ez = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				}
				else
				{
					ex = m12 < 0f ? Mathf.PI * 0.5f : -Mathf.PI * 0.5f;
					ey = (float)Math.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					ez = 0f;
				}
				return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));
			}
			set { this = Euler(value); }
		}

		private static float WrapDegrees(float inRadians)
		{
			float d = inRadians * Mathf.Rad2Deg % 360f;
			if (d <= 0f)
			{
				d += 360f;
			}
			return d >= 360f ? 0f : d;
		}

		public static Quaternion Euler(Vector3 inDegrees) { return Euler(inDegrees.x, inDegrees.y, inDegrees.z); }

		public static Quaternion Euler(float inX, float inY, float inZ)
		{
			return AngleAxis(inY, Vector3.up) * AngleAxis(inX, Vector3.right) * AngleAxis(inZ, Vector3.forward);
		}

		public static Quaternion AngleAxis(float inDegrees, Vector3 inAxis)
		{
			Vector3 axis = inAxis.normalized;
			float half = inDegrees * Mathf.Deg2Rad * 0.5f;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		/// <summary>The shortest rotation that turns inFrom toward inTo.</summary>
		public static Quaternion FromToRotation(Vector3 inFrom, Vector3 inTo)
		{
			Vector3 a = inFrom.normalized;
			Vector3 b = inTo.normalized;
			float dot = Vector3.Dot(a, b);
			if (dot < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1E-06f)
				{
					axis = Vector3.Cross(Vector3.up, a);
				}
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return Normalize(new Quaternion(c.x, c.y, c.z, 1f + dot));
		}

		public static Quaternion Inverse(Quaternion inQ) { return new Quaternion(-inQ.x, -inQ.y, -inQ.z, inQ.w); }

		private static Quaternion Normalize(Quaternion inQ)
		{
			float mag = (float)Math.Sqrt(inQ.x * inQ.x + inQ.y * inQ.y + inQ.z * inQ.z + inQ.w * inQ.w);
			return new Quaternion(inQ.x / mag, inQ.y / mag, inQ.z / mag, inQ.w / mag);
		}

		public static Quaternion operator *(Quaternion inA, Quaternion inB)
		{
			return new Quaternion(
				inA.w * inB.x + inA.x * inB.w + inA.y * inB.z - inA.z * inB.y,
				inA.w * inB.y + inA.y * inB.w + inA.z * inB.x - inA.x * inB.z,
				inA.w * inB.z + inA.z * inB.w + inA.x * inB.y - inA.y * inB.x,
				inA.w * inB.w - inA.x * inB.x - inA.y * inB.y - inA.z * inB.z);
		}

		/// <summary>Rotates inV: v + 2w(q x v) + 2q x (q x v).</summary>
		public static Vector3 operator *(Quaternion inQ, Vector3 inV)
		{
			Vector3 q = new Vector3(inQ.x, inQ.y, inQ.z);
			Vector3 t = Vector3.Cross(q, inV) * 2f;
			return inV + t * inQ.w + Vector3.Cross(q, t);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
