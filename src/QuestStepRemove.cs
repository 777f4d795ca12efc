/// <summary>
/// A step that finishes once its &lt;remove&gt; objectives are met; they are listed in its info.
/// </summary>
public class QuestStepRemove
{
	public static void Create(QuestXml.RemoveStep stepXml, Quest quest)
	{
		QuestStep.CreateFinish(stepXml, stepXml.removes, stepXml.removes != null ? QuestXml.RemoveInfo.Convert(stepXml.removes) : null, quest);
	}
}
