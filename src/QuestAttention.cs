/// <summary>
/// Lights the quest button.
/// </summary>
public class QuestAttention : QuestOptionNode
{
	public override void Activate()
	{
		QuestManager.instance.attention.enabled = true;
	}
}
