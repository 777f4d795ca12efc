using UnityEngine;

// The part of the scene for issue 5 (windows, modes, HUD readouts, prefs, game pads, translation, debug tools).
public static partial class Scenes
{
	static void Windows(SceneBuilder scene)
	{
	}
}
