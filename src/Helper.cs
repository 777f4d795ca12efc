using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using Blocksters.MathLib;

/// <summary>
/// Small shared helpers: the data tables, enum and colour parsing, clearing a hierarchy, block coordinates.
/// </summary>
public class Helper
{
	/// <summary>
	/// The rows of a comma-separated table in Resources, blank and "#" lines left out; none when
	/// the table is missing.
	/// </summary>
	public static List<string[]> ReadTable(string name)
	{
		List<string[]> rows = new List<string[]>();
		TextAsset table = Resources.Load(name) as TextAsset;
		if (table == null)
		{
			Debug.LogError("Table Resources/" + name + " is missing");
			return rows;
		}
		foreach (string line in table.text.Split('\n'))
		{
			string row = line.Trim();
			if (row.Length > 0 && !row.StartsWith("#"))
				rows.Add(row.Split(','));
		}
		return rows;
	}

	/// <summary>
	/// Case-insensitive; an unknown name throws.
	/// </summary>
	public static T ParseEnum<T>(string value)
	{
		return (T)Enum.Parse(typeof(T), value, true);
	}

	/// <summary>
	/// A colour name (white, black, red, green, blue, yellow, cyan, magenta, gray, clear) or hex
	/// "RRGGBB" / "RRGGBBAA" with or without "#".
	/// </summary>
	public static Color ParseColor(string name)
	{
		switch (name.Trim().ToLowerInvariant())
		{
		case "white": return Color.white;
		case "black": return Color.black;
		case "red": return Color.red;
		case "green": return Color.green;
		case "blue": return Color.blue;
		case "yellow": return Color.yellow;
		case "cyan": return new Color(0f, 1f, 1f);
		case "magenta": return new Color(1f, 0f, 1f);
		case "gray":
		case "grey": return new Color(0.5f, 0.5f, 0.5f);
		case "clear": return Color.clear;
		}
		string hex = name.Trim().TrimStart('#');
		float[] c = { 1f, 1f, 1f, 1f };
		for (int i = 0; i < hex.Length / 2 && i < 4; i++)
		{
			c[i] = int.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber) / 255f;
		}
		return new Color(c[0], c[1], c[2], c[3]);
	}

	/// <summary>
	/// Destroys every child of parent, at once by default (so new children can be counted in the
	/// same frame) or at the end of the frame.
	/// </summary>
	public static void DestroyChildren(GameObject parent, bool immediate = true)
	{
		Transform t = parent.transform;
		for (int i = t.childCount - 1; i >= 0; i--)
		{
			GameObject child = t.GetChild(i).gameObject;
			if (immediate)
			{
				UnityEngine.Object.DestroyImmediate(child);
			}
			else
			{
				UnityEngine.Object.Destroy(child);
			}
		}
	}

	/// <summary>
	/// The block that contains a world position.
	/// </summary>
	public static Vector3i Convert(Vector3 position)
	{
		return new Vector3i(Mathf.FloorToInt(position.x), Mathf.FloorToInt(position.y), Mathf.FloorToInt(position.z));
	}
}
