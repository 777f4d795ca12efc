/// <summary>
/// A step that finishes once its &lt;collect&gt; objectives are met; they are listed in its info.
/// </summary>
public class QuestStepCollect
{
	public static void Create(QuestXml.CollectStep stepXml, Quest quest)
	{
		QuestStep.CreateFinish(stepXml, stepXml.collects, stepXml.collects != null ? QuestXml.CollectInfo.Convert(stepXml.collects) : null, quest);
	}
}
