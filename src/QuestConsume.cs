/// <summary>
/// Passes while the inventory holds count units of the item, and uses them up when the option is
/// taken.
/// </summary>
public class QuestConsume : QuestCollect
{
	public QuestConsume(QuestXml.Consume consumeXml, Quest quest) : base(consumeXml, quest)
	{
	}

	public override bool Verify()
	{
		return ignore || QuestManager.instance.collector.CanConsume(item, data, count);
	}

	public override void Activate()
	{
		if (!ignore)
			QuestManager.instance.collector.Consume(item, data, count);
	}
}
