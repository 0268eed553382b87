// Stand-in for UnityEngine.Color (Unity 4): an RGBA colour of floats in 0..1, with the named colours the game uses.
using System.Globalization;

namespace UnityEngine
{
	/// <summary>Red, green, blue and alpha.</summary>
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float inR, float inG, float inB, float inA) { r = inR; g = inG; b = inB; a = inA; }
		public Color(float inR, float inG, float inB) { r = inR; g = inG; b = inB; a = 1f; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
		public static Color cyan { get { return new Color(0f, 1f, 1f, 1f); } }

		/// <summary>Interpolates each channel; inT is clamped to 0..1.</summary>
		public static Color Lerp(Color inA, Color inB, float inT)
		{
			inT = Mathf.Clamp01(inT);
			return new Color(inA.r + (inB.r - inA.r) * inT, inA.g + (inB.g - inA.g) * inT, inA.b + (inB.b - inA.b) * inT, inA.a + (inB.a - inA.a) * inT);
		}

		/// <summary>
		/// Channels are compared exactly in this stub, unlike Unity, whose == treats colours within
		/// a tiny distance of each other as equal.
		/// </summary>
		public static bool operator ==(Color inA, Color inB) { return inA.r == inB.r && inA.g == inB.g && inA.b == inB.b && inA.a == inB.a; }
		public static bool operator !=(Color inA, Color inB) { return !(inA == inB); }

		public override bool Equals(object inOther) { return inOther is Color && this == (Color)inOther; }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
}
