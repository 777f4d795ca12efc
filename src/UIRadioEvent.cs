using UnityEngine;

/// <summary>
/// A radio button that, when clicked, sends functionName with its value to eventReceiver.
/// </summary>
public class UIRadioEvent : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName;
	public string value;

	void OnClick()
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
