/// <summary>
/// Base for achievement goals. It keeps the owning Achievement, and its virtual hooks do nothing by
/// default, with Verify returning true. Activate forwards to the owner, which is how subclasses
/// report progress.
/// </summary>
public class AchieveOption
{
	protected Achievement achieve = null;
	
	protected AchieveOption(Achievement achieve)
	{
		this.achieve = achieve;
	}
	
	public virtual string GetDesc()
	{
		return null;
	}
	
	public virtual void SetBar(UIFilledSprite bar, UILabel count)
	{
	}

	public virtual void Start()
	{
	}
	
	public virtual void OnDestroy()
	{
	}
	
	public virtual bool Verify()
	{
		return true;
	}
	
	public void Activate()
	{
		achieve.Activate();
	}
}
