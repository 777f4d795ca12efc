// Stand-in for the analytics service: each event is printed to the log.
using UnityEngine;

public static class Analytics
{
	public static void LogEvent(string eventName)
	{
		Debug.Log("Analytics: " + eventName);
	}

	public static void LogEvent(string eventName, string[] parameters)
	{
		Debug.Log("Analytics: " + eventName + " " + string.Join(", ", parameters));
	}
}
