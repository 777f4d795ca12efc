// Stand-in for the Unity engine's Input: buttons and keys that the host presses by name (Input.Press), for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

		/// <summary>Stand-in only: the button or KeyCode name is down during the next frame and up the frame after.</summary>
		public static void Press(string name) { pressed.Add(name); }

		/// <summary>Stand-in only: typed text, set by the host.</summary>
		public static string text { get; set; } = "";

		public static bool GetButton(string buttonName) { return down.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }
		public static bool GetKey(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetKey(string name) { return down.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetKeyDown(string name) { return down.Contains(name); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key.ToString()); }
		public static bool GetKeyUp(string name) { return up.Contains(name); }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
		public static bool anyKey { get { return down.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }

		internal static void NextFrame()
		{
			up.Clear();
			up.UnionWith(down);
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void Reset()
		{
			pressed.Clear();
			down.Clear();
			up.Clear();
			text = "";
		}
	}
}
