using UnityEngine;

/// <summary>
/// Shows its text, translated, as a white notification for 2 seconds.
/// </summary>
public class QuestNotify : QuestOptionNode
{
	private string text;

	public QuestNotify(QuestXml.Notify notifyXml) : base(notifyXml)
	{
		text = notifyXml.text;
	}

	public override void Activate()
	{
		Notify.Notification(T.UI(text), Color.white, 2f);
	}
}
