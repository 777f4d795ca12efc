using UnityEngine;

/// <summary>
/// A button reached with the pad: its neighbours up, down and right, and whether it is the
/// window's first selection (currentDefault).
/// </summary>
public class UIAutoButtonKey : MonoBehaviour
{
	public static UIAutoButtonKey currentDefault;

	public bool defaultSelected;
	public UIAutoButtonKey upTarget;
	public UIAutoButtonKey downTarget;
	public UIAutoButtonKey rightTarget;

	void OnEnable()
	{
		if (defaultSelected)
		{
			currentDefault = this;
		}
	}
}
