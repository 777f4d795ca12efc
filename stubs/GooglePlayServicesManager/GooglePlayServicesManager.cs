// Stand-in for the Google Play Games sign-in manager: never signed in.
public static class GooglePlayServicesManager
{
	public static bool initialized
	{
		get { return false; }
	}
}
