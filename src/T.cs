/*
 * Builds one shared dictionary on the first translate call, and every sheet helper goes through
 * Format, which looks up the text and fills in arguments only when some were given.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Translated text. Resources/Translations.txt holds one row per line, "sheet&lt;TAB&gt;key&lt;TAB&gt;text";
/// a key without a row is shown as it is. Arguments fill {0}, {1}... of the text.
/// </summary>
public class T
{
	private static Dictionary<string, string> table;

	public static string translate(SheetTitle sheet, string key)
	{
		if (table == null)
		{
			table = new Dictionary<string, string>();
			TextAsset asset = Resources.Load<TextAsset>("Translations");
			// Without the asset the table stays empty but not null, so it is never loaded again
			// and every key is returned as it is.
			if (asset != null)
			{
				foreach (string line in asset.text.Split('\n'))
				{
					string[] row = line.TrimEnd('\r').Split('\t');
					// Lines without exactly three tab-separated fields are skipped, and a later
					// row with the same sheet and key replaces the earlier one.
					if (row.Length == 3)
					{
						table[row[0] + "\t" + row[1]] = row[2].Replace("\\n", "\n");
					}
				}
			}
		}
		string text;
		// The enum's name forms the lookup, so SheetTitle.UI with key Close looks up "UI\tClose";
		// a null key returns null.
		return key != null && table.TryGetValue(sheet + "\t" + key, out text) ? text : key;
	}

	private static string Format(SheetTitle sheet, string key, object[] args)
	{
		string text = translate(sheet, key);
		// With no arguments string.Format is skipped, so a text holding braces comes back
		// unchanged.
		return args == null || args.Length == 0 ? text : string.Format(text, args);
	}

	public static string UI(string key, params object[] args)
	{
		return Format(SheetTitle.UI, key, args);
	}

	public static string Items(string key, params object[] args)
	{
		return Format(SheetTitle.Items, key, args);
	}

	public static string ItemNames(string key, params object[] args)
	{
		return Format(SheetTitle.ItemNames, key, args);
	}

	public static string Mobs(string key, params object[] args)
	{
		return Format(SheetTitle.Mobs, key, args);
	}

	public static string Achievements(string key, params object[] args)
	{
		return Format(SheetTitle.Achievements, key, args);
	}
}
