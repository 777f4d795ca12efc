using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The window that shows what a gift code gave: one line per item, its name and count.
/// </summary>
public class ExchangeItemView : MonoBehaviour
{
	public UILabel label;

	void init2(List<InvGameItem> list)
	{
		List<string> lines = new List<string>();
		foreach (InvGameItem item in list)
		{
			lines.Add(item.itemName + " x" + item.stackCount);
		}
		label.text = string.Join("\n", lines.ToArray());
	}
}
