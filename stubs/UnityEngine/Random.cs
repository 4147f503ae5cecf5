// Stand-in for the Unity engine (UnityEngine math): real math, only the members the game calls.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random s_rng = new System.Random();

		// 0.0 and 1.0 both included, as in Unity.
		public static float value { get { return s_rng.Next(0x800000) / 8388607f; } }

		// max included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max excluded (unless min == max); with max < min the result lies in (max, min].
		public static int Range(int min, int max)
		{
			if (min < max) return min + (int)(s_rng.NextInt64((long)max - min));
			if (min > max) return min - (int)(s_rng.NextInt64((long)min - max));
			return min;
		}
	}
}
