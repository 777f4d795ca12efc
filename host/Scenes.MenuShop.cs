using UnityEngine;

// The part of the scene for issue 10 (the menu's diamond shop and pay dialogs).
public static partial class Scenes
{
	static void MenuShop(SceneBuilder scene)
	{
	}
}
