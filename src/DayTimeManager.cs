using UnityEngine;

/// <summary>
/// The time of day, from 0 to 1 (0.5 is noon), going round once every dayLength seconds.
/// </summary>
public class DayTimeManager : MonoBehaviour
{
	public float dayLength = 1200;
	public float time = 0.3f;

	void Update()
	{
		time = (time + Time.deltaTime / dayLength) % 1;
	}

	/// <summary>
	/// Moves the day on by part of a day.
	/// </summary>
	public void Sleep(float part)
	{
		time = (time + part) % 1;
	}
}
