using UnityEngine;

/// <summary>
/// The rewards of a step under a heading (its type, "Award" by default): items with their counts,
/// recipes and experience; a nested row lays its rewards side by side.
/// </summary>
public class QuestRewardDisplay : QuestDrawable
{
	private QuestXml.RewardDisplay rewardXml;

	public QuestRewardDisplay(QuestXml.RewardDisplay rewardXml) : base(rewardXml)
	{
		this.rewardXml = rewardXml;
		location = rewardXml.location;
	}

	protected override GameObject Make(Transform parent)
	{
		GameObject table = AddTable(parent, 0);
		AddLabel(table.transform, T.UI(rewardXml.type), "Left");
		AddRewards(table.transform, rewardXml.nodes);
		table.GetComponent<UITable>().Reposition();
		return table;
	}

	static void AddRewards(Transform parent, QuestXml.Node[] nodes)
	{
		if (nodes == null)
			return;
		foreach (QuestXml.Node node in nodes)
		{
			QuestXml.Reward reward = node as QuestXml.Reward;
			if (reward == null)
			{
				QuestXml.RewardDrawable row = (QuestXml.RewardDrawable)node;
				GameObject table = AddTable(parent, Mathf.Max(row.nodes != null ? row.nodes.Length : 0, 1));
				AddRewards(table.transform, row.nodes);
				table.GetComponent<UITable>().Reposition();
				continue;
			}
			switch (QuestReward.GetType(reward))
			{
			case QuestReward.Type.Item:
				InvGameItem item = InvDatabase.CreateItem(reward.item, (byte)reward.data, reward.count);
				if (item != null)
					AddItem(parent, item, Color.white);
				break;
			case QuestReward.Type.Recipe:
				AddRecipe(parent, reward.recipe, reward.type);
				break;
			case QuestReward.Type.Exp:
				AddLabel(parent, "+" + reward.exp + " " + T.UI("Exp"), "Left");
				break;
			}
		}
	}
}
