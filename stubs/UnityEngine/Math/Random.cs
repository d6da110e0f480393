// Stand-in for the Unity engine's Random (UnityEngine): headless, runs the game's code.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Rng = new System.Random();

		// A float in [0, 1], both ends included.
		public static float value => (float)(s_Rng.Next(0, 16777217) / 16777216.0);

		// max is exclusive; if max <= min, min is returned.
		public static int Range(int min, int max) => max <= min ? min : s_Rng.Next(min, max);
		// max is inclusive.
		public static float Range(float min, float max) => min + (max - min) * value;
	}
}
