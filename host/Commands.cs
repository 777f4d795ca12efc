using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The player's input as typed commands: click, send, text, press, wait, show, quit.
public class Commands
{
	readonly TextWriter output;

	public Commands(TextWriter output)
	{
		this.output = output;
	}

	/// <summary>Runs one command line; false once the player quits.</summary>
	public bool Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "quit":
				return false;
			case "wait":
				Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
				return true;
			case "show":
				Show(rest);
				return true;
			case "press":
				Input.Press(rest);
				break;
			case "click":
				{
					GameObject go = Find(rest);
					if (go != null)
						UICamera.Click(go);
					break;
				}
			case "send":
				{
					string[] parts = rest.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
					GameObject go = parts.Length > 1 ? Find(parts[0]) : null;
					if (go != null)
						go.SendMessage(parts[1], parts.Length > 2 ? parts[2] : null, SendMessageOptions.DontRequireReceiver);
					break;
				}
			case "text":
				{
					string[] parts = rest.Split(new[] { ' ' }, 2);
					GameObject go = Find(parts[0]);
					string words2 = parts.Length > 1 ? parts[1] : "";
					if (go == null)
						break;
					UIInput input = go.GetComponent<UIInput>();
					UILabel label = go.GetComponent<UILabel>();
					if (input != null)
						input.text = words2;
					else if (label != null)
						label.text = words2;
					else
						output.WriteLine("nothing to type into at " + parts[0]);
					break;
				}
			default:
				output.WriteLine("unknown command: " + words[0] + " (click, send, text, press, wait, show, quit)");
				return true;
		}
		Engine.Step();
		return true;
	}

	GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null)
			output.WriteLine("no active object at " + path);
		return go;
	}

	/// <summary>Prints the labels under the path (every scene root when empty) as the screen shows them.</summary>
	void Show(string path)
	{
		GameObject[] roots;
		if (path.Length == 0)
			roots = Engine.Roots().Where(g => g.activeInHierarchy).ToArray();
		else
		{
			GameObject go = Find(path);
			if (go == null)
				return;
			roots = new[] { go };
		}
		foreach (GameObject root in roots)
		{
			foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
				if (label.enabled && !string.IsNullOrEmpty(label.text))
					output.WriteLine(PathOf(label.transform) + ": " + label.text);
			foreach (UITextList list in root.GetComponentsInChildren<UITextList>())
				foreach (string text in list.Lines)
					output.WriteLine(PathOf(list.transform) + ": " + text);
		}
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
