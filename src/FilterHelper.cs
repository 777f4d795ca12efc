using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The word filter for names; its words are in Resources/FilterWords.txt, one a line.
/// </summary>
public class FilterHelper
{
	private static FilterHelper instance;
	private List<string> words = new List<string>();

	public static FilterHelper Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new FilterHelper();
			}
			return instance;
		}
	}

	private FilterHelper()
	{
		TextAsset asset = Resources.Load<TextAsset>("FilterWords");
		if (asset != null)
		{
			foreach (string line in asset.text.Split('\n'))
			{
				string word = line.Trim();
				if (word.Length > 0)
				{
					words.Add(word);
				}
			}
		}
	}

	/// <summary>
	/// True when text contains a filtered word, ignoring case.
	/// </summary>
	public bool IsStFilter(string text)
	{
		foreach (string word in words)
		{
			if (text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return true;
			}
		}
		return false;
	}
}
