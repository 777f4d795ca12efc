/// <summary>
/// Block data helpers: the low three bits of a block's data hold the face it points to.
/// </summary>
public class RYBUtil
{
	public static byte setFace(byte data, int face)
	{
		return (byte)((data & 0xF8) | (face & 0x07));
	}
}
