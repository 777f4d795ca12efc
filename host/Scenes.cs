using UnityEngine;

// The scenes the code loads by name, as their objects and the game's components on them.
// Each part of a scene is built in its own file (Scenes.*.cs); the core objects are here.
public static partial class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Menu", Menu);
		// Build order as the code counts levels: "PlayingMobile" is level 2 (AutoLoadGame).
		Engine.RegisterScene("Mineral", Mineral);
		Engine.RegisterScene("PlayingMobile", PlayingMobile);
		Engine.RegisterScene("Farm", Farm);
		// A game pad the player has connected (GAME_PAD=xbox or moga), as the engine and the pad's plug-in see it.
		string pad = System.Environment.GetEnvironmentVariable("GAME_PAD");
		XboxController.connected = pad == "xbox";
		MogaManager.connected = pad == "moga";
		Input.joysticks.Clear();
		if (XboxController.connected || MogaManager.connected)
			Input.joysticks.Add(pad);
	}

	static void Menu()
	{
		SceneBuilder scene = new SceneBuilder();
		scene.Add("UI Root/Camera", "UICamera");
		MenuWorlds(scene);
		MenuShop(scene);
		scene.Build();
	}

	static void PlayingMobile()
	{
		SceneBuilder scene = new SceneBuilder();
		PlayingCore(scene);
		Windows(scene);
		Chat(scene);
		Achievements(scene);
		Quests(scene);
		Items(scene);
		Shop(scene);
		PlayerAndWorld(scene);
		scene.Build();
	}

	/// <summary>The objects that every part of the game scene finds by tag or path.</summary>
	static void PlayingCore(SceneBuilder scene)
	{
		scene.Tag("Terrain", "Terrain");
		scene.Add("Terrain", "TerrainLoader", "MasterDatabase");
		scene.Tag("Player", "Player");
		// The main camera is the player's view, at eye height.
		scene.Tag("Player/Main Camera", "MainCamera").transform.localPosition = new Vector3(0, 1.6f, 0);
		scene.Add<Camera>("Player/Main Camera");
		scene.Add("Player/Main Camera", "CameraEffect");
		scene.Add("UI Root/Camera", "UICamera", "UICustomCursor");
		scene.Tag("UI Root/Settings", "Settings");
		scene.Tag("Player/Inventory", "Inventory");
		scene.Add("HUD/Compass", "Compass");
		scene.Add("HUD/Coord", "Coord");
	}
}
