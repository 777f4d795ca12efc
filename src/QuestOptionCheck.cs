/// <summary>
/// An objective watched from its step's start until it happens once (a window opened, a walk, a
/// jump...). Subclasses start the watching in Start and set isComplete.
/// </summary>
public class QuestOptionCheck : QuestOptionAction
{
	protected bool isChecking;
	protected bool isComplete;

	public QuestOptionCheck(QuestXml.Action actionXml, Quest quest) : base(actionXml, quest)
	{
	}

	public override bool Verify()
	{
		return isComplete || ignore;
	}

	/// <summary>
	/// A finished check watches again; one still watching keeps going.
	/// </summary>
	public override void Restart()
	{
		if (isComplete)
		{
			isComplete = false;
			isChecking = false;
		}
	}
}
