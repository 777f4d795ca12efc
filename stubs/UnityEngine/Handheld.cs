// Stand-in for the Unity engine's Handheld (device vibration does nothing).
namespace UnityEngine
{
	public static class Handheld
	{
		public static void Vibrate() { }
	}
}
