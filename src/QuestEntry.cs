using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestEntry : MonoBehaviour
{
	public UILabel title;
	public TweenScale tween;
	public GameObject contents;
	
	public void ShowQuest(Quest quest)
	{
		// The title is set here, while the contents are filled by the quest itself into the
		// contents object.
		title.text = quest.GetTitle();
		quest.CreateInfo(contents);
	}

	void OnEnable()
	{
		StartCoroutine(Activate());
	}

	/// <summary>
	/// Runs once per enable, one frame end later, so the table is repositioned after its children
	/// exist.
	/// </summary>
	IEnumerator Activate()
	{
		// Wait for everything else to enable first.
		yield return new WaitForEndOfFrame();
		
		// Reorder the contents table and start the tween.
		contents.GetComponent<UITable>().Reposition();
		tween.enabled = true;
	}
}
