using UnityEngine;

// The part of the scene for issue 6 (the chat room).
public static partial class Scenes
{
	static void Chat(SceneBuilder scene)
	{
	}
}
