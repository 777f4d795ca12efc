using UnityEngine;
using System;

/// <summary>
/// Fills a sprite from startTime to finalTime on the wall clock and shows the time left while it
/// is enabled; OnComplete is raised once for each finalTime reached while enabled.
/// </summary>
public class UITimedFill : MonoBehaviour
{
	public UISprite fill;
	public UILabel label;
	public DateTime startTime;
	public DateTime finalTime;

	public event Action OnComplete;

	DateTime completed;

	void OnEnable()
	{
		if (label != null)
			label.enabled = true;
	}

	void OnDisable()
	{
		if (label != null)
			label.enabled = false;
	}

	void Update()
	{
		DateTime now = DateTime.Now;
		double total = (finalTime - startTime).TotalSeconds;
		if (fill != null)
			fill.fillAmount = total <= 0 ? 1f : Mathf.Clamp01((float)((now - startTime).TotalSeconds / total));
		if (label != null)
		{
			TimeSpan left = finalTime > now ? finalTime - now : TimeSpan.Zero;
			label.text = string.Format("{0}:{1:00}", (int)left.TotalMinutes, left.Seconds);
		}
		if (now >= finalTime && completed != finalTime)
		{
			completed = finalTime;
			if (OnComplete != null)
				OnComplete();
		}
	}
}
