/// <summary>
/// A step that finishes once its &lt;consume&gt; objectives are met; they are listed in its info.
/// </summary>
public class QuestStepConsume
{
	public static void Create(QuestXml.ConsumeStep stepXml, Quest quest)
	{
		QuestStep.CreateFinish(stepXml, stepXml.consumes, stepXml.consumes != null ? QuestXml.ConsumeInfo.Convert(stepXml.consumes) : null, quest);
	}
}
