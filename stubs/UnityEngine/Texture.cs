// Stand-in for the Unity engine's Texture (an asset that only has a name here).
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}
