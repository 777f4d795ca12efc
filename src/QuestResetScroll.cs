/*
 * Resets the draggable panel's scroll position whenever this object receives a click.
 */
using UnityEngine;

public class QuestResetScroll : MonoBehaviour
{
	public UIDraggablePanel dragPanel;

	void OnClick() 
	{
		dragPanel.ResetPosition();
	}
}
