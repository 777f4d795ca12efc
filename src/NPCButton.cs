using UnityEngine;
using System;

/// <summary>
/// An NPC the player taps to see its quests; quests waiting to speak to it listen to OnShowQuests.
/// </summary>
public class NPCButton : MonoBehaviour
{
	public static event Action<string> OnShowQuests;

	public string npc;

	void OnClick()
	{
		if (OnShowQuests != null)
		{
			OnShowQuests(npc);
		}
	}
}
