// Stand-in for NGUI's UIInput: keeps its text in its label; the host types with text and submits with Submit().
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	string mText;
	bool mSelected;

	/// <summary>Until set, the text is what its label shows.</summary>
	public string text
	{
		get
		{
			if (mText != null) return mText;
			return label != null ? label.text : "";
		}
		set
		{
			mText = value ?? "";
			if (label != null) label.text = mText;
		}
	}

	/// <summary>Selecting makes it UICamera.selectedObject and UIInput.current.</summary>
	public bool selected
	{
		get { return mSelected; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
			OnSelect(value);
		}
	}

	protected void OnSelect(bool isSelected)
	{
		mSelected = isSelected;
		if (isSelected) current = this;
		else if (current == this) current = null;
	}

	/// <summary>Return submits the selected input, as NGUI's does.</summary>
	void Update()
	{
		if (mSelected && Input.GetKeyDown(KeyCode.Return)) Submit();
	}

	/// <summary>Stand-in only: the player pressed return, sending functionName with the text to eventReceiver (or its own object).</summary>
	public void Submit()
	{
		current = this;
		GameObject go = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) go.SendMessage(functionName, text, SendMessageOptions.DontRequireReceiver);
		if (current == this && !mSelected) current = null;
	}
}
