/*
 * Rewards granted by an achievement. Create picks one concrete kind from the XML. Verify checks
 * that a reward can be granted, and Activate grants it. CreateDrawable instantiates a prefab held
 * by AchievementManager under the given parent to show the reward. The kinds are experience, an
 * item (diamonds go to DiamondManager, other items to the inventory collector) and a recipe
 * unlock.
 */
using UnityEngine;

public abstract class AchieveReward : AchieveAction
{
	/// <summary>
	/// Precedence is recipe, then item, then exp. A reward with none of these, or naming an item
	/// or recipe that is not found, yields null.
	/// </summary>
	public static AchieveReward Create(AchieveXml.Reward rewardXml)
	{
		if (!string.IsNullOrEmpty(rewardXml.recipe))
		{
			AchieveRewardRecipe reward = new AchieveRewardRecipe(rewardXml);
			return reward.recipe != null ? reward : null;
		}
		else if (!string.IsNullOrEmpty(rewardXml.item))
		{
			AchieveRewardItem reward = new AchieveRewardItem(rewardXml);
			return reward.item != null ? reward : null;
		}
		else if (rewardXml.exp > 0)
		{
			return new AchieveRewardExp(rewardXml);
		}
		Debug.LogWarning("ACHIEVE REWARD: Invalid reward type");
		return null;
	}
	/// <summary>
	/// Rewards hold no event subscriptions, so there is nothing to release.
	/// </summary>
	public override void OnDestroy()
	{
	}
	
	/// <summary>
	/// Only item rewards override this to refuse when the inventory can't take them.
	/// </summary>
	public virtual bool Verify()
	{
		return true;
	}

	// display reward items
	public abstract void CreateDrawable(Transform parent);
}

public sealed class AchieveRewardExp : AchieveReward
{
	int exp = 0;
	
	public AchieveRewardExp(AchieveXml.Reward rewardXml)
	{
		this.exp = rewardXml.exp;
	}
	
	public override void Activate()
	{
		AchievementManager manager = AchievementManager.instance;
		// The configured amount goes through playerExp's adjust method.
		manager.playerExp.AddjustCurrentExperience(exp);
		Debug.Log("ACHIEVE REWARD: +" + exp + " Exp");
	}
	
	// display reward items
	public override void CreateDrawable(Transform parent)
	{
		AchievementManager manager = AchievementManager.instance;
		
		// create the game object
		GameObject item = Object.Instantiate(manager.rewardExpPrefab) as GameObject;
		
		// Setting the parent keeps the object's world scale, so the local scale is reset to one to
		// match the parent's scale.
		item.transform.parent = parent;
		item.transform.localScale = Vector3.one;
		
		UILabel label = item.GetComponent<UILabel>();
		label.text = "+" + exp + " " + T.UI("Exp");

		// The prefab's own UIPanel is removed once the label is set, as in the other reward
		// drawables.
		Object.Destroy(item.GetComponent<UIPanel>());
	}
}

public sealed class AchieveRewardItem : AchieveReward
{
	public InvGameItem item;
	
	public AchieveRewardItem(AchieveXml.Reward rewardXml)
	{
		// The name is looked up first. If it is unknown, item stays null and Create discards the
		// reward.
		InvBaseItem baseItem = InvDatabase.FindByName(rewardXml.item);
		if (baseItem == null)
		{
			Debug.LogWarning("ACHIEVE REWARD: Invalid item " + rewardXml.item);
		}
		else
			this.item = InvDatabase.CreateItem(rewardXml.item, (byte)rewardXml.data, rewardXml.count);
	}
	
	public override bool Verify()
	{
		// Diamonds skip the inventory space check because Activate sends them to DiamondManager
		// instead of the collector.
		if (item.name == "Diamond")
			return true;
		// The amount checked is count times durability, e.g. count 2 with durability 50 asks for
		// room for 100; Activate collects the same amount.
		if (AchievementManager.instance.collector.CanCollect(item.name, item.data, item.count * item.durability))
			return true;
		// On refusal the player is told the item and count that could not be collected.
		Notify.Notification(T.Items("Collect_Failed", item.count.ToString(), item.itemName), Color.white, 2);
		return false;
	}
	
	public override void Activate()
	{
		if (item.name == "Diamond")
		{
			DiamondManager.Award(item.count);
		}
		else
		{
			AchievementManager.instance.collector.Collect(item.name, item.data, item.count * item.durability);
		}
		Debug.Log("ACHIEVE REWARD: Item " + item.count + "x " + item.itemName);
	}
	
	// display reward items
	public override void CreateDrawable(Transform parent)
	{
		AchievementManager manager = AchievementManager.instance;
		
		// create the game object
		GameObject gameObject = Object.Instantiate(manager.rewardItemPrefab) as GameObject;
		
		gameObject.transform.parent = parent;
		gameObject.transform.localScale = Vector3.one;
		
		QuestItemDisplay questItemDisplay = gameObject.GetComponent<QuestItemDisplay>();
		// All display fields are set before QuestItemDisplay.Activate is called, and the item
		// description is used for tooltips.
		questItemDisplay.info = manager.itemDesc;
		questItemDisplay.item = this.item;
		questItemDisplay.color = Color.white;
		questItemDisplay.Activate();

		Object.Destroy(gameObject.GetComponent<UIPanel>());
	}
}

public sealed class AchieveRewardRecipe : AchieveReward
{
	public Recipe recipe;
	
	public AchieveRewardRecipe(AchieveXml.Reward rewardXml)
	{
		// The reward's type names the recipe category.
		RecipeManager.Category category = 
			Helper.ParseEnum<RecipeManager.Category>(rewardXml.type);
		// FindRecipeManager indexes a dictionary, so a category that was not registered throws
		// KeyNotFoundException.
		RecipeManager manager = AchievementManager.FindRecipeManager(category);
		
		// When the recipe is not found, this stays null, and Create leaves the reward out.
		this.recipe = manager.search(rewardXml.recipe, false);
		if (recipe == null)
		{
			Debug.LogWarning("ACHIEVE REWARD: Invalid recipe " + rewardXml.recipe + " in " + rewardXml.type);
		}
	}
	
	public override void Activate()
	{
		// Activate is reached only for rewards that Create kept, so recipe is set here.
		recipe.Unlock();
		Debug.Log("ACHIEVE REWARD: Recipe " + recipe.name);
	}
	
	// display reward items
	public override void CreateDrawable(Transform parent)
	{
		AchievementManager manager = AchievementManager.instance;
		
		// create the game object
		GameObject gameObject = Object.Instantiate(manager.rewardRecipePrefab) as GameObject;
		
		gameObject.transform.parent = parent;
		gameObject.transform.localScale = Vector3.one;
		
		DisplayRecipe disp = gameObject.GetComponent<DisplayRecipe>();
		// The recipe is shown only if the prefab carries a DisplayRecipe component.
		if (disp != null)
			disp.ShowRecipe(recipe, null, false);

		Object.Destroy(gameObject.GetComponent<UIPanel>());
	}
}
