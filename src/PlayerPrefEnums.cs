/// <summary>
/// PlayerPrefs keys; playerPrefManager stores each value under the member's name.
/// </summary>
public enum PlayerPrefEnums
{
	PlayerPref_WorldNum,
	PlayerPref_CharacterNum,
	PlayerPref_FirstPurchase,
	PlayerPref_DailyRewardInfo,
	GiftDate,
	vipGiftDate,
	PlayerPref_YGYW,
	PlayerPref_YGYW_Day,
	PlayerPref_CFLB,
	PlayerPref_SYLB,
	PlayerPref_SYLB_Day,
	PlayerPref_GJLB,
	PlayerPref_GJLB_Day,
	PlayerPref_LRLB,
	PlayerPref_HLLB,
}
