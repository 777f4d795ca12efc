// Stand-in for the Unity engine's KeyCode (keyboard keys and buttons, pressed by name through Input).
namespace UnityEngine
{
	public enum KeyCode
	{
		None, Return, G, N, T, X, LeftShift, LeftControl
	}
}
