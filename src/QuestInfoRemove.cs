/// <summary>
/// An item the step takes, with its count.
/// </summary>
public class QuestInfoRemove : QuestInfoCollect
{
	public QuestInfoRemove(QuestXml.RemoveInfo infoXml) : base(infoXml)
	{
	}
}
