using UnityEngine;

/// <summary>
/// Adds the time spent in third person to a running sum while the component is enabled.
/// </summary>
public class LDThirdTime : MonoBehaviour
{
	float startTime;
	float endTime;

	public LDThirdTime ()
	{
	}

	void OnEnable ()
	{
		startTime = Time.time;
	}

	void OnDisable ()
	{
		CalculateThirdTime ();
	}
	//计算第三人称的时间
	public void CalculateThirdTime ()
	{
		float endTime = Time.time;
		// The seconds are divided by 3600: the sum is in hours. For example, 3600 s gives 1.
		float time = (endTime - startTime) / 3600;
		LDGameState.ThirdTimeSum += time;
	}
}
