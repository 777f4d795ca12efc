using UnityEngine;

/// <summary>
/// The mobs the step asks to kill, as a line of text.
/// </summary>
public class QuestInfoKill : QuestDrawable
{
	private QuestXml.KillInfo killXml;

	public QuestInfoKill(QuestXml.KillInfo killXml, Quest quest) : base(killXml)
	{
		this.killXml = killXml;
	}

	protected override GameObject Make(Transform parent)
	{
		string enemy = string.IsNullOrEmpty(killXml.enemy) || killXml.enemy == "Any" ? "Enemy" : killXml.enemy;
		string text = string.Format(T.Achievements("Kill {0}{1}."), killXml.count > 1 ? killXml.count + " " : string.Empty, T.Mobs(enemy));
		return AddLabel(parent, text, "Left").gameObject;
	}
}
