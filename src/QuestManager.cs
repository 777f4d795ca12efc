using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Loads the quests from their XML files and runs them: the quest window an NPC opens (its dialog,
/// drawables and option buttons), the quest list of the quest button, the active quests, their
/// availability and completion, and the NPC store.
/// </summary>
public class QuestManager : MonoBehaviour
{
	public static QuestManager instance;

	/// <summary>
	/// Raised when a quest reaches "#end".
	/// </summary>
	public event Action<Quest> OnQuestComplete;

	public TextAsset[] quests;				// one quest XML each
	public Inventory settings;				// opens and closes the windows
	public Transform player;
	public PlayerHealth health;
	public CharacterMotor motor;
	public Experience playerExp;
	public InventoryCollector collector;
	public MOBManagement mobManager;
	public NPCStore store;
	public StoreInventory storeInv;
	public Attention attention;				// lights the quest button

	// the quest window
	public UILabel title;
	public UILabel dialog;
	public GameObject[] options;			// option buttons, with QuestOptionMessage and UIButtonMessage
	public Transform contents;				// where drawables of location "Quest" go

	// the quest list
	public UITable journal;
	public GameObject entryPrefab;			// QuestEntry, with QuestMenuSelect to open the quest

	// drawables
	public GameObject labelPrefab;			// UILabel
	public GameObject imagePrefab;			// UISprite
	public GameObject itemPrefab;			// QuestItemDisplay
	public GameObject recipePrefab;			// DisplayRecipe
	public RecipeItemDescription itemDesc;

	public GameObject[] windows;			// objects quests name: windows, locations, click targets
	public CraftingOutputSlot[] crafts;		// crafting stations by their recipes' category

	// limits of quests the players make
	public string[] invalidCustomRewardItems = new string[0];
	public int maxCustomExp = 200;

	[NonSerialized]
	public Dictionary<string, Quest> questsTitle = new Dictionary<string, Quest>();
	[NonSerialized]
	public Quest currentQuest;
	[NonSerialized]
	public GameObject activeQuestObject;
	[NonSerialized]
	public bool showWindow;
	[NonSerialized]
	public bool closeWindow = true;
	[NonSerialized]
	public bool activateOptions = true;
	[NonSerialized]
	public bool newPlayerQuest;
	[NonSerialized]
	public int optionIndex;

	List<Quest> activeQuests = new List<Quest>();
	List<GameObject> prefabs = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		NPCButton.OnShowQuests += ShowQuests;
		var serial = new XmlSerializer(typeof(QuestXml));
		foreach (TextAsset asset in quests)
		{
			if (asset == null)
				continue;
			QuestXml questXml = (QuestXml)serial.Deserialize(new StringReader(asset.text));
			if (questsTitle.ContainsKey(questXml.title))
			{
				Debug.LogWarning("QUEST: Duplicate quest " + questXml.title);
				continue;
			}
			questsTitle[questXml.title] = new Quest(questXml);
		}
		foreach (Quest quest in questsTitle.Values)
		{
			if (quest.StepID != "#start")
				newPlayerQuest = true;
		}
	}

	void OnDestroy()
	{
		NPCButton.OnShowQuests -= ShowQuests;
		foreach (Quest quest in questsTitle.Values)
			quest.OnDestroy();
		if (instance == this)
			instance = null;
	}

	public static CraftingOutputSlot FindCraft(string type)
	{
		RecipeManager.Category category = Helper.ParseEnum<RecipeManager.Category>(type);
		foreach (CraftingOutputSlot slot in instance.crafts)
		{
			if (slot != null && slot.recipeManager != null && slot.recipeManager.category == category)
				return slot;
		}
		Debug.LogWarning("QUEST: No crafting station " + type);
		return null;
	}

	/// <summary>
	/// The object of that name among windows, else the active one GameObject.Find finds.
	/// </summary>
	public static GameObject FindWindow(string id)
	{
		foreach (GameObject window in instance.windows)
		{
			if (window != null && window.name == id)
				return window;
		}
		return GameObject.Find(id);
	}

	/// <summary>
	/// The frame a drawable's location names: "Quest" is the quest window's contents.
	/// </summary>
	public static Transform FindLocation(string location)
	{
		if (string.IsNullOrEmpty(location) || location == "Quest")
			return instance.contents;
		GameObject window = FindWindow(location);
		return window != null ? window.transform : instance.contents;
	}

	/// <summary>
	/// The mobs in the world; NPCs are not among them.
	/// </summary>
	public static List<BehaviourController> Mobs()
	{
		List<BehaviourController> mobs = new List<BehaviourController>();
		foreach (BehaviourController mob in UnityEngine.Object.FindObjectsOfType(typeof(BehaviourController)))
		{
			if (mob.GetComponent<NPCButton>() == null && mob.gameObject != instance.activeQuestObject)
				mobs.Add(mob);
		}
		return mobs;
	}

	public void AddActiveQuest(Quest quest)
	{
		if (!activeQuests.Contains(quest))
			activeQuests.Add(quest);
	}

	/// <summary>
	/// Starts every quest not yet active whose dependencies are now met.
	/// </summary>
	public void CheckAvailable()
	{
		foreach (Quest quest in questsTitle.Values)
			quest.CheckAvailable();
	}

	public void CompleteQuest(Quest quest)
	{
		quest.Complete();
		activeQuests.Remove(quest);
		Debug.Log("QUEST COMPLETE: " + quest.title);
		if (OnQuestComplete != null)
			OnQuestComplete(quest);
		CheckAvailable();
	}

	/// <summary>
	/// Tapping an NPC opens the quest window of its first quest on offer: one already active, else
	/// one whose dependencies are met.
	/// </summary>
	public void ShowQuests(string npc)
	{
		GameObject npcObject = null;
		foreach (NPCButton button in UnityEngine.Object.FindObjectsOfType(typeof(NPCButton)))
		{
			if (button.npc == npc)
				npcObject = button.gameObject;
		}
		Quest offer = null;
		foreach (Quest quest in questsTitle.Values)
		{
			if (quest.npc != npc || quest.IsComplete())
				continue;
			if (quest.isActive)
			{
				offer = quest;
				break;
			}
			if (offer == null && quest.IsAvailable())
				offer = quest;
		}
		if (offer == null)
			return;
		if (!offer.isActive)
			offer.Start();
		ShowQuest(offer, npcObject);
	}

	/// <summary>
	/// Opens the quest window on the quest's current step; obj is the NPC shown with it.
	/// </summary>
	public void ShowQuest(Quest quest, GameObject obj)
	{
		currentQuest = quest;
		if (obj != null)
			activeQuestObject = obj;
		settings.ShowQuestPanelNPC();
		Refresh();
	}

	/// <summary>
	/// Hides the quest window, or shows it again filled with the current quest.
	/// </summary>
	public void SetPanel(bool show)
	{
		if (show)
		{
			settings.questNPCGameObject.SetActive(true);
			Refresh();
		}
		else
		{
			showWindow = false;
			settings.questNPCGameObject.SetActive(false);
		}
	}

	void Refresh()
	{
		ClearPrefabs();
		closeWindow = false;
		showWindow = true;
		title.text = currentQuest.GetTitle();
		currentQuest.Activate();
	}

	public bool WindowOpen()
	{
		return settings.questNPCGameObject.activeInHierarchy;
	}

	public void ClosePanel()
	{
		closeWindow = true;
		showWindow = false;
		ClearPrefabs();
		settings.GameMode();
	}

	/// <summary>
	/// Empties the quest window: its drawables, dialog and option buttons.
	/// </summary>
	public void ClearPrefabs()
	{
		if (!WindowOpen())
		{
			closeWindow = true;
			showWindow = false;
		}
		foreach (GameObject go in prefabs)
		{
			if (go != null)
				Destroy(go);
		}
		prefabs.Clear();
		dialog.text = string.Empty;
		foreach (GameObject option in options)
			option.SetActive(false);
		optionIndex = 0;
	}

	public void AddPrefab(GameObject go)
	{
		if (go != null)
			prefabs.Add(go);
	}

	/// <summary>
	/// The quest button: the list of the player's active quests with their info.
	/// </summary>
	public void OnQuestButton()
	{
		attention.enabled = false;
		settings.ShowQuestPanel();
		Helper.DestroyChildren(journal.gameObject);
		foreach (Quest quest in activeQuests)
		{
			GameObject entry = (GameObject)Instantiate(entryPrefab);
			entry.transform.parent = journal.transform;
			entry.transform.localPosition = Vector3.zero;
			entry.transform.localScale = Vector3.one;
			entry.SetActive(true);
			entry.GetComponent<QuestEntry>().ShowQuest(quest);
			QuestMenuSelect select = entry.GetComponent<QuestMenuSelect>();
			if (select != null)
			{
				select.quest = quest;
				if (select.title != null)
					select.title.text = quest.GetTitle();
			}
		}
		journal.Reposition();
	}
}
