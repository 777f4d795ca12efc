using UnityEngine;

/// <summary>
/// The chat keyboard: SetFocus selects its input, and the submitted text goes to _onFinished.
/// </summary>
public class MyKeyBoard : MonoBehaviour
{
	public delegate void onFinished(string result);

	public onFinished _onFinished;
	public UIInput input;

	void Awake()
	{
		input.eventReceiver = gameObject;
		input.functionName = "OnSubmit";
	}

	public void SetFocus()
	{
		input.text = string.Empty;
		input.selected = true;
	}

	void OnSubmit(string text)
	{
		input.selected = false;
		input.text = string.Empty;
		if (_onFinished != null)
		{
			_onFinished(text);
		}
	}
}
