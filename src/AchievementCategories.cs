/*
 * Builds the category buttons of the achievements panel. Awake creates one radio button per
 * visible category from manager.Categories(), so the achievement map must already be filled when
 * this object wakes. It also links the buttons' up/down navigation into a ring. Picking a radio
 * calls OnRadio, which loads that category's rows into manager.contents and resets the scroll bar
 * a frame later. OnEnable restores the last category and the cursor.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public class AchievementCategories : MonoBehaviour
{
	public AchievementManager manager;
	public UIDraggablePanel dragPanel;
	public int padding = 30;

	GameObject first;
	string lastRadio;

	void Awake()
	{
		Helper.DestroyChildren(gameObject);
		
		// Buttons stack downward from y = -100. With a padding of 30 they sit at -100, -130, -160
		// and so on.
		float height = 100;
		List<UIAutoButtonKey> keys = new List<UIAutoButtonKey>();
		
		var categories = manager.Categories();
		foreach ( var category in categories )
		{
			// Hidden categories get no button but still count in Categories().
			if (category == Achievement.Category.Hide)
				continue;
			GameObject item = (GameObject)Object.Instantiate(manager.categoryPrefab);
			item.transform.parent = transform;
			item.transform.localPosition = new Vector3(0, -height, 0);
			item.transform.localScale = Vector3.one;
			item.transform.localRotation = Quaternion.identity;
			height += padding;
			
			// set the label
			UILabel label = item.GetComponentInChildren<UILabel>();
			label.text = category.ToString();
			
			// set the radio
			UIRadioEvent radio = item.GetComponentInChildren<UIRadioEvent>();
			// Clicking sends this radio's value, the category name, to OnRadio on this object.
			radio.eventReceiver = gameObject;
			radio.functionName = "OnRadio";
			radio.value = category.ToString();
			
			UICheckbox box = item.GetComponentInChildren<UICheckbox>();
			// Sharing this transform as the radio root makes all category buttons one exclusive
			// group.
			box.radioButtonRoot = transform;
			
			// add key to list
			UIAutoButtonKey key = item.GetComponent<UIAutoButtonKey>();
			if (key != null)
			{
				keys.Add(key);
			}
		}
		
		// At least one visible category is needed, since GetChild(0) throws on an object with no
		// children.
		first = transform.GetChild(0).gameObject;
		first.GetComponentInChildren<UICheckbox>().startsChecked = true;
		first.GetComponent<UIAutoButtonKey>().defaultSelected = true;
		// The first button's category is remembered so OnEnable can load it the first time.
		lastRadio = first.GetComponentInChildren<UIRadioEvent>().value;
		
		// Keys form a ring. With A, B and C: A goes up to C and down to B, B up to A and down to
		// C, C up to B and down to A. A single key points to itself.
		for (int i = 0; i < keys.Count; ++i)
		{
			var key = keys[i];
			if (i > 0)
			{
				var prev = keys[i-1];
				var next = i < keys.Count-1 ? keys[i+1] : keys[0];
				key.upTarget = prev;
				key.downTarget = next;
			}
			else
			{
				var last = keys[keys.Count-1];
				var next = keys.Count > 1 ? keys[i+1] : key;
				key.upTarget = last;
				key.downTarget = next;
			}
		}
	}

	void OnEnable()
	{
		if (first != null)
		{
			UIAutoButtonKey.currentDefault = first.GetComponent<UIAutoButtonKey>();
			UICustomCursor.SetPosition(first);
		}

		// The selected category's rows are rebuilt every time the panel is shown.
		OnRadio(lastRadio);
	}
	
	void OnRadio(string value)
	{
		// The current cursor target replaces first, so reopening the panel returns the cursor to
		// the last chosen button.
		first = UICustomCursor.selection;
		
		lastRadio = value;
		Achievement.Category category = Helper.ParseEnum<Achievement.Category>(lastRadio);
		manager.LoadCategory(category);
		
		// needed to fix scroll bar
		manager.contents.gameObject.SetActive(false);
		// Contents stay hidden until the coroutine turns them back on after this frame ends.
		StartCoroutine(_ResetScrollbar(true));
	}

	/// <summary>
	/// Waits until the end of the frame, then shows and repositions the table and moves the scroll
	/// bar to the top (0) or the bottom (1).
	/// </summary>
	IEnumerator _ResetScrollbar(bool isAtTop)
	{
		yield return new WaitForEndOfFrame();

		manager.contents.gameObject.SetActive(true);
		manager.contents.Reposition();

		dragPanel.verticalScrollBar.scrollValue = isAtTop ? 0 : 1;
		dragPanel.verticalScrollBar.ForceUpdate();
		dragPanel.UpdateScrollbars(true);
	}
}
