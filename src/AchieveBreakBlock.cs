/*
 * Tracks a block-breaking goal for one achievement. Start reloads the saved count and subscribes
 * to Digger.OnDestroyBlock. Each destroyed block then adds one, but when a tool is set it counts
 * only while the equipped weapon has the same base item id. The running count is written to
 * per-character prefs after every block. Reaching the target unsubscribes the handler and
 * activates the owning achievement.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

public class AchieveBreakBlock : AchieveOption
{
	/// <summary>
	/// Null when the XML names no tool, which makes every destroyed block count.
	/// </summary>
	private InvGameItem tool;
	private int count = 1;
	
	private int broken = 0;
	
	public AchieveBreakBlock(AchieveXml.BreakBlock breakblockXml, Achievement achieve) : base(achieve)
	{
		if (!string.IsNullOrEmpty(breakblockXml.tool))
			tool = InvDatabase.CreateItem(breakblockXml.tool, 0, 1);
		
		count = breakblockXml.count;
	}
	
	/// <summary>
	/// The key is built from the achievement title and the tool's base item id, or ends right after
	/// "break " when there is no tool. Two goals with the same title and tool therefore share one
	/// saved count.
	/// </summary>
	public string PrefsKey()
	{
		return "Achieve: " + achieve.title + " break " + (tool != null ? tool.baseItemID.ToString() : string.Empty);
	}
	
	public override string GetDesc()
	{
		if (tool != null)
			return T.Achievements("Break {0} blocks with the {1}.", count.ToString(), T.ItemNames(tool.name));
		else
			return T.Achievements("Break {0} blocks.", count.ToString());
	}
	
	public override void SetBar(UIFilledSprite bar, UILabel count)
	{
		// For example, 3 blocks broken out of 10 gives a fill of 0.3 and the label "3/10".
		bar.fillAmount = (float)broken / (float)this.count;
		count.text = broken + "/" + this.count;
	}
	
	public override void Start()
	{
		broken = CharPrefs.Current().GetInt(PrefsKey(), 0);
		// Removing before adding keeps a repeated Start from subscribing twice; a goal already met
		// stays unsubscribed.
		Digger.OnDestroyBlock -= OnDestroyBlock;
		if (broken < count)
			Digger.OnDestroyBlock += OnDestroyBlock;
	}
	
	public override void OnDestroy()
	{
		Digger.OnDestroyBlock -= OnDestroyBlock;
	}
	
	void OnDestroyBlock(Block block, Vector3i pos)
	{
		var mgr = AchievementManager.instance;
		
		// only check the tool if we need to
		if (tool != null)
		{
			// get the player's equipment
			var item = mgr.equipment.GetItem(InvBaseItem.Slot.Weapon);
			// The weapon slot is read at the moment each block breaks, so switching tools midway
			// only affects later blocks.
			if (item != null && broken < count && tool.baseItemID == item.baseItemID)
			{
				AddDestroyedBlock(mgr);
			}
		}
		else
		{
			AddDestroyedBlock(mgr);
		}
	}
	
	void AddDestroyedBlock(AchievementManager manager)
	{
		broken++;
		CharPrefs.Current().SetInt(PrefsKey(), broken);
		
		// The handler is dropped before Activate, so no further blocks are counted once the goal
		// is met.
		if (broken >= count)
		{
			OnDestroy();
			Activate();
		}
	}
	
	public override bool Verify()
	{
		// Verify also unsubscribes when the goal is already met.
		bool res = (broken >= count);
		if (res)
			OnDestroy();
		return res;
	}
}
