using UnityEngine;

/// <summary>
/// An item the step asks for, with its count.
/// </summary>
public class QuestInfoCollect : QuestDrawable
{
	private QuestXml.CollectInfo collectXml;

	public QuestInfoCollect(QuestXml.CollectInfo collectXml) : base(collectXml)
	{
		this.collectXml = collectXml;
	}

	protected override GameObject Make(Transform parent)
	{
		return AddItem(parent, InvDatabase.CreateItem(collectXml.item, (byte)collectXml.data, collectXml.count), Color.white);
	}
}
