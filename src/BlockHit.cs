using Blocksters.MathLib;

/// <summary>
/// The block the player used (a bed, a crafting station), sent with the message that opens it.
/// </summary>
public class BlockHit
{
	public Vector3i location;

	public BlockHit(Vector3i location)
	{
		this.location = location;
	}
}
