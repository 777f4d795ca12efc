// Stand-in for the Unity engine's Profiler (heap size from the .NET runtime).
namespace UnityEngine
{
	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)System.Math.Min(System.GC.GetTotalMemory(false), uint.MaxValue); } }
	}
}
