using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

/// <summary>
/// Passes once the player breaks a block, of any type or of the named one, after its step starts.
/// </summary>
public class QuestBreakBlock : QuestOptionCheck
{
	private string type;

	public QuestBreakBlock(QuestXml.BreakBlock breakXml, Quest quest) : base(breakXml, quest)
	{
		type = breakXml.type;
	}

	public override void Start()
	{
		if (reset)
			isComplete = false;
		Digger.OnDestroyBlock -= OnDestroyBlock;
		if (!isComplete)
			Digger.OnDestroyBlock += OnDestroyBlock;
	}

	public override void Restart()
	{
		isComplete = false;
	}

	public override void OnDestroy()
	{
		Digger.OnDestroyBlock -= OnDestroyBlock;
	}

	void OnDestroyBlock(Block block, Vector3i pos)
	{
		if (type == "Any" || (block != null && block.type != null && string.Equals(block.type.name, type, System.StringComparison.OrdinalIgnoreCase)))
		{
			isComplete = true;
			OnDestroy();
			Debug.Log("QUEST BREAK BLOCK: " + type);
		}
	}
}
