// Stand-in for the Unity engine's Mesh (an asset that only has a name here).
namespace UnityEngine
{
	public class Mesh : Object
	{
	}
}
