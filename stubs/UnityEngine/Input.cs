// Stand-in for the Unity engine's Input: buttons and keys that the host presses by name (Input.Press), for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

		/// <summary>Stand-in only: the button or KeyCode name is down during the next frame and up the frame after.</summary>
		public static void Press(string name) { pressed.Add(name); }

		/// <summary>Stand-in only: the names of the connected game pads (none unless the start connects one).</summary>
		public static readonly List<string> joysticks = new List<string>();
		public static string[] GetJoystickNames() { return joysticks.ToArray(); }

		public static bool GetButton(string buttonName) { return down.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }
		public static bool GetKey(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static float GetAxis(string axisName) { return 0f; }
		public static Vector3 acceleration { get { return Vector3.zero; } }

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
		}
	}
}
