using Blocksters.MathLib;

/// <summary>
/// The anvil's slot; location is the anvil the window was opened on.
/// </summary>
public class RepairSlot : UIItemSlot
{
	public static Vector3i location;
}
