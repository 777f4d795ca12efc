/*
 * When activated, shows the configured text, translated through T.Achievements, as a white
 * notification with a duration argument of 2.
 */
using UnityEngine;

public class AchieveNotify : AchieveAction
{
	protected string text;
	public AchieveNotify(AchieveXml.Notify notifyXml)
	{
		this.text = notifyXml.text;
	}
	
	public override void Activate()
	{
		Notify.Notification(T.Achievements(text), Color.white, 2);
	}
}
