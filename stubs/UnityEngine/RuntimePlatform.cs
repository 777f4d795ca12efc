// Stand-in for the Unity engine's RuntimePlatform (the platform the player runs on).
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		OSXWebPlayer,
		WindowsWebPlayer,
		WindowsEditor,
		Android,
		LinuxPlayer,
		FlashPlayer,
		NaCl
	}
}
