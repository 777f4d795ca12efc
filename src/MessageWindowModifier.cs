using UnityEngine;

/// <summary>
/// The message window: its text and three buttons (accept, cancel, ok), each shown or hidden with
/// its own text and the message it sends when clicked.
/// </summary>
public class MessageWindowModifier : MonoBehaviour
{
	/// <summary>
	/// A window button: clicking sends function to target (UIButtonMessage).
	/// </summary>
	public class Button : UIButtonMessage
	{
		public UILabel label;

		public bool visible
		{
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

		public string text
		{
			get { return label.text; }
			set { label.text = value; }
		}

		public string function
		{
			get { return functionName; }
			set { functionName = value; }
		}
	}

	public UILabel label;
	public Button accept;
	public Button cancel;
	public Button ok;

	public string message
	{
		get { return label.text; }
		set { label.text = value; }
	}
}
