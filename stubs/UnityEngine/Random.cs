// A plain stand-in for the Unity engine: random numbers.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_random = new System.Random();

		// An integer in [min, max), or min when max <= min.
		public static int Range(int min, int max)
		{
			return max <= min ? min : s_random.Next(min, max);
		}

		// A float in [min, max].
		public static float Range(float min, float max)
		{
			return min + (float)s_random.NextDouble() * (max - min);
		}
	}
}
