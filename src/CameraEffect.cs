using UnityEngine;

/// <summary>
/// The main camera's shaking; an earthquake lasts m_EarthQuakeTime more seconds.
/// </summary>
public class CameraEffect : MonoBehaviour
{
	public float m_EarthQuakeTime;

	public bool isEarthQuakeActive
	{
		get
		{
			return m_EarthQuakeTime > 0;
		}
	}

	public void DoEarthQuake(float amount, float speed, int seconds)
	{
		m_EarthQuakeTime = seconds;
	}

	void Update()
	{
		if (m_EarthQuakeTime > 0)
		{
			m_EarthQuakeTime = Mathf.Max(0, m_EarthQuakeTime - Time.deltaTime);
		}
	}
}
