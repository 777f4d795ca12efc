// Stand-in for the Unity engine's Camera (renders nothing; the main camera is the enabled one tagged "MainCamera").
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
						return c;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }
	}
}
