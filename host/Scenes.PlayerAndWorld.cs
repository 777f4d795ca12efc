using UnityEngine;

// The part of the scene for issue 12 (player health, pets, mobs, vehicles, view, event worlds).
public static partial class Scenes
{
	static void PlayerAndWorld(SceneBuilder scene)
	{
	}
}
