// Stand-in for NGUI's UITextList: keeps the last maxEntries lines added (Lines is read by the host to print them).
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	public int maxEntries = 50;

	readonly List<string> mLines = new List<string>();
	float mScroll = 0f;

	public IList<string> Lines { get { return mLines.AsReadOnly(); } }

	public void Add(string text)
	{
		mLines.Add(text);
		while (mLines.Count > maxEntries && mLines.Count > 0) mLines.RemoveAt(0);
	}

	/// <summary>Scrolls back through the lines; only the offset is kept.</summary>
	public void OnScroll(float val)
	{
		mScroll = Mathf.Clamp(mScroll + val, 0f, mLines.Count);
	}
}
