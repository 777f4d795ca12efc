/*
 * Draws an item from its XML entry as its icon, count and tint.
 */
using UnityEngine;

/// <summary>
/// An item's icon and count.
/// </summary>
public class QuestItem : QuestDrawable
{
	private QuestXml.Item itemXml;

	public QuestItem(QuestXml.Item itemXml) : base(itemXml)
	{
		this.itemXml = itemXml;
	}

	protected override GameObject Make(Transform parent)
	{
		// The data value is narrowed to a byte for InvDatabase.CreateItem.
		return AddItem(parent, InvDatabase.CreateItem(itemXml.name, (byte)itemXml.data, itemXml.count), itemXml.color.ToColor());
	}
}
