using UnityEngine;

// The part of the scene for issue 7 (achievements).
public static partial class Scenes
{
	static readonly Achievement.Category[] achieveFiles = { Achievement.Category.Combat, Achievement.Category.Mining, Achievement.Category.Progress, Achievement.Category.Hide };

	static void Achievements(SceneBuilder scene)
	{
		AchievementManager manager = scene.Add<AchievementManager>("Achievements");
		manager.achievementsList = new System.Collections.Generic.List<AchievementManager.AchieveData>();
		foreach (Achievement.Category category in achieveFiles)
			manager.achievementsList.Add(new AchievementManager.AchieveData { category = category, achievements = Resources.Load<TextAsset>("Achievements/" + category) });
		RecipeManager table = scene.Add<RecipeManager>("UI Root/Crafting/Table");
		manager.recipesList = new System.Collections.Generic.List<AchievementManager.RecipeData> { new AchievementManager.RecipeData { category = RecipeManager.Category.Table, manager = table } };

		// What achievements read and grant: the player's experience, equipment and inventory.
		GameObject player = scene.Add("Player", "Experience", "PlayerHealth");
		manager.playerExp = player.GetComponent<Experience>();
		manager.equipment = scene.Add<InvEquipment>("Player/Inventory");
		manager.collector = scene.Add<InventoryCollector>("Player/Inventory");

		// The HUD button with its count and attention, and the panel it opens.
		UIButtonMessage button = scene.Add<UIButtonMessage>("HUD/Achievement Button");
		button.target = manager.gameObject;
		button.functionName = "ShowPanel";
		manager.attention = scene.Add<Attention>("HUD/Achievement Button/Attention");
		manager.attention.enabled = false;
		AchieveSetField(manager, "countLabel", scene.Add<UILabel>("HUD/Achievement Button/Count"));
		Inventory settings = scene.Add<Inventory>("UI Root/Settings");
		manager.settings = settings;
		if (settings.achieveGameObject == null)
			settings.achieveGameObject = scene.Hide("UI Root/Achievements");
		string panel = Commands.PathOf(settings.achieveGameObject.transform);
		manager.contents = scene.Add<UITable>(panel + "/Contents");
		UIDraggablePanel drag = scene.Add<UIDraggablePanel>(panel + "/Scroll");
		drag.verticalScrollBar = scene.Add<UIScrollBar>(panel + "/Scroll Bar");
		AchievementCategories categories = scene.Add<AchievementCategories>(panel + "/Categories");
		categories.manager = manager;
		categories.dragPanel = drag;
		manager.rightTarget = scene.Add<UIAutoButtonKey>(panel + "/Close");
		manager.itemDesc = scene.Add<RecipeItemDescription>(panel + "/Item Info");

		// A category's radio button, and a row with its bar, rewards and claim button.
		scene.Prefab("Achieve Category");
		scene.Add("Achieve Category", "UIPanel", "UIAutoButtonKey", "UICheckbox", "UIRadioEvent");
		scene.Add<UILabel>("Achieve Category/Label");
		manager.categoryPrefab = scene.Object("Achieve Category");

		scene.Prefab("Achieve Row");
		AchievementDisplay row = scene.Add<AchievementDisplay>("Achieve Row");
		scene.Add<UIPanel>("Achieve Row");
		row.title = scene.Add<UILabel>("Achieve Row/Title");
		row.desc = scene.Add<UILabel>("Achieve Row/Description");
		row.rewardLabel = scene.Add<UILabel>("Achieve Row/Reward Label");
		row.rewardTable = scene.Add<UITable>("Achieve Row/Rewards");
		row.bar = scene.Add<UIFilledSprite>("Achieve Row/Bar");
		row.count = scene.Add<UILabel>("Achieve Row/Bar/Count");
		row.rewardButton = scene.Add<UIAutoButtonKey>("Achieve Row/Claim");
		UIButtonMessage claim = scene.Add<UIButtonMessage>("Achieve Row/Claim");
		claim.target = row.gameObject;
		claim.functionName = "ClaimReward";
		manager.achievePrefab = row.gameObject;

		scene.Prefab("Reward Exp");
		scene.Add("Reward Exp", "UILabel", "UIPanel");
		manager.rewardExpPrefab = scene.Object("Reward Exp");
		scene.Prefab("Reward Item");
		QuestItemDisplay item = scene.Add<QuestItemDisplay>("Reward Item");
		scene.Add<UIPanel>("Reward Item");
		item.icon = scene.Add<UISprite>("Reward Item/Icon");
		item.count = scene.Add<UILabel>("Reward Item/Count");
		manager.rewardItemPrefab = item.gameObject;
		scene.Prefab("Reward Recipe");
		DisplayRecipe recipe = scene.Add<DisplayRecipe>("Reward Recipe");
		scene.Add<UIPanel>("Reward Recipe");
		recipe.icon = scene.Add<UISprite>("Reward Recipe/Icon");
		recipe.nameLabel = scene.Add<UILabel>("Reward Recipe/Name");
		recipe.ingredientsLabel = scene.Add<UILabel>("Reward Recipe/Ingredients");
		manager.rewardRecipePrefab = recipe.gameObject;

		// The player's hand: a dig looks straight down at the ground, and a hit on a mob.
		Digger digger = scene.Add<Digger>("Player/Digger");
		digger.transform.localPosition = new Vector3(0f, 1.6f, 0f);
		digger.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
		digger.reach = 100;
		digger.eye = digger.transform;
		digger.collector = manager.collector;
		scene.Object("Player").AddComponent<PlayerHand>();
	}

	static void AchieveSetField(object owner, string name, object value)
	{
		owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(owner, value);
	}
}

// The player's hit, which the game leaves to its tool scripts (not among its sources):
// "send Player Hit Zombie" brings a mob of that kind in front of the player (MOBManagement.ForceSpawn)
// and strikes it with the held item until it dies; also experience from play, placing the held block
// and a drag on the touch screen.
public class PlayerHand : MonoBehaviour
{
	void Hit(string kind)
	{
		MOBManagement mobs = (MOBManagement)Object.FindObjectOfType(typeof(MOBManagement));
		MOBTypes type = Helper.ParseEnum<MOBTypes>(kind);
		Vector3 at = transform.position + transform.forward * 2;
		GameObject mob = mobs.ForceSpawn(new Blocksters.MathLib.Vector3i((int)at.x, 0, (int)at.z), type, 8, null, Quaternion.identity);
		InvGameItem held = GameObject.FindWithTag("Inventory").GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Weapon);
		Health health = mob.GetComponent<Health>();
		health.Attacked(-health.GetMaxHealth(), GetComponent<PlayerHealth>(), held != null ? held.baseItem : null);
	}

	/// <summary>Experience from play, the message a kill sends (Health.Die).</summary>
	void Gain(string amount)
	{
		SendMessage("AddjustCurrentExperience", int.Parse(amount), SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The terrain kit's placer: the held block is placed, one of it used up.</summary>
	void Place()
	{
		GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>().Consume();
	}

	/// <summary>A finger pressed on the slot at the path and dragged away: NGUI's press and drag, which pick up its top stack.</summary>
	void Drag(string slotPath)
	{
		GameObject slot = GameObject.Find(slotPath);
		UICamera.Notify(slot, "OnPress", true);
		UICamera.Notify(slot, "OnDrag", new Vector2(0, 20));
		UICamera.Notify(slot, "OnPress", false);
	}
}
