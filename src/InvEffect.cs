/// <summary>
/// The kinds of damage an attack deals.
/// </summary>
public class InvEffect
{
	public enum Identifier
	{
		NormalDamage,
	}
}
