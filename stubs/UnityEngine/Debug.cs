// Stand-in for the Unity engine's Debug: log lines go to standard output as they happen.
using System;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }

		// The type and message, then the game's part of the stack (not the reflection that called it).
		public static void LogException(Exception exception)
		{
			var stack = (exception.StackTrace ?? "").Split('\n').TakeWhile(l => !l.TrimStart().StartsWith("at System.Reflection."));
			Write("", string.Join("\n", new[] { exception.GetType().Name + ": " + exception.Message }.Concat(stack)).TrimEnd());
		}

		static void Write(string prefix, object message) { Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString())); }
	}
}
