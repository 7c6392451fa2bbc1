// A plain stand-in for the Unity engine: float math helpers.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int v) { return Math.Abs(v); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}
		public static int Clamp(int value, int min, int max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		// Shortest difference between two angles in degrees, in [-180, 180].
		public static float DeltaAngle(float current, float target)
		{
			float d = (target - current) % 360f;
			if (d < 0f) d += 360f;
			if (d > 180f) d -= 360f;
			return d;
		}
	}
}
