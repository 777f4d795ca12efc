// Stand-in for the Unity engine's CollisionFlags (which sides a character move touched).
namespace UnityEngine
{
	[System.Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}
}
