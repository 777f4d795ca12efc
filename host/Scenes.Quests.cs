using UnityEngine;

// The part of the scene for issue 8 (quests).
public static partial class Scenes
{
	static void Quests(SceneBuilder scene)
	{
	}
}
