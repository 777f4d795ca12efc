/// <summary>
/// Session state shared by the pay, VIP, gift and event-world code; none of it is saved.
/// </summary>
public class LDGameState
{
	public static bool VIP;
	/// <summary>
	/// Set once the VIP and daily-award info came from the server.
	/// </summary>
	public static bool GetVIPinfo;
	public static bool hasGetServerTime;
	/// <summary>
	/// The Mineral (Act1) and Farm (Act2) event worlds entered this session.
	/// </summary>
	public static bool Act1;
	public static bool Act2;
	/// <summary>
	/// The pay type (GameCommon.payType as int) of the purchase in progress.
	/// </summary>
	public static int CurrentOrder;
	/// <summary>
	/// The server's order id for a VIP purchase.
	/// </summary>
	public static string Orderid = string.Empty;
	public static float ThirdTimeSum;

	public static PackageType QuDaoID
	{
		get { return GameCommon.quDaoID; }
	}
}
