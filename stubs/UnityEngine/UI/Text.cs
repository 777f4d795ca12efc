// Stand-in for the Unity engine's UnityEngine.UI.Text (keeps its text).
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}
}
