// Stand-in for the Unity engine's Mathf (UnityEngine): headless, runs the game's code.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float helpers over System.Math, with Unity's clamping in Lerp, SmoothStep and Repeat;
	/// DeltaAngle builds on Repeat, so DeltaAngle(350, 10) takes Repeat(-340, 360) = 20 and returns
	/// 20.
	/// </summary>
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static readonly float Epsilon = float.Epsilon;

		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Abs(float f) => Math.Abs(f);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;

		public static float Min(float a, float b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;

		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		// Unity rounds halves to the even number (banker's rounding), like Math.Round.
		public static int RoundToInt(float f) => (int)Math.Round(f);

		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;

		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float MoveTowards(float current, float target, float maxDelta)
			=> Math.Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}

		public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);
		// The shortest turn from current to target, in degrees (-180..180].
		public static float DeltaAngle(float current, float target)
		{
			float delta = Repeat(target - current, 360f);
			return delta > 180f ? delta - 360f : delta;
		}
	}
}
