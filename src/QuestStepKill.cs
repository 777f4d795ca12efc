/// <summary>
/// A step that finishes once its &lt;kill&gt; objectives are met; they are listed in its info.
/// </summary>
public class QuestStepKill
{
	public static void Create(QuestXml.KillStep stepXml, Quest quest)
	{
		QuestStep.CreateFinish(stepXml, stepXml.kills, stepXml.kills != null ? QuestXml.KillInfo.Convert(stepXml.kills) : null, quest);
	}
}
