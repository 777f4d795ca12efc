using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

// The part of the scene for issue 12 (player health, pets, mobs, vehicles, view, event worlds).
// The event worlds "Mineral" and "Farm" are the game scene again with their LDBFubenManager index
// and the automatic return (AutoLoadGame).
public static partial class Scenes
{
	/// <summary>The event world being built: 0 the main world, 1 Mineral, 2 Farm.</summary>
	static int eventWorld;

	static void Mineral()
	{
		EventWorld(1);
	}

	static void Farm()
	{
		EventWorld(2);
	}

	static void EventWorld(int index)
	{
		eventWorld = index;
		try
		{
			PlayingMobile();
		}
		finally
		{
			eventWorld = 0;
		}
	}

	static void PlayerAndWorld(SceneBuilder scene)
	{
		Inventory inv = scene.Add<Inventory>("UI Root/Settings");
		GameObject mobsObject = scene.Add<MOBManagement>("Mobs").gameObject;

		// The player: health, attributes, experience, bed, motor, flying, movement controls.
		GameObject player = scene.Add("Player", "CharacterAttributeList", "PlayerHealth", "BedLocator", "Experience", "CharacterMotor", "FlyController", "TouchControl");
		player.transform.position = new Vector3(0.5f, 0, 0.5f);
		CharacterMotor motor = player.GetComponent<CharacterMotor>();
		player.GetComponent<FlyController>().motor = motor;
		player.GetComponent<TouchControl>().motor = motor;
		PlayerHealth health = player.GetComponent<PlayerHealth>();
		health.motor = motor;
		health.Player = player.transform;
		health.earthQuakeMinFreaquency = 600;
		health.earthQuakeMaxFreaquency = 1200;
		health.damageSounds = new[] { new AudioClip { name = "Hit" } };
		health.dieSounds = new[] { new AudioClip { name = "Die" } };
		health.soundSource = scene.Add<AudioSource>("Player/Sound").gameObject;
		health.earthQuakeSoundSource = scene.Add<AudioSource>("Player/Earthquake Sound").gameObject;
		health.mobManager = mobsObject;
		health.sleepPrefab = scene.Prefab("Sleep Effect");
		health.equippedShield = scene.Add<Shield>("Player/Left Hand/Shield");
		health.settings = inv;
		health.equipment = Found<InvEquipment>(scene, "Player/Inventory");
		health.inventory = Found<InventoryCollector>(scene, "Player/Inventory");
		if (health.equipment.collider == null)
			health.equipment.gameObject.AddComponent<SphereCollider>();
		health.dayTime = scene.Add<DayTimeManager>("Day Time");
		scene.Tag("Purchase Sounds", "PurchaseSounds");
		scene.Add<AudioSource>("Purchase Sounds");

		// The die panel's buttons: respawn at the spawn point or bed, or on the spot for diamonds.
		string die = Commands.PathOf(inv.dieGameObject != null ? inv.dieGameObject.transform : scene.Hide("UI Root/Die").transform);
		PlayerButton(scene, die + "/Respawn", player, "RespawnPlayer");
		scene.Add<UILabel>(die + "/Respawn/Label").text = "Respawn";
		PlayerButton(scene, die + "/Revive", player, "currentSpwanPlayer");
		// A bed block the player taps to sleep in (the block's use is the terrain kit's).
		scene.Add<BedBlock>("Blocks/Bed").location = new Vector3i(4, 0, 0);
		scene.Object("Blocks/Bed").transform.position = new Vector3(4.5f, 0, 0.5f);

		// The view: the first-person hand with the dig animation, the player's model for third
		// person, the third-person camera pulled back from the main camera.
		GameObject model = scene.Hide("Player/Player");
		scene.Add<Animator>("Player/Player");
		scene.Add<LDThirdTime>("Player/Player");
		inv.ThirdTime = model.GetComponent<LDThirdTime>();
		LDBthirdViewControl view = scene.Add<LDBthirdViewControl>("Player/Main Camera/Third View");
		scene.Add<Camera>("Player/Main Camera/Third View");
		view.rayOrigin = scene.Object("Player/Main Camera").transform;
		view.rayEnd = scene.Object("Player/Main Camera/Ray End").transform;
		view.rayEnd.localPosition = new Vector3(0, 0, -5.5f);
		view.playerModel = model;
		UICheckbox viewBox = scene.Add<UICheckbox>("UI Root/Settings Window/Main/Controls/Third Person");
		viewBox.startsChecked = false;
		viewBox.eventReceiver = view.gameObject;
		viewBox.functionName = "ChangeView";
		scene.Add<UILabel>("UI Root/Settings Window/Main/Controls/Third Person/Label").text = "Third person";
		DigAnimation dig = scene.Add<DigAnimation>("Player/Main Camera/Hand");
		scene.Add<Animation>("Player/Main Camera/Hand");
		dig.idleAnimationName = "Idle";
		dig.digAnimationName = new[] { "Dig1", "Dig2" };
		dig.AssignDigger(scene.Add<Digger>("Player/Digger").gameObject);

		// Mobs: a level by their distance from the world's centre, the name label coloured by it.
		MOBManagement mobs = mobsObject.GetComponent<MOBManagement>();
		PetNames names = scene.Add<PetNames>("UI Root/Settings");
		names.mobManager = mobsObject;
		names.petInputLabel = inv.petNameWindowLabel2;
		if (inv.petNameMessage != null)
		{
			inv.petNameMessage.target = inv.gameObject;
			inv.petNameMessage.functionName = "OnChangePetName";
		}
		if (mobs.prefabs != null)
			foreach (GameObject prefab in mobs.prefabs)
				if (prefab != null && Helper.ParseEnum<MOBTypes>(prefab.name) < MOBTypes.Dragon)
					Creature(scene, prefab.name, false);

		// A pet dragon a little away, which attacks mobs and grows by its kills; "send Player Spawn
		// Zombie" brings a mob before the player, "send Mobs/Dragon Spawn Zombie" before the pet; a tap
		// on the pet opens its naming panel.
		Creature(scene, "Mobs/Dragon", true).transform.position = new Vector3(10.5f, 0, 10.5f);
		scene.Add<MobSpawner>("Mobs/Dragon");
		PlayerButton(scene, "Mobs/Dragon", inv.gameObject, "ShowPetNamePanel");
		scene.Add<MobSpawner>("Player");

		// Vehicles: a boat on a pond and a car on the ground.
		scene.Add<WorldBlocks>("World Blocks");
		scene.Add<BoatMotor>("Mobs/Boat").boat = scene.Add<Boat>("Mobs/Boat");
		scene.Object("Mobs/Boat").transform.position = new Vector3(20.5f, 0, 0.5f);
		scene.Add<CarMotor>("Mobs/Car").car = scene.Add<Car>("Mobs/Car");
		scene.Object("Mobs/Car").transform.position = new Vector3(-10.5f, 0, 0.5f);
		// A tap on a vehicle mounts it.
		PlayerButton(scene, "Mobs/Boat", scene.Object("Mobs/Boat"), "Mount");
		PlayerButton(scene, "Mobs/Car", scene.Object("Mobs/Car"), "Mount");

		// Event worlds: the panel's buttons (key G opens it), the fade and loading screen.
		LDBFubenManager fuben = scene.Add<LDBFubenManager>("Event World Manager");
		fuben.sceneIndex = eventWorld;
		fuben.inventory = inv;
		fuben.progressBar = inv.progressBar != null ? inv.progressBar : scene.Hide("UI Root/Progress Bar");
		fuben.loadingScreen = scene.Hide("UI Root/Loading");
		fuben.hintPrefab = scene.Prefab("Loading Hint");
		string panel = Commands.PathOf(inv.fubenGameobject != null ? inv.fubenGameobject.transform : scene.Hide("UI Root/Event Worlds").transform);
		PlayerButton(scene, panel + "/Mineral", fuben.gameObject, "MineralWorld");
		PlayerButton(scene, panel + "/Farm", fuben.gameObject, "FarmlWorld");
		if (eventWorld == 0)
			scene.Add<FUBENInit>("Event World Manager");
		else
		{
			scene.Add<AutoLoadGame>("Event World Manager");
			scene.Add<UILabel>("HUD/Event World").text = eventWorld == 1 ? "Mineral" : "Farm";
		}
	}

