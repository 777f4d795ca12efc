/// <summary>
/// The character attributes that items and levels change.
/// </summary>
public class InvStat
{
	public enum Identifier
	{
		Health,
		Mana,
		Breath,
		Armor,
		LootDistance,
	}
}
