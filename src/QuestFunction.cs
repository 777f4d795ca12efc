using UnityEngine;

/// <summary>
/// Calls the method named call on the object named obj (see QuestManager.FindWindow).
/// </summary>
public class QuestFunction : QuestOptionNode
{
	private string obj;
	private string call;

	public QuestFunction(QuestXml.Function functionXml) : base(functionXml)
	{
		obj = functionXml.obj;
		call = functionXml.call;
	}

	public override void Activate()
	{
		GameObject target = QuestManager.FindWindow(obj);
		if (target != null)
			target.SendMessage(call, SendMessageOptions.DontRequireReceiver);
		else
			Debug.LogWarning("QUEST FUNCTION: Failed to find " + obj);
	}
}
