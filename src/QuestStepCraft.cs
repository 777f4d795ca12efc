/// <summary>
/// A step that finishes once its &lt;craft&gt; objectives are met; they are listed in its info.
/// </summary>
public class QuestStepCraft
{
	public static void Create(QuestXml.CraftStep stepXml, Quest quest)
	{
		QuestStep.CreateFinish(stepXml, stepXml.crafts, stepXml.crafts != null ? CraftInfo(stepXml.crafts) : null, quest);
	}

	/// <summary>
	/// Each craft is shown as its recipe.
	/// </summary>
	static QuestXml.NodeDrawable[] CraftInfo(QuestXml.Craft[] crafts)
	{
		QuestXml.NodeDrawable[] infos = new QuestXml.NodeDrawable[crafts.Length];
		for (int i = 0; i < crafts.Length; i++)
			infos[i] = new QuestXml.Recipe(crafts[i].name, crafts[i].type);
		return infos;
	}
}
