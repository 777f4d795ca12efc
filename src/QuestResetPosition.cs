/*
 * Resets the draggable panel's scroll position each time this object is enabled.
 */
using UnityEngine;

public class QuestResetPosition : MonoBehaviour
{
	public UIDraggablePanel dragPanel;
	
	void OnEnable () 
	{
		dragPanel.ResetPosition();
	}
}
