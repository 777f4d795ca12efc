/// <summary>
/// Passes while the player's inventory holds count of the item (stacks, as the inventory counts).
/// </summary>
public class QuestCollect : QuestOptionAction
{
	protected string item;
	protected int data;
	protected int count;

	public QuestCollect(QuestXml.Collect collectXml, Quest quest) : base(collectXml, quest)
	{
		item = collectXml.item;
		data = collectXml.data;
		count = collectXml.count;
	}

	public override bool Verify()
	{
		return ignore || QuestManager.instance.collector.Count(item, data) >= count;
	}
}
