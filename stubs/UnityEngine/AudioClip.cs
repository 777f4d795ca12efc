// Stand-in for the Unity engine's AudioClip (an asset that only has a name here).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
