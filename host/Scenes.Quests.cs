/*
 * Wires the quest system into the scene: it loads the quest texts, links QuestManager to the
 * player's components, the NPC quest window, the quest list, the drawable prefabs, the crafting
 * table, the mobs and the merchant's store. For each window it uses the Inventory's object when
 * that field is already set, otherwise the hidden object at a default path. All child paths are
 * then built from that object's path. Mob prefabs are filled only when the manager has none.
 */
using UnityEngine;

// The part of the scene for issue 8 (quests).
public static partial class Scenes
{
	static readonly string[] questFiles = { "Welcome", "Crafting", "DailyBread" };

	static void Quests(SceneBuilder scene)
	{
		QuestManager manager = scene.Add<QuestManager>("Quest Manager");
		Inventory settings = scene.Add<Inventory>("UI Root/Settings");
		manager.settings = settings;
		// The manager gets one TextAsset per name, in the order of questFiles. Resources.Load
		// returns null for a name it cannot find, which leaves that slot null.
		manager.quests = new TextAsset[questFiles.Length];
		for (int i = 0; i < questFiles.Length; i++)
			manager.quests[i] = Resources.Load<TextAsset>("Quests/" + questFiles[i]);

		GameObject player = scene.Add("Player", "Experience", "PlayerHealth", "CharacterMotor");
		manager.player = player.transform;
		manager.health = player.GetComponent<PlayerHealth>();
		manager.motor = player.GetComponent<CharacterMotor>();
		manager.playerExp = player.GetComponent<Experience>();

		// The quest window an NPC opens: title, dialog, drawables and option buttons.
		if (settings.questNPCGameObject == null)
			settings.questNPCGameObject = scene.Hide("UI Root/Quest");
		// Commands.PathOf gives the real path of whichever quest window was chosen, so Title,
		// Dialog, Contents and the options are looked up under it, not under a fixed "UI
		// Root/Quest".
		string window = Commands.PathOf(settings.questNPCGameObject.transform);
		manager.title = scene.Add<UILabel>(window + "/Title");
		manager.dialog = scene.Add<UILabel>(window + "/Dialog");
		manager.contents = scene.Object(window + "/Contents").transform;
		manager.options = new GameObject[4];
		// The i + 1 gives the one-based child names Option1 to Option4, while manager.options
		// stays zero-based, so options[0] is Option1. Each option's QuestOptionMessage gets its
		// label and a link back to the manager.
		for (int i = 0; i < manager.options.Length; i++)
		{
			string path = window + "/Option" + (i + 1);
			QuestOptionMessage message = scene.Add<QuestOptionMessage>(path);
			message.label = scene.Add<UILabel>(path + "/Label");
			message.questManager = manager;
			scene.Add<UIButtonMessage>(path);
			manager.options[i] = message.gameObject;
		}
		UIButtonMessage close = scene.Add<UIButtonMessage>(window + "/Close");
		close.target = manager.gameObject;
		close.functionName = "ClosePanel";

		// The quest list of the quest button, one entry per active quest.
		if (settings.questGameObject == null)
			settings.questGameObject = scene.Hide("UI Root/Quests");
		// The same path rule as the quest window. The table and its drag panel share one object,
		// and both reset helpers get that drag panel.
		string list = Commands.PathOf(settings.questGameObject.transform);
		manager.journal = scene.Add<UITable>(list + "/Table");
		UIDraggablePanel drag = scene.Add<UIDraggablePanel>(list + "/Table");
		scene.Add<QuestResetPosition>(list).dragPanel = drag;
		scene.Add<QuestResetScroll>(list + "/Top").dragPanel = drag;
		UIButtonMessage questButton = scene.Add<UIButtonMessage>("HUD/Quest Button");
		questButton.target = manager.gameObject;
		questButton.functionName = "OnQuestButton";
		manager.attention = scene.Add<Attention>("HUD/Quest Button/Attention");

		GameObject entry = scene.Prefab("Quest Entry");
		QuestEntry questEntry = scene.Add<QuestEntry>("Quest Entry");
		questEntry.title = scene.Add<UILabel>("Quest Entry/Title");
		// The entry's TweenScale starts disabled, so it does not play until something enables it.
		questEntry.tween = scene.Add<TweenScale>("Quest Entry");
		questEntry.tween.enabled = false;
		scene.Add<UITable>("Quest Entry/Contents");
		questEntry.contents = scene.Object("Quest Entry/Contents");
		scene.Add<QuestMenuSelect>("Quest Entry").title = questEntry.title;
		scene.Add<UIButtonMessage>("Quest Entry").functionName = "Activate";
		manager.entryPrefab = entry;

		// The drawables' prefabs.
		scene.Prefab("Quest Label");
		// Each scene.Prefab call comes before the component at the same path, and the manager
		// keeps that object's GameObject as the prefab for one drawable kind.
		manager.labelPrefab = scene.Add<UILabel>("Quest Label").gameObject;
		scene.Prefab("Quest Image");
		manager.imagePrefab = scene.Add<UISprite>("Quest Image").gameObject;
		scene.Prefab("Quest Item");
		QuestItemDisplay item = scene.Add<QuestItemDisplay>("Quest Item");
		item.icon = scene.Add<UISprite>("Quest Item/Icon");
		item.count = scene.Add<UILabel>("Quest Item/Count");
		manager.itemPrefab = item.gameObject;
		scene.Prefab("Quest Recipe");
		DisplayRecipe recipe = scene.Add<DisplayRecipe>("Quest Recipe");
		recipe.icon = scene.Add<UISprite>("Quest Recipe/Icon");
		recipe.nameLabel = scene.Add<UILabel>("Quest Recipe/Name");
		recipe.ingredientsLabel = scene.Add<UILabel>("Quest Recipe/Ingredients");
		manager.recipePrefab = recipe.gameObject;

		// The objects quests name by id: the inventory window and the HUD.
		if (settings.inventoryGameObject == null)
			settings.inventoryGameObject = scene.Hide("UI Root/Inventory Window");
		// The quests' window ids rely on this order: the inventory window is at index 0 and the
		// HUD at index 1.
		manager.windows = new[] { settings.inventoryGameObject, scene.Object("HUD") };

		// The crafting table's output (the items' part fills its page), which craft and recipe nodes name.
		GameObject tablePage = settings.invCraftTable != null ? settings.invCraftTable : (settings.invCraftTable = scene.Hide("UI Root/Settings/invCraftTable"));
		// The output slot is the crafting page's Output child. Its RecipeManager is added to that
		// same object, and crafts holds only this one table.
		CraftingOutputSlot table = scene.Add<CraftingOutputSlot>(Commands.PathOf(tablePage.transform) + "/Output");
		table.recipeManager = scene.Add<RecipeManager>(Commands.PathOf(table.transform));
		manager.crafts = new[] { table };

		// The mobs a quest spawns, by MOBTypes; a Zombie attacks and can be killed.
		MOBManagement mobs = scene.Add<MOBManagement>("Mobs");
		manager.mobManager = mobs;
		// Prefabs already set on MOBManagement are kept. Only a null or empty array is rebuilt.
		if (mobs.prefabs == null || mobs.prefabs.Length == 0)
		{
			// The array has one slot per MOBTypes value, and each prefab is stored at (int)type.
			// Every value's integer must therefore be below that count, or the store goes out of
			// range.
			mobs.prefabs = new GameObject[System.Enum.GetValues(typeof(MOBTypes)).Length];
			foreach (MOBTypes type in System.Enum.GetValues(typeof(MOBTypes)))
			{
				GameObject mob = scene.Prefab(type.ToString());
				scene.Add<BehaviourController>(type.ToString());
				scene.Add<Health>(type.ToString()).mobType = type;
				mobs.prefabs[(int)type] = mob;
			}
		}

		// The NPCs the player taps.
		scene.Add<NPCButton>("NPCs/Guide").npc = "Guide";
		scene.Add<NPCButton>("NPCs/Merchant").npc = "Merchant";
		// The guide can leave by teleport (its controller attacks nothing); the merchant's goods are
		// what the store node rolls.
		scene.Add<BehaviourController>("NPCs/Guide").targetTag = "NPC";
		manager.storeInv = scene.Add<StoreInventory>("NPCs/Merchant");
		// Two goods are stocked in a store of size 4, which leaves two slots without goods.
		manager.storeInv.storeItems = new System.Collections.Generic.List<InvDatabase.GameItem> {
			new InvDatabase.GameItem { name = "Bread", count = 2 }, new InvDatabase.GameItem { name = "Stick", count = 4 } };
		manager.storeInv.size = 4;

		// The store window shows the store's slots, each with the good's icon and count.
		if (settings.storeNPC == null)
			settings.storeNPC = scene.Hide("UI Root/Store NPC");
		string goods = Commands.PathOf(settings.storeNPC.transform) + "/Goods";
		scene.Add<UIItemStorage>(goods).storage = manager.storeInv;
		// The loop follows storeInv.size, so child SlotN shows store index N − 1. For example,
		// Slot3 shows index 2.
		for (int i = 0; i < manager.storeInv.size; i++)
		{
			UIItemSlot slot = scene.Add<UIItemSlot>(goods + "/Slot" + (i + 1));
			slot.storage = manager.storeInv;
			slot.slot = i;
			slot.icon = scene.Add<UISprite>(goods + "/Slot" + (i + 1) + "/Icon");
			slot.label = scene.Add<UILabel>(goods + "/Slot" + (i + 1) + "/Count");
		}
	}
}
