// Stands in for the Unity engine: the Random class, backed by System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		// The host starts a cleared world from a known sequence.
		internal static void reset(int seed) { rng = new System.Random(seed); }

		// Both ends included, as in Unity.
		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max is excluded unless min == max; with min > max the result lies in (max, min].
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return (int)rng.NextInt64(min, max);
			return (int)(min - rng.NextInt64(0, (long)min - max));
		}
	}
}
