// Stand-in for the Unity engine's Random: a seedable generator shared by the game.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		static readonly object gate = new object();

		// Float range: min up to max.
		public static float Range(float min, float max)
		{
			lock (gate) return min + (float)rng.NextDouble() * (max - min);
		}

		// Int range excludes max; if max < min it runs from min down to max, still excluding max.
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			lock (gate) return max > min ? min + rng.Next(max - min) : min - rng.Next(min - max);
		}

		public static float value
		{
			get { lock (gate) return (float)rng.NextDouble(); }
		}
	}
}
