using UnityEngine;

// The scenes the code loads by name, as their objects and the game's components on them.
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("PlayingMobile", PlayingMobile);
	}

	static void Menu()
	{
		SceneBuilder scene = new SceneBuilder();
		scene.Add("UI Root/Camera", "UICamera");
		scene.Build();
	}

	static void PlayingMobile()
	{
		SceneBuilder scene = new SceneBuilder();
		scene.Add("UI Root/Camera", "UICamera");
		scene.Add("HUD/Compass", "Compass");
		scene.Add("HUD/Coord", "Coord");
		scene.Build();
	}
}
