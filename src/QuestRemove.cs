/// <summary>
/// Passes while the inventory holds count stacks of the item, and takes them when the option is
/// taken.
/// </summary>
public class QuestRemove : QuestCollect
{
	public QuestRemove(QuestXml.Remove removeXml, Quest quest) : base(removeXml, quest)
	{
	}

	public override bool Verify()
	{
		return ignore || QuestManager.instance.collector.CanRemove(item, data, count);
	}

	public override void Activate()
	{
		if (!ignore)
			QuestManager.instance.collector.Remove(item, data, count);
	}
}
