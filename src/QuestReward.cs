/*
 * Creates reward nodes of three kinds, experience, item and recipe, from the reward XML. Create
 * picks the kind by fixed precedence and returns null when the reward cannot be used. Quests
 * flagged custom are limited: some items are blocked and experience is capped by the manager.
 */
using UnityEngine;
using System;

public class QuestReward : QuestOptionAction
{
	public enum Type { Item, Recipe, Exp, Invalid }

	protected QuestReward(QuestXml.Action actionXml, Quest quest) : base(actionXml, quest){}

	/// <summary>
	/// Order decides the type when several fields are set: recipe wins over item, item over exp. A
	/// blocked custom item, an item or recipe that is not found, or an empty reward returns null.
	/// </summary>
	public static QuestReward Create(QuestXml.Reward rewardsXml, Quest quest)
	{
		if(!string.IsNullOrEmpty(rewardsXml.recipe))
		{
			QuestRewardRecipe reward = new QuestRewardRecipe(rewardsXml, quest);
			if(reward.recipe != null) return reward;
		}
		else if(!string.IsNullOrEmpty(rewardsXml.item))
		{
			bool canSpawn = true;
			if(quest.custom)
			{
				// Item names are matched exactly against the blocked list; a blocked item returns
				// null without a warning.
				string[] items = QuestManager.instance.invalidCustomRewardItems;
				foreach(string item in items)
				{
					if(rewardsXml.item == item)
					{
						canSpawn = false;
						break;
					}
				}
			}
			if(canSpawn)
			{
				QuestRewardItem reward = new QuestRewardItem(rewardsXml, quest);
				if(reward.item != null) return reward;
			}
		}
		else if(rewardsXml.exp != 0) return new QuestRewardExp(rewardsXml,quest);
		else Debug.LogWarning("QUEST REWARD: Invalid type");
		return null;
	}

	/// <summary>
	/// Uses the same precedence as Create but does not check whether the item or recipe exists.
	/// </summary>
	public static Type GetType(QuestXml.Reward rewardsXml)
	{
		if(!string.IsNullOrEmpty(rewardsXml.recipe)) return Type.Recipe;
		if(!string.IsNullOrEmpty(rewardsXml.item)) return Type.Item;
		if(rewardsXml.exp != 0) return Type.Exp;
		return Type.Invalid;
	}
}

public class QuestRewardExp : QuestReward
{
	public int exp;

	public QuestRewardExp(QuestXml.Reward rewardsXml, Quest quest) : base(rewardsXml, quest)
	{
		// For custom quests, an XML value of 500 with a cap of 200 gives 200.
		if(quest.custom) exp = Mathf.Min(rewardsXml.exp, QuestManager.instance.maxCustomExp);
		else exp = rewardsXml.exp;
	}

	public override void Activate()
	{
		QuestManager.instance.playerExp.AddjustCurrentExperience(exp);
		Debug.Log("REWARD: "+exp+" Exp");
	}
}

public class QuestRewardItem : QuestReward
{
	public InvGameItem item;

	public QuestRewardItem(QuestXml.Reward rewardsXml, Quest quest) : base(rewardsXml, quest)
	{
		InvBaseItem baseItem = InvDatabase.FindByName(rewardsXml.item);
		if(baseItem == null)
		{
			Debug.LogWarning("QUEST REWARD: Invalid item "+rewardsXml.item+" in quest "+quest.title);
		}
		else item = InvDatabase.CreateItem(rewardsXml.item, (byte)rewardsXml.data, rewardsXml.count);
	}

	public override bool Verify()
	{
		if(item.name == "Diamond") return true;
		QuestManager manager = QuestManager.instance;
		// The amount checked is count times durability; 3 items of durability 10 means 30.
		// Diamonds skip this check.
		if(manager.collector.CanCollect(item.name, item.data, item.count * item.durability)) return true;

		// On a failed check with the window open, the player is told and the panel closes.
		if(manager.WindowOpen())
		{
			Notify.Notification(T.Items("Collect_Failed", new object[]{item.count.ToString(), item.itemName}), Color.white, 2f);
			manager.ClosePanel();
		}
		return false;
	}

	public override void Activate()
	{
		if(item.name == "Diamond") DiamondManager.Award(item.count);
		else QuestManager.instance.collector.Collect(item.name, item.data, item.count * item.durability);
		Debug.Log("QUEST REWARD: Item "+item.count+"x "+item.itemName);
	}
}

public class QuestRewardRecipe : QuestReward
{
	public Recipe recipe;

	public QuestRewardRecipe(QuestXml.Reward rewardXml, Quest quest) : base(rewardXml, quest)
	{
		// The recipe is searched in the crafting slot named by the reward's type attribute.
		CraftingOutputSlot slot = QuestManager.FindCraft(rewardXml.type);
		recipe = slot.recipeManager.search(rewardXml.recipe, false);
		if(recipe == null) Debug.LogWarning("REWARD: Invalid recipe "+rewardXml.recipe+" in "+rewardXml.type);
	}

	public override void Activate()
	{
		recipe.Unlock();
		Debug.Log("REWARD: Recipe "+recipe.name);
	}
}
