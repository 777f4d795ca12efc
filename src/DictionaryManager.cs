using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Chat data: random nicknames (Resources/Nicknames.txt, one a line), the tips for each level band
/// (Resources/Tips.txt, "band&lt;TAB&gt;tip" with bands 1 to 3), the comment colours, and the English
/// item name for each award name or type the server sends (Resources/AwardNames.txt, "key&lt;TAB&gt;name").
/// </summary>
public class DictionaryManager
{
	private static List<string> names;
	private static List<string>[] tips;
	private static Dictionary<string, string> enNames;
	private static readonly string[] colors = { "FFFFFF", "FF0000", "00FF00", "FFFF00", "00FFFF", "FF00FF" };

	public List<string> s1;
	public List<string> s2;
	public List<string> s3;
	public Dictionary<string, string> localEnName;

	public DictionaryManager()
	{
		if (names == null)
		{
			names = new List<string>();
			tips = new List<string>[] { new List<string>(), new List<string>(), new List<string>() };
			enNames = new Dictionary<string, string>();
			foreach (string line in Lines("Nicknames"))
			{
				names.Add(line);
			}
			foreach (string line in Lines("Tips"))
			{
				string[] row = line.Split('\t');
				tips[int.Parse(row[0]) - 1].Add(row[1]);
			}
			foreach (string line in Lines("AwardNames"))
			{
				string[] row = line.Split('\t');
				enNames[row[0]] = row[1];
			}
		}
		s1 = tips[0];
		s2 = tips[1];
		s3 = tips[2];
		localEnName = enNames;
	}

	private static IEnumerable<string> Lines(string resource)
	{
		TextAsset asset = Resources.Load<TextAsset>(resource);
		if (asset == null)
		{
			yield break;
		}
		foreach (string line in asset.text.Split('\n'))
		{
			string trimmed = line.Trim('\r');
			if (trimmed.Length > 0)
			{
				yield return trimmed;
			}
		}
	}

	public string getRandomName()
	{
		return names.Count == 0 ? string.Empty : names[Random.Range(0, names.Count)];
	}

	public string getRandomColor()
	{
		return colors[Random.Range(0, colors.Length)];
	}
}
