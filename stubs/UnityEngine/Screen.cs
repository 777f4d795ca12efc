// Stand-in for the Unity engine's Screen and Resolution (a fixed 1280x720 screen).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}
}
