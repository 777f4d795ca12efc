// Stand-in for the Unity engine's Resources: text files under a "Resources" folder (next to the program, else in the current directory).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>The TextAsset at the path (no extension), or null.</summary>
		public static Object Load(string path)
		{
			foreach (string root in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			{
				string dir = Path.GetDirectoryName(Path.Combine(root, "Resources", path));
				string name = Path.GetFileName(path);
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
				if (file != null)
					return new TextAsset(File.ReadAllText(file)) { name = name };
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}
}
