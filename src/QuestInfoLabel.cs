/// <summary>
/// A line of text in a quest's info.
/// </summary>
public class QuestInfoLabel : QuestLabel
{
	public QuestInfoLabel(QuestXml.LabelInfo labelXml, SheetTitle sheet) : base(labelXml, sheet)
	{
	}
}
