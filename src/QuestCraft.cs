using UnityEngine;

/// <summary>
/// Counts crafts of the named item at a crafting station of the type: each time the inventory
/// collects that item while the station is open.
/// </summary>
public class QuestCraft : QuestOptionAction
{
	private string name;
	private string type;
	private int count;
	private int crafted;

	public QuestCraft(QuestXml.Craft craftXml, Quest quest) : base(craftXml, quest)
	{
		name = craftXml.name;
		type = craftXml.type;
		count = craftXml.count;
	}

	public override void Start()
	{
		if (reset)
			crafted = 0;
		InventoryCollector collector = QuestManager.instance.collector;
		collector.OnCollect -= OnCollect;
		collector.OnCollect += OnCollect;
	}

	public override void Restart()
	{
		crafted = 0;
	}

	public override void OnDestroy()
	{
		QuestManager.instance.collector.OnCollect -= OnCollect;
	}

	public override bool Verify()
	{
		return ignore || crafted >= count;
	}

	public override void Activate()
	{
		OnDestroy();
	}

	void OnCollect(InvGameItem item)
	{
		CraftingOutputSlot slot = QuestManager.FindCraft(type);
		if (item != null && item.name == name && slot != null && slot.gameObject.activeInHierarchy)
		{
			crafted++;
			Debug.Log("QUEST CRAFT: " + crafted + "/" + count + " " + name);
		}
	}
}
