using UnityEngine;

// The part of the scene for issue 11 (worlds, paid creation, cloud sync, user stamp, menu tweens, version label).
public static partial class Scenes
{
	static void MenuWorlds(SceneBuilder scene)
	{
	}
}
