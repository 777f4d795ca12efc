// Stand-in for the Unity engine's Collider (no physics; bounds are the transform's position and scale).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
	}
}
