/*
 * Hub of the achievement system. Its coroutine Start waits two frames and publishes instance. It
 * then builds static maps from category to recipe manager and from category to achievements,
 * deserializing the XML TextAssets. Every achievement is started and activated before the optional
 * social handler loads; a successful load pushes verified achievements to the platform. It also
 * builds the rows of a chosen category and shows the unlocked count.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Collections;

public class AchievementManager : MonoBehaviour
{
	[System.Serializable]
	public class AchieveData
	{
		public Achievement.Category category;
		public TextAsset achievements;
	}
	[System.Serializable]
	public class RecipeData
	{
		public RecipeManager.Category category;
		public RecipeManager manager;
	}
	
	public static AchievementManager instance;
	public Inventory settings;				// the settings manager to show this achieve panel
	public Attention attention;				// the attention to the panel

	[SerializeField]
	UILabel countLabel;
	[System.NonSerialized]
	public int complete = 0;			// how many achieves are unlocked
	
	// built-in items
	public List<AchieveData> achievementsList;
	/// <summary>
	/// Both maps are static, so FindRecipeManager, a static method, can reach recipes without an
	/// instance, and all instances share them.
	/// </summary>
	static Dictionary<Achievement.Category, List<Achievement>> achievements;
	
	public List<RecipeData> recipesList;
	static Dictionary<RecipeManager.Category, RecipeManager> recipes;

	// references to game stuff
	public Experience playerExp;			// player's experience
	public InvEquipment equipment;			// player's equipment
	public InventoryCollector collector;	// player's inventory
	
	// prefabs
	public GameObject categoryPrefab;
	public GameObject achievePrefab;
	public GameObject rewardExpPrefab;		// for exp rewards
	public GameObject rewardItemPrefab;		// for item rewards
	public GameObject rewardRecipePrefab;	// for recipe rewards

	public UITable contents;				// the content display
	public RecipeItemDescription itemDesc;	// for item tooltips
	public UIAutoButtonKey rightTarget;		// for navigating between widgets
	
	public IAchievementHandler handler;		// called as soon as an achievement is unlocked
	
	public ICollection<Achievement.Category> Categories()
	{
		return achievements.Keys;
	}
	
	public static RecipeManager FindRecipeManager(RecipeManager.Category category)
	{
		return recipes[category];
	}

	/// <summary>
	/// Categories whose TextAsset is null are left out, and a repeated category replaces the
	/// earlier list. The inspector list is dropped once the map is built.
	/// </summary>
	public void AddBuiltinAchievements(XmlSerializer serial)
	{
		if (achievementsList.Count > 0)
		{
			achievements = new Dictionary<Achievement.Category, List<Achievement>>();
			
			foreach (var item in achievementsList)
			{
				if (item.achievements != null)
				{
					List<Achievement> list = new List<Achievement>();
					
					// Each TextAsset's text is read as AchieveXml; malformed XML makes
					// XmlSerializer throw InvalidOperationException.
					var xml = (AchieveXml)serial.Deserialize(new StringReader(item.achievements.text));  
					foreach (var achieveXml in xml.achievements)
					{
						list.Add(new Achievement(achieveXml));
					}
					
					achievements[item.category] = list;
				}
			}
			
			achievementsList = null;
		}
	}
	
	IEnumerator Start()
	{
		// When IfNotCreative.Kill returns true, the coroutine ends before anything is set up and
		// instance is never set.
		if (IfNotCreative.Kill(gameObject))
			yield break;

		// wait until option manager is loaded
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		// make accessible to options
		instance = this;
		
		// load recipe reference
		if (recipesList.Count > 0)
		{
			recipes = new Dictionary<RecipeManager.Category, RecipeManager>();
			foreach (var item in recipesList)
			{
				recipes[item.category] = item.manager;
			}
			recipesList = null;
		}
		
		// load all the xml into structures
		var serial = new XmlSerializer(typeof(AchieveXml));
		// Categories() reads the map built here, so this call must come before the start loop.
		AddBuiltinAchievements(serial);
		
		// load up all achievements and start
		foreach (var category in Categories())
		{
			foreach (var achieve in achievements[category])
			{
				achieve.Start();
				// Each achievement is started before it is activated, so its options load saved
				// progress and subscribe first.
				achieve.Activate();
			}
		}
		
		// load social achievements
		handler = AchievementHandlerFactory.Instantiate();
		// Load events are wired only when a handler exists and its Init succeeds.
		if (handler != null && handler.Init())
		{
			handler.OnLoadSuccessful += OnLoadSuccessful;
			handler.OnLoadFailed += OnLoadFailed;
			handler.Load();
		}
	}
	
	void OnLoadSuccessful()
	{
		// Both handlers are removed first, so a later load does not push achievements again.
		OnLoadFailed();
		
		bool doSave = false;
		
		// update achievements
		foreach (var category in achievements.Keys)
		{
			foreach (var achieve in achievements[category])
			{
				// Only achievements that pass Verify and are not already unlocked on the platform
				// are sent, and Save runs once if any were sent.
				if (achieve.Verify())
				{
					if (handler.IsAchievementUnlocked(achieve))
						continue;
					
					doSave = true;
					handler.UnlockAchievement(achieve);
				}
			}
		}
		
		// save if necessary
		if (doSave)
			handler.Save();
	}
	
	void OnLoadFailed()
	{
		handler.OnLoadSuccessful -= OnLoadSuccessful;
		handler.OnLoadFailed -= OnLoadFailed;
	}
	
	void OnDestroy()
	{
		// Every achievement gets OnDestroy so its options drop their event handlers; the null
		// check covers a manager that never built the map.
		if (achievements != null)
		{
			foreach (var category in Categories())
			{
				foreach (var achieve in achievements[category])
				{
					achieve.OnDestroy();
				}
			}
		}
	}
	
	public void LoadCategory(Achievement.Category category)
	{
		// Old rows are cleared before the new ones are built.
		Helper.DestroyChildren(contents.gameObject);
		List<UIAutoButtonKey> keys = new List<UIAutoButtonKey>();
		
		GameObject item;
		AchievementDisplay display;
		var list = achievements[category];
		foreach (var a in list)
		{
			// make game object
			item = Object.Instantiate(achievePrefab) as GameObject;
			item.transform.parent = contents.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			item.transform.localRotation = Quaternion.identity;
			
			// get display
			display = item.GetComponent<AchievementDisplay>();
			display.achieve = a;
			
			// build buttons
			keys.Add(display.rewardButton);
		}
		
		// build up/down buttons
		var key = keys[0];
		// The first row's up target is itself, each later row links up to the previous one and the
		// previous one down to it, and every row points right to the shared rightTarget.
		key.upTarget = key;
		key.rightTarget = rightTarget;
		for (int i = 1; i < keys.Count; ++i)
		{
			key = keys[i];
			var prev = keys[i-1];
			key.upTarget = prev;
			key.rightTarget = rightTarget;
			prev.downTarget = key;
		}
	}
	
	public void SetCount()
	{
		// Zero shows an empty label rather than "0".
		countLabel.text = complete > 0 ? complete.ToString() : string.Empty;
	}

	public void ShowPanel()
	{
		// The attention marker is switched off before the panel opens.
		attention.enabled = false;
		settings.ShowAchievePanel();
	}
}
