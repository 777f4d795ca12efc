/// <summary>
/// An objective node. &lt;ignore/&gt; makes it always pass; &lt;reset/&gt; makes its progress
/// start over each time its step starts.
/// </summary>
public class QuestOptionAction : QuestOptionNode
{
	protected Quest quest;
	protected bool ignore;
	protected bool reset;

	public QuestOptionAction(QuestXml.Action actionXml, Quest quest) : base(actionXml)
	{
		this.quest = quest;
		ignore = actionXml.ignore != null;
		reset = actionXml.reset != null;
	}
}
