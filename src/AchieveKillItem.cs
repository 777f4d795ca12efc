/*
 * Restricts the kill goal to kills made with one named item. It reuses the base class's key,
 * counters and description pattern, but hides OnKilled with its own matching rule. Start and
 * OnDestroy are overridden so that this class's handler, not the base one, is attached to and
 * removed from MasterDatabase.OnKilledEvent.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

public class AchieveKillItem : AchieveKill
{
	protected InvGameItem item;
	protected InvEquipment equipment;
	
	public AchieveKillItem(AchieveXml.Kill killXml, Achievement achieve) : base(killXml, achieve)
	{
		// The created item is used only for its name in matching and its itemName in the
		// description.
		item = InvDatabase.CreateItem(killXml.item, byte.MaxValue, 0);
	}

	public override string GetDesc()
	{
		return string.Format(T.Achievements("Kill {0}{1} with the {2}."),
			count > 1 ? count.ToString() + " " : string.Empty,
			mobID != byte.MaxValue ? T.Mobs(((MOBTypes)mobID).ToString()) : T.Mobs("Enemy"),
			item.itemName);
	}

	public override void Start()
	{
		killed = CharPrefs.Current().GetInt(PrefsKey(), 0);
		
		var db = MasterDatabase.instance;
		// Inside this class OnKilled refers to the hiding method below, which is why Start is
		// repeated here rather than inherited.
		db.OnKilledEvent -= OnKilled;
		
		if (killed < count)
			db.OnKilledEvent += OnKilled;

		// FindWithTag returns null when no object has the "Inventory" tag, and GetComponent on it
		// then throws.
		equipment = GameObject.FindWithTag("Inventory").GetComponent<InvEquipment>();
	}

	public override void OnDestroy()
	{
		var db = MasterDatabase.instance;
		db.OnKilledEvent -= OnKilled;
	}
	
	void OnKilled(byte mob, InvBaseItem hitBy)
	{
		// A null hitBy counts as a bare-hand kill, and any weapon whose name contains "Arrow" is
		// treated as "Bow", so arrow kills credit a bow goal.
		string name = hitBy != null ? hitBy.name : "Hand";
		if (name.Contains("Arrow"))
			name = "Bow";
               
		// A kill matches either when the hitting item's mapped name equals the goal item's name,
		// or when nothing hit and the goal item is "Hand".
		if (killed < count && (mobID == byte.MaxValue || mobID == mob) &&
			((hitBy != null && item.name == name) || (hitBy == null && item.name == "Hand")))
		{
			killed++;
			CharPrefs.Current().SetInt(PrefsKey(), killed);

			if (killed >= count)
			{
				OnDestroy();
				Activate();
			}
		}
	}
}
