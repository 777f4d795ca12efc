using UnityEngine;

/// <summary>
/// Passes while a mob (any, or one whose name holds the given name) is in the world; with
/// &lt;inverse/&gt;, while none is.
/// </summary>
public class QuestExistMobs : QuestOptionNode
{
	private string name;

	public QuestExistMobs(QuestXml.ExistMobs existXml) : base(existXml)
	{
		name = existXml.name;
	}

	public override bool Verify()
	{
		bool exist = false;
		foreach (BehaviourController mob in QuestManager.Mobs())
		{
			if (string.IsNullOrEmpty(name) || mob.gameObject.name.Contains(name))
			{
				exist = true;
				break;
			}
		}
		return exist != inverse;
	}
}
