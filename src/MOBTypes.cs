/// <summary>
/// The kinds of mob; achievements keep one as a byte and quest and achievement files name them.
/// </summary>
public enum MOBTypes
{
	Zombie,
	Skeleton,
	Spider,
	Wolf,
	Bear,
	Golem,
	Dragon,
	Alien_Dog,
	Dog,
	Cat,
	Mech,
	Snowman,
}
