/// <summary>
/// Addresses of the game's own server.
/// </summary>
public class URLs
{
	/// <summary>
	/// Each address is a compile-time constant, so its text is copied into every caller when they
	/// are built, and callers must be rebuilt after it changes.
	/// </summary>
	public const string webCodeUrl = "http://game.example/giftcode/exchange";
	public const string VIPSetPayURL = "http://game.example/vip/setpay";
	public const string addActionLog = "http://game.example/action/log";
	public const string VIPOrderURL = "http://game.example/vip/order";
	public const string VIPInfoURL = "http://game.example/vip/info";
	public const string timeURL = "http://game.example/time";
	public const string nickNameURL = "http://game.example/user/nickname";
}
