/// <summary>
/// An item the step uses up, with its count.
/// </summary>
public class QuestInfoConsume : QuestInfoCollect
{
	public QuestInfoConsume(QuestXml.ConsumeInfo infoXml, Quest quest) : base(infoXml)
	{
	}
}
