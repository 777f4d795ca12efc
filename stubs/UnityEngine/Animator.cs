// Stand-in for the Unity engine's Animator (animates nothing; keeps its speed).
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed = 1f;

		public void SetTrigger(string name) { }
	}
}
