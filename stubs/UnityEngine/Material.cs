// Stand-in for the Unity engine's Material (keeps its colour).
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}
}
