/// <summary>
/// A recipe as a crafting slot uses it, against the ingredients laid out in its grid.
/// </summary>
public interface IRecipe
{
	InvGameItem result { get; }

	/// <summary>
	/// How many times the laid out ingredients can make it.
	/// </summary>
	int MaxCraft(Recipe items);

	/// <summary>
	/// Takes the ingredients of count crafts from the laid out items.
	/// </summary>
	void Consume(Recipe items, int count);
}