	/// <summary>The scene's component of that type, else one added at the path.</summary>
	static T Found<T>(SceneBuilder scene, string path) where T : Component
	{
		foreach (GameObject root in Engine.Roots())
		{
			T[] found = root.GetComponentsInChildren<T>(true);
			if (found.Length > 0)
				return found[0];
		}
		return scene.Add<T>(path);
	}

	static void PlayerButton(SceneBuilder scene, string path, GameObject target, string function)
	{
		UIButtonMessage button = scene.Add<UIButtonMessage>(path);
		button.target = target;
		button.functionName = function;
	}

	/// <summary>A mob or pet at the path: health with its name label and bar, behaviour, motor.</summary>
	static GameObject Creature(SceneBuilder scene, string path, bool pet)
	{
		GameObject go = scene.Object(path);
		MOBTypes type = Helper.ParseEnum<MOBTypes>(go.name);
		Health health = pet ? scene.Add<PetHealth>(path) : scene.Add<Health>(path);
		health.mobType = type;
		health.motor = scene.Add<AICharacterMotor>(path);
		health.NameLabel = scene.Add<UILabel>(path + "/Name");
		health.healthBar = scene.Add<UISprite>(path + "/Health Bar");
		BehaviourController behaviour = scene.Add<BehaviourController>(path);
		if (pet)
		{
			behaviour.targetTag = "Mob";
			go.tag = "Pet";
			PetExperience exp = scene.Add<PetExperience>(path);
			exp.expBar = scene.Object(path + "/Exp Bar");
			exp.label = scene.Add<UILabel>(path + "/Level");
			exp.levelUpEffect = scene.Prefab("Level Up Effect");
			SpeakBubbleControl speak = scene.Add<SpeakBubbleControl>(path);
			speak.bubble = scene.Hide(path + "/Bubble");
			speak.label = scene.Add<UILabel>(path + "/Bubble/Text");
		}
		else
		{
			go.tag = "Mob";
			scene.Add<MobLvl>(path);
			scene.Add<NameColor>(path + "/Name").angryNameColor = Color.red;
		}
		return go;
	}

}

