using System;

/// <summary>
/// One saved cell of a crafting station: what drops when the station is broken.
/// </summary>
[Serializable]
public class LootItem
{
	public string name;
	public byte data;
	public int count;
}
