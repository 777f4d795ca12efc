// Stand-in for the Unity engine's Renderer (draws nothing; keeps its material and enabled state).
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m;


		public Material material
		{
			get { if (m == null) m = new Material(); return m; }
			set { m = value; }
		}
	}
}
