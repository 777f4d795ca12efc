using UnityEngine;
using System;
using System.Collections.Generic;
using Blocksters.MathLib;

/// <summary>
/// On-screen notifications. A notification is printed with the log as it is shown; a delayed one
/// waits in message, keyed by its time, until a Notify in the scene shows it.
/// </summary>
public class Notify : MonoBehaviour
{
	public class DelayedMessage
	{
		public string text;
		public Color color;
		public float duration;
	}

	/// <summary>
	/// The block the current crafting station stands on, named in its notifications.
	/// </summary>
	public static Vector3i location;
	public static SortedList<DateTime, DelayedMessage> message = new SortedList<DateTime, DelayedMessage>();

	public static void Notification(string text, Color color, float duration)
	{
		Debug.Log("Notification: " + text);
	}

	/// <summary>
	/// Two messages for the same moment are kept a tick apart.
	/// </summary>
	public static DelayedMessage DelayedNotification(DateTime time, string text, Color color, float duration)
	{
		DelayedMessage delayed = new DelayedMessage();
		delayed.text = text;
		delayed.color = color;
		delayed.duration = duration;
		while (message.ContainsKey(time))
		{
			time = time.AddTicks(1);
		}
		message.Add(time, delayed);
		return delayed;
	}

	public static void RemoveDelayedNotification(DelayedMessage delayed)
	{
		int index = message.IndexOfValue(delayed);
		if (index >= 0)
		{
			message.RemoveAt(index);
		}
	}

	void Update()
	{
		while (message.Count > 0 && message.Keys[0] <= DateTime.Now)
		{
			DelayedMessage delayed = message.Values[0];
			message.RemoveAt(0);
			Notification(delayed.text, delayed.color, delayed.duration);
		}
	}
}
