using Blocksters.MathLib;

/// <summary>
/// The anvil's output: what the ingredients in the anvil's cells make by its recipes. location is
/// the anvil the window was opened on; its cells load when the window shows.
/// </summary>
public class RepairSlot : CraftingOutputSlot
{
	public static Vector3i location;

	void OnEnable()
	{
		input.SendMessage("LoadData", location);
	}
}
