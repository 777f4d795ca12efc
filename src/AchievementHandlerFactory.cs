/// <summary>
/// Makes the platform's achievement handler; none while the sign-in service is not signed in, so
/// nothing is pushed to it.
/// </summary>
public class AchievementHandlerFactory
{
	public static IAchievementHandler Instantiate()
	{
		if (!GooglePlayServicesManager.initialized)
			return null;
		return new GPAchievements();
	}
}
