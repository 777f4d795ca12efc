// Stand-in for the Unity engine's Time: a simulated clock that Engine.Step advances.
namespace UnityEngine
{
	public static class Time
	{
		internal static double clock, realClock;

		public static float time { get { return (float)clock; } }
		public static float deltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Unlike Unity's real clock, this sums simulated unscaled steps.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)realClock; } }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			clock += deltaTime;
			realClock += dt;
			frameCount++;
		}

		internal static void Reset()
		{
			clock = realClock = 0;
			deltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
