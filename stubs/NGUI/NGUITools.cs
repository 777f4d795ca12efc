// Stand-in for NGUI's NGUITools: the helpers the game calls (sound is not played).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static bool mute = false;

	public static void PlaySound(AudioClip clip)
	{
	}

	/// <summary>Removes NGUI colour codes: [RRGGBB] and [-].</summary>
	public static string StripSymbols(string text)
	{
		if (text == null) return null;
		for (int i = 0; i < text.Length; )
		{
			if (text[i] == '[')
			{
				if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { text = text.Remove(i, 3); continue; }
				if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text.Substring(i + 1, 6))) { text = text.Remove(i, 8); continue; }
			}
			i++;
		}
		return text;
	}

	static bool IsHex(string s)
	{
		foreach (char c in s) if (!System.Uri.IsHexDigit(c)) return false;
		return true;
	}

	/// <summary>Stand-in only: the children UITable and UIGrid lay out, in order (by name when sorted).</summary>
	internal static List<Transform> LayoutChildren(Transform parent, bool hideInactive, bool sorted)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform t = parent.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}
}
