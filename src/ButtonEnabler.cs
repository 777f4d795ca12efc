/*
 * Sets the assigned button GameObject active or inactive, and does nothing when none is assigned.
 */
using UnityEngine;

public class ButtonEnabler : MonoBehaviour
{
	public GameObject button;
	public void Activate(bool isActive)
	{
		if (button != null)
			button.SetActive(isActive);
	}
}
