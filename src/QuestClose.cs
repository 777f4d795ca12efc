/// <summary>
/// Closes the quest window.
/// </summary>
public class QuestClose : QuestOptionNode
{
	public override void Activate()
	{
		QuestManager manager = QuestManager.instance;
		manager.closeWindow = true;
		manager.ClosePanel();
	}
}
