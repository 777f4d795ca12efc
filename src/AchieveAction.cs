/// <summary>
/// Something an achievement does: a notification when it unlocks, or a reward when claimed.
/// </summary>
public abstract class AchieveAction
{
	public abstract void Activate();

	public virtual void OnDestroy()
	{
	}
}