/// <summary>The blocks the saved world holds around the start: a pond of water for the boat.</summary>
public class WorldBlocks : MonoBehaviour
{
	void Start()
	{
		World world = World.Active;
		for (int x = 18; x < 30; x++)
			for (int z = -4; z < 5; z++)
				world[x, 0, z] = new Block(BlockTypes.Water);
	}
}

/// <summary>Brings a mob of a kind 1.5 units before this object (the game's own spawning is not among its sources), or lands a mob's blow on it.</summary>
public class MobSpawner : MonoBehaviour
{
	void Spawn(string kind)
	{
		Vector3 at = transform.position + transform.forward * 1.5f;
		MOBManagement mobs = (MOBManagement)Object.FindObjectOfType(typeof(MOBManagement));
		mobs.ForceSpawn(new Vector3i(Mathf.FloorToInt(at.x), Mathf.FloorToInt(at.y), Mathf.FloorToInt(at.z)), Helper.ParseEnum<MOBTypes>(kind), 8, null, Quaternion.identity);
	}

	/// <summary>A mob's blow of that size on this object, as a mob's attack lands (armour and shield count).</summary>
	void Blow(string size)
	{
		GetComponent<HealthBase>().Attacked(-float.Parse(size), null, null);
	}
}

/// <summary>A bed block; tapping it is the terrain kit's block use, which sends the player to sleep in it.</summary>
public class BedBlock : MonoBehaviour
{
	public Vector3i location;

	void OnClick()
	{
		GameObject.FindWithTag("Player").SendMessage("Sleep", new BlockHit(location));
	}
}
