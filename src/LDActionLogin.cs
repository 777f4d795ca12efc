using UnityEngine;

/// <summary>
/// The player's activity at the time it is made, for the action log sent on exit.
/// </summary>
public class LDActionLogin
{
	public int level;
	public float durationThirdPerson;
	public int diamonds;
	public int questsProgress1;
	public int questsProgress2;
	public int activity1;
	public int activity2;
	public int activity3;
	public string loginTime;
	/// <summary>
	/// Seconds played since the start.
	/// </summary>
	public float durationLastTime;

	public LDActionLogin()
	{
		level = CharPrefs.Current().GetInt("Current Level");
		durationThirdPerson = LDGameState.ThirdTimeSum;
		diamonds = DiamondManager.value;
		activity1 = LDGameState.Act1 ? 1 : 0;
		activity2 = LDGameState.Act2 ? 1 : 0;
		loginTime = LDUtil.GetCurrentTime().ToString("yyyy-MM-dd HH:mm:ss");
		durationLastTime = Time.realtimeSinceStartup;
	}
}
