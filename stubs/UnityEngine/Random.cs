// Stand-in for UnityEngine.Random (Unity 4): random numbers from a fixed seed, so that runs repeat.
using System;

namespace UnityEngine
{
	/// <summary>Unity's Range rules: floats include both ends (in either order), ints exclude the maximum.</summary>
	public static class Random
	{
		private const int kDefaultSeed = 1;

		private static int sSeed = kDefaultSeed;
		private static System.Random sRandom = new System.Random(kDefaultSeed);

		/// <summary>Setting the seed restarts the sequence.</summary>
		public static int seed
		{
			get { return sSeed; }
			set { sSeed = value; sRandom = new System.Random(value); }
		}

		/// <summary>A float from 0 to 1, both included.</summary>
		public static float value { get { return (float)(sRandom.Next() / (double)(int.MaxValue - 1)); } }

		public static float Range(float inMin, float inMax) { return inMin + (inMax - inMin) * value; }

		public static int Range(int inMin, int inMax) { return inMax <= inMin ? inMin : inMin + sRandom.Next(inMax - inMin); }
	}
}
