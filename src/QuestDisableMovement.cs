/// <summary>
/// Stops the player moving; closing the windows gives the control back.
/// </summary>
public class QuestDisableMovement : QuestOptionNode
{
	public override void Activate()
	{
		QuestManager.instance.motor.enabled = false;
	}
}
