// Stand-in for the Unity engine's Application: data folder, the loaded scene, LoadLevel, platform, OpenURL.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>GAME_DATA_PATH, or "data" in the current directory; created on demand.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Directory.GetCurrentDirectory(), "data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>Stand-in: reachable by default; the host or a test sets NotReachable for no network.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Loads the registered scene at the end of the current frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}
}
