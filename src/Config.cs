/// <summary>
/// Constants shared program-wide: scene hierarchy paths, app identifiers and an integer time
/// setting.
/// </summary>
public class Config{
	
	public const string LOGIN = "UI Root/Camera/g1";
	public const string MessBox = "UI Root/Camera/g6";
	 
    public const string appid = "YOUR_GOTYE_APP_ID";
    public const string package = "com.example.game";
	
	public const int time = 5;
}
