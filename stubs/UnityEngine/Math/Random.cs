// Stand-in for the Unity engine's Random (UnityEngine): headless, runs the game's code.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		public static void InitState(int seed) { s_Rng = new System.Random(seed); }

		// A float in [0, 1], both ends included.
		public static float value => (float)(s_Rng.Next(0, 16777217) / 16777216.0);

		// max is exclusive; if max <= min, min is returned.
		public static int Range(int min, int max) => max <= min ? min : s_Rng.Next(min, max);
		// max is inclusive.
		public static float Range(float min, float max) => min + (max - min) * value;

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 dir = onUnitSphere;
				return dir * (float)Math.Pow(value, 1.0 / 3.0);
			}
		}
		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = (float)Math.Sqrt(1f - z * z);
				return new Vector3(r * (float)Math.Cos(a), r * (float)Math.Sin(a), z);
			}
		}
		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = Range(0f, 2f * Mathf.PI), r = (float)Math.Sqrt(value);
				return new Vector2(r * (float)Math.Cos(a), r * (float)Math.Sin(a));
			}
		}
	}
}
