/// <summary>
/// Runtime part of an option: an objective it checks (Verify) or something it does when the option
/// is taken (Activate). Start runs when its step starts, Restart when a daily quest restarts.
/// </summary>
public class QuestOptionNode
{
	/// <summary>
	/// Set by an &lt;inverse/&gt; child: the check passes when its condition does not hold.
	/// </summary>
	protected bool inverse;

	public QuestOptionNode()
	{
	}

	public QuestOptionNode(QuestXml.NodeOption nodeXml)
	{
		inverse = nodeXml.inverse != null;
	}

	public virtual void Start()
	{
	}

	public virtual void Restart()
	{
	}

	public virtual void OnDestroy()
	{
	}

	public virtual bool Verify()
	{
		return true;
	}

	public virtual void Activate()
	{
	}
}
