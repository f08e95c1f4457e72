// Stand-in for the Unity engine's Time: the clock moves one frame (1/30 s) per frame of the loop.
namespace UnityEngine
{
	public static class Time
	{
		public const float frameLength = 1f / 30f;
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void advance() {
			deltaTime = frameLength * timeScale;
			time += deltaTime;
			realtimeSinceStartup += frameLength;
			frameCount++;
		}
	}
}
