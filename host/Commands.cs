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
		Engine.StartPending();
		switch (words[0])
		{
			case "quit":
				Engine.Quit();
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
					string tail;
					GameObject go = FindLeading(rest, out tail);
					string[] parts = tail.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
					if (go == null || parts.Length == 0)
						break;
					string arg = parts.Length > 1 ? parts[1] : null;
					if (Sent(go, parts[0]))
						go.SendMessage(parts[0], arg, SendMessageOptions.DontRequireReceiver);
					else if (!Helped(go, parts[0], arg))
					{
						output.WriteLine("refused: no button or helper sends " + parts[0] + " to " + PathOf(go.transform));
						return true;
					}
					break;
				}
			case "text":
				{
					string words2;
					GameObject go = FindLeading(rest, out words2);
					if (go == null)
						break;
					UIInput input = go.GetComponent<UIInput>();
					UILabel label = go.GetComponent<UILabel>();
					if (input != null)
						input.text = words2;
					else if (label != null)
						label.text = words2;
					else
						output.WriteLine("nothing to type into at " + PathOf(go.transform));
					break;
				}
			default:
				output.WriteLine("unknown command: " + words[0] + " (click, send, text, press, wait, show, quit)");
				return true;
		}
		Engine.Step();
		return true;
	}

	/// <summary>Whether a button of the loaded scenes (its UIButtonMessage, or a radio's UIRadioEvent) sends method to go.</summary>
	static bool Sent(GameObject go, string method)
	{
		Component[] all = Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Component>(true)).ToArray();
		return all.OfType<UIButtonMessage>().Any(b => (b.target != null ? b.target : b.gameObject) == go && b.functionName == method)
			|| all.OfType<UIRadioEvent>().Any(r => r.eventReceiver == go && r.functionName == method);
	}

	/// <summary>Calls method (taking the argument, or none) of one of the start's helper components on go, if one has it.</summary>
	static bool Helped(GameObject go, string method, string arg)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		foreach (MonoBehaviour helper in go.GetComponents<MonoBehaviour>().Where(c => c.GetType().Assembly == typeof(Commands).Assembly))
		{
			MethodInfo m = helper.GetType().GetMethod(method, flags, null, new[] { typeof(string) }, null);
			MethodInfo none = helper.GetType().GetMethod(method, flags, null, Type.EmptyTypes, null);
			if (m == null && none == null)
				continue;
			try
			{
				(m ?? none).Invoke(helper, m != null ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}
		return false;
	}

	/// <summary>The object named by the longest leading words of "PATH REST" (a path may hold spaces, as "UI Root"); tail is the rest.</summary>
	GameObject FindLeading(string rest, out string tail)
	{
		for (int i = rest.Length; i > 0; i = rest.LastIndexOf(' ', i - 1))
		{
			GameObject go = FindPath(rest.Substring(0, i));
			if (go != null)
			{
				tail = rest.Substring(i).Trim();
				return go;
			}
		}
		tail = "";
		output.WriteLine("no active object at " + rest);
		return null;
	}

	GameObject Find(string path)
	{
		GameObject go = FindPath(path);
		if (go == null)
			output.WriteLine("no active object at " + path);
		return go;
	}

	/// <summary>GameObject.Find, where a segment NAME[N] after the first picks the Nth (from 1) active child of that name.</summary>
	static GameObject FindPath(string path)
	{
		string[] parts = path.Split('/');
		int i = Array.FindIndex(parts, p => Index(p) > 0);
		if (i <= 0)
			return GameObject.Find(path);
		GameObject go = GameObject.Find(string.Join("/", parts, 0, i));
		for (; go != null && i < parts.Length; i++)
		{
			int n = Index(parts[i]);
			string name = n > 0 ? parts[i].Substring(0, parts[i].LastIndexOf('[')) : parts[i];
			go = go.transform.Cast<Transform>().Select(t => t.gameObject).Where(c => c.activeInHierarchy && c.name == name).Skip(Math.Max(n, 1) - 1).FirstOrDefault();
		}
		return go;
	}

	/// <summary>N of a segment NAME[N]; 0 when it has none.</summary>
	static int Index(string part)
	{
		int open = part.LastIndexOf('['), n;
		return open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out n) && n > 0 ? n : 0;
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
			foreach (UnityEngine.UI.Text text in root.GetComponentsInChildren<UnityEngine.UI.Text>())
				if (text.enabled && !string.IsNullOrEmpty(text.text))
					output.WriteLine(PathOf(text.transform) + ": " + text.text);
		}
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
