/// <summary>
/// A block the step asks to place, with its count.
/// </summary>
public class QuestInfoPlace : QuestInfoCollect
{
	public QuestInfoPlace(QuestXml.PlaceInfo infoXml, Quest quest) : base(infoXml)
	{
	}
}
