/*
 * Shows the diamond balance in a label and counts it toward each new value over about incDuration
 * seconds, while a rotation tween and particles play. The displayed count and the timing fields
 * are static, so every instance shares one running count. OnEnable and every balance change start
 * GradualChangeCurrency, which also starts AnimateDiamond to stop the effects once the count
 * should end.
 */
using System;
using System.Collections;
using UnityEngine;

public class DisplayCurrency : MonoBehaviour
{
	/// <summary>
	/// The lowest count rate per second: a change of 12 gives 4 per second, which is raised to 30.
	/// </summary>
	private const float minIncSpeed = 30;
	private const float incDuration = 3f;
	public string text;
	public UILabel label;
	public TweenRotation tween;
	public GameObject particles;
	private static int prevPoints = 0;
	private static float incrementSpeed;
	private static DateTime startTime = Now; // Time that this money animation began.
	private static DateTime lastTime = Now;  // The realtime of the last frame that the animation was updated
	// The realtime as the engine keeps it (Time.realtimeSinceStartup), so the count follows the frames.
	private static DateTime Now { get { return DateTime.MinValue.AddSeconds(Time.realtimeSinceStartup); } }

	void OnEnable()
	{
		DiamondManager.OnChange += OnCurrencyChange;
		label = label ?? GetComponent<UILabel>();
		SetLabel(prevPoints);
		lastTime = Now;
		StartCoroutine(GradualChangeCurrency());
	}
	void OnDisable()
	{
		DiamondManager.OnChange -= OnCurrencyChange;
	}

	void OnCurrencyChange(int points)
	{
		SetLabel(prevPoints);
		startTime = Now;
		lastTime = Now;
		StartCoroutine(GradualChangeCurrency());
	}

	IEnumerator GradualChangeCurrency()
	{
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(AnimateDiamond());
		// For example, a gain of 300 counts at 100 per second, about 10 per 0.1-second tick.
		incrementSpeed = (DiamondManager.value - prevPoints) / incDuration;
		if (incrementSpeed > 0)
		{
			if (incrementSpeed < minIncSpeed) incrementSpeed = minIncSpeed;
			while (prevPoints < DiamondManager.value)
			{
				TimeSpan diff = Now - lastTime;
				lastTime = Now;
				prevPoints += (int)(incrementSpeed * (float)diff.TotalSeconds);
				if (prevPoints > DiamondManager.value) prevPoints = DiamondManager.value;
				SetLabel(prevPoints);
				yield return new WaitForSeconds(0.1f);
			}
		}
		else
		{
			// A decrease slower than 30 per second is sped up to 30. A zero change also lands
			// here, and its loop never runs.
			if (incrementSpeed > -30) incrementSpeed = -30;
			while (prevPoints > DiamondManager.value)
			{
				TimeSpan diff = Now - lastTime;
				lastTime = Now;
				prevPoints += (int)(incrementSpeed * (float)diff.TotalSeconds);
				if (prevPoints < DiamondManager.value) prevPoints = DiamondManager.value;
				SetLabel(prevPoints);
				yield return new WaitForSeconds(0.1f);
			}
		}
		SetLabel(prevPoints);
	}

	IEnumerator AnimateDiamond()
	{
		if(tween != null) tween.enabled = true;
		if (particles != null) particles.SetActive(true);
		// The end is taken from the shared startTime, so the effects stop incDuration seconds
		// after the latest change began.
		DateTime finalTime = startTime.AddSeconds(incDuration);
		yield return new WaitForSeconds((float)(finalTime - Now).TotalSeconds);
		// A later change moved the end: its own animation stops them then.
		if (startTime.AddSeconds(incDuration) > finalTime) yield break;
        if (tween != null)
        {
            tween.enabled = false;
            tween.transform.localRotation = Quaternion.identity;
        }
        if (particles != null) particles.SetActive(false);
    }

	void SetLabel(int points)
	{
		label.text = string.IsNullOrEmpty(text) ? points.ToString() : T.UI(text,points);
	}
}
