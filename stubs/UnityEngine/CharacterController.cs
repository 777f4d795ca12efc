// Stand-in for the Unity engine's CharacterController (only required by name here).
namespace UnityEngine
{
	public class CharacterController : Collider
	{
	}
}
