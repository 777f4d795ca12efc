/*
 * Maps an achievements XML document onto serializable classes and turns each parsed entry into
 * runtime objects. Each Achievement has a title, one condition element whose tag name (pet,
 * breakblock, player, kill, daily) picks the Option subclass, plus lists of notify actions and
 * rewards. Their Create methods build the matching Achieve* objects, with the condition objects
 * also given the owning achievement. The base Option.Create and Action.Create throw, so only
 * subclasses that override them can be turned into objects.
 */
using System.Xml.Serialization;
using System.ComponentModel;

// Achievement xml parser
[System.Serializable]
[XmlRootAttribute("achievements")]
public class AchieveXml
{
	[XmlElementAttribute("achievement")]
	public Achievement[] achievements;

	[System.Serializable]
	public class Option
	{
		public virtual AchieveOption Create(global::Achievement achieve)
		{
			throw new System.Exception("Create unsupported");
		}
	}
	
	[System.Serializable]
	public class Player : Option
	{
		[XmlAttribute]
		public int level;

		public override AchieveOption Create(global::Achievement achieve)
		{
			// A level of zero or below, including a missing attribute (int defaults to 0), yields
			// null instead of a condition object.
			return (level > 0) ? new AchieveLevel(this, achieve) : null;
		}
	}

	[System.Serializable]
	public class Pet : Option
	{
		[XmlAttribute]
		public string name;
		
		[XmlAttribute]
		public int level;
	}
	
	[System.Serializable]
	public class Kill : Option
	{
		[XmlAttribute]
		public string enemy;
		
		[XmlAttribute]
		public string item;

		/// <summary>
		/// The initializer makes an omitted attribute read as 1, and DefaultValue(1) lets the
		/// serializer skip writing it when it equals 1.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(1)]
		public int count = 1;
		
		public override AchieveOption Create(global::Achievement achieve)
		{
			// An absent or empty item picks AchieveKill; any item text picks AchieveKillItem.
			return string.IsNullOrEmpty(item) ? new AchieveKill(this, achieve) : new AchieveKillItem(this, achieve);
		}
	}
	
	[System.Serializable]
	public class BreakBlock : Option
	{
		[XmlAttribute]
		public string tool;
		
		[XmlAttribute]
		[DefaultValue(1)]
		public int count = 1;

		public override AchieveOption Create(global::Achievement achieve)
		{
			return new AchieveBreakBlock(this, achieve);
		}
	}
	
	[System.Serializable]
	public class Daily : Option
	{
		[XmlAttribute]
		[DefaultValue(1)]
		public int count = 1;
		
		public override AchieveOption Create(global::Achievement achieve)
		{
			return new AchieveDaily(this, achieve);
		}
	}

	[System.Serializable]
	public class Action
	{
		public virtual AchieveAction Create()
		{
			throw new System.Exception("Invalid player achievement option");
		}
	}
	
	[System.Serializable]
	public class Notify : Action
	{
		[XmlText]
		public string text;
		
		public override AchieveAction Create()
		{
			return new AchieveNotify(this);
		}
	}
	
	[System.Serializable]
	public class Reward
	{
		[XmlAttribute]
		[DefaultValue(null)]
		public string item;
		
		[XmlAttribute]
		[DefaultValue(0)]
		public int data;

		[DefaultValue(0)]
		[XmlAttribute]
		public int exp;
		
		[DefaultValue(null)]
		[XmlAttribute]
		public string recipe;
		
		[XmlAttribute]
		[DefaultValue(1)]
		public int count = 1;
		
		[DefaultValue("Table")]
		[XmlAttribute]
		public string type = "Table";

		public AchieveReward Create()
		{
			// The order sets priority: a reward with recipe, item and exp becomes only a recipe
			// reward, exp counts only above zero, and a reward with none of them gives null.
			if (!string.IsNullOrEmpty(recipe)) {
				return new AchieveRewardRecipe(this);
			} else if (!string.IsNullOrEmpty(item)) {
				return new AchieveRewardItem(this);
			} else if (exp > 0) {
				return new AchieveRewardExp(this);
			}

			return null;
		}
	}

	[System.Serializable]
	public class Achievement
	{
		[XmlAttribute]
		public string title;

		/// <summary>
		/// Each tag name maps to one Option subclass, so the tag in the XML alone decides which
		/// Create override runs.
		/// </summary>
		[XmlElement("pet", typeof(Pet))]
		[XmlElement("breakblock", typeof(BreakBlock))]
		[XmlElement("player", typeof(Player))]
		[XmlElement("kill", typeof(Kill))]
		[XmlElement("daily", typeof(Daily))]
		public Option option;

		[XmlElement("notify", typeof(Notify))]
		public Action[] actions;

		[XmlElement("reward")]
		public Reward[] rewards;
	}
}
