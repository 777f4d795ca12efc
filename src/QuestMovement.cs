/// <summary>
/// A check on the player's own movement; direction is "Any" or the way to go or look.
/// </summary>
public class QuestMovement : QuestOptionCheck
{
	protected string direction;

	public QuestMovement(QuestXml.Movement movementXml, Quest quest) : base(movementXml, quest)
	{
		direction = movementXml.direction;
	}
}
