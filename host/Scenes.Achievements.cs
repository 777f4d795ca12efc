using UnityEngine;

// The part of the scene for issue 7 (achievements).
public static partial class Scenes
{
	static void Achievements(SceneBuilder scene)
	{
	}
}
