using UnityEngine;

// The part of the scene for issue 9 (items, storage, crafting, loot).
public static partial class Scenes
{
	static void Items(SceneBuilder scene)
	{
	}
}
