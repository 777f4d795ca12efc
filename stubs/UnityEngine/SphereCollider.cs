// Stand-in for the Unity engine's SphereCollider (keeps its radius).
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}
}
