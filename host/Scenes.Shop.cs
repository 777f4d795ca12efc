using UnityEngine;

// The part of the scene for issue 10 (diamonds, purchases, daily gifts, gift codes) in the game scene.
public static partial class Scenes
{
	static void Shop(SceneBuilder scene)
	{
	}
}
