/*
 * Exercises the daily gift bag, gift codes and diamond coupons in PlayingMobile after
 * ShopTests.FreshServer resets the game server. Results are read from printed notifications, from
 * DiamondManager.value and from the scene's InventoryCollector, whose Count and EmptyCount show
 * what was granted. Restart sets GAME_SERVER_TIME and reloads the scene with GetVIPinfo cleared,
 * so the gift state is fetched again for the new time. Tests that set the variable clear it in
 * finally.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 15 and 16: the daily gift bag, gift codes and coupons, against the game-server stand-in.
public class GiftTests
{
	[Fact]
	public void DailyGiftLightsShowsTheServersAwardsAndIsClaimedOncePerDay()
	{
		ShopTests.FreshServer();
		using (Play play = new Play("PlayingMobile"))
		{
			GiftButton button = GameObject.Find("HUD/Gift Button").GetComponent<GiftButton>();
			InventoryCollector bag = PlayingMobileSceneObject.Instance.collector;
			play.Do("wait 2");
			// Before the day's claim, the button's light is on.
			Assert.True(button.buttonLight.enabled);

			string shown = play.Do("click HUD/Gift Button", "wait 1", "show UI Root/GiftWindow(Clone)");
			Assert.Contains("/Tip: 今天", shown);
			Assert.Contains("VIPTable/VIP1/Tip: VIP", shown);
			Assert.Contains("ReciveButton/Label: 领取", shown);
			// The normal table marks exactly two awards for today; each one's stackCount is
			// compared after claiming.
			AwardItem[] today = GiftInventory.Instance.NormalTable.GetComponentsInChildren<AwardItem>().Where(a => a.isTodayAward).ToArray();
			Assert.Equal(2, today.Length);

			Assert.Contains("Notification: 领取成功", play.Do("click UI Root/GiftWindow(Clone)/ReciveButton"));
			foreach (AwardItem award in today)
				Assert.Equal(award.gameItem.stackCount, award.enName == "Diamond" ? DiamondManager.value : bag.Count(award.enName, 0));
			Assert.False(button.buttonLight.enabled);

			// Diamonds and free slots are captured so the repeat claim can be shown to grant
			// nothing.
			int diamonds = DiamondManager.value;
			int empty = bag.EmptyCount();
			Assert.Contains("ReciveButton/Label: 已领取", play.Do("click HUD/Gift Button", "wait 1", "show UI Root/GiftWindow(Clone)"));
			Assert.Contains("Notification: 今日已经领取", play.Do("click UI Root/GiftWindow(Clone)/ReciveButton"));
			Assert.Equal(diamonds, DiamondManager.value);
			Assert.Equal(empty, bag.EmptyCount());
		}
	}

	static bool GiftLight()
	{
		return GameObject.Find("HUD/Gift Button").GetComponent<GiftButton>().buttonLight.enabled;
	}

	/// <summary>A restart of the game on the server's day: the VIP info is asked again.</summary>
	static void Restart(Play play, string serverTime)
	{
		// The time is set before the reload so the scene's first request sees it.
		Environment.SetEnvironmentVariable("GAME_SERVER_TIME", serverTime);
		LDGameState.GetVIPinfo = false;
		Engine.Reset();
		Engine.LoadScene("PlayingMobile");
		play.Do("wait 2");
	}

	[Fact]
	public void GiftButtonStaysDarkAfterTheDaysClaimAndLightsAgainOnTheNextDay()
	{
		ShopTests.FreshServer();
		try
		{
			using (Play play = new Play("PlayingMobile"))
			{
				// After a claim at 10:00, a restart at 18:00 the same day finds the button dark. A
				// 09:00 restart on the following day lights it and marks Day2_1 as today.
				Restart(play, "2026-03-02 10:00:00");
				play.Do("click HUD/Gift Button", "wait 1", "click UI Root/GiftWindow(Clone)/ReciveButton");
				Restart(play, "2026-03-02 18:00:00");
				Assert.False(GiftLight());

				Restart(play, "2026-03-03 09:00:00");
				Assert.True(GiftLight());
				string shown = play.Do("click HUD/Gift Button", "wait 1", "show UI Root/GiftWindow(Clone)/NormalTable/Day2_1");
				Assert.Contains("Day2_1/Tip: 今天", shown);
				Assert.Contains("Notification: 领取成功", play.Do("click UI Root/GiftWindow(Clone)/ReciveButton"));
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_TIME", null);
		}
	}

	[Fact]
	public void GiftButtonWithoutANetworkAsksToCheckTheConnection()
	{
		// Reachability is set before the scene starts, so the gift button sees no network from its
		// first frame.
		Application.internetReachability = NetworkReachability.NotReachable;
		try
		{
			using (Play play = new Play("PlayingMobile"))
				Assert.Contains("Notification: 请检查网络连接", play.Do("wait 2", "click HUD/Gift Button", "wait 1"));
		}
		finally
		{
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	[Fact]
	public void GiftCodeIsSignedAndSentItsAwardsAreGrantedAndEachServerAnswerHasItsMessage()
	{
		ShopTests.FreshServer();
		using (Play play = new Play("PlayingMobile"))
		{
			InventoryCollector bag = PlayingMobileSceneObject.Instance.collector;
			// WELCOME1 grants 50 diamonds and 5 bread, listed one per line in Exchange Items.
			string shown = play.Do("wait 1", "text UI Root/Exchange/Code WELCOME1", "click UI Root/Exchange/Button", "wait 1", "show UI Root/Exchange Items");
			Assert.Contains("Notification: 领取成功!", shown);
			Assert.Contains("Diamond x50\nBread x5", shown);
			Assert.Equal(50, DiamondManager.value);
			Assert.Equal(5, bag.Count("Bread", 0));

			// Each code is paired with the notification for its server answer: same batch already
			// claimed, already used, expired, voided and not found.
			string[][] answers =
			{
				new[] { "WELCOME2", "您已经领取同批次的兑换码!" },
				new[] { "WELCOME1", "此兑换码已经使用过!" },
				new[] { "OLDCODE1", "此兑换码已经过期!" },
				new[] { "VOIDCODE", "此兑换码已经作废!" },
				new[] { "NOSUCH99", "此兑换码不存在!" },
			};
			foreach (string[] answer in answers)
				Assert.Contains("Notification: " + answer[1], play.Do("text UI Root/Exchange/Code " + answer[0], "click UI Root/Exchange/Button", "wait 1"));
			// Still 50: none of the refused codes granted diamonds.
			Assert.Equal(50, DiamondManager.value);
		}
	}

	[Fact]
	public void GiftCodeInputAndBagRoomAreCheckedBeforeSending()
	{
		ShopTests.FreshServer();
		using (Play play = new Play("PlayingMobile"))
		{
			InventoryCollector bag = PlayingMobileSceneObject.Instance.collector;
			play.Do("wait 1");
			// These checks answer at once with no wait. TNT-PACK1 gets the illegal-character
			// message, a four-character code gets the length message, and a code of spaces counts
			// as empty.
			Assert.Contains("Notification: 输入有非法字符!", play.Do("text UI Root/Exchange/Code TNT-PACK1", "click UI Root/Exchange/Button"));
			Assert.Contains("Notification: 兑换码长度不符!", play.Do("text UI Root/Exchange/Code TNT1", "click UI Root/Exchange/Button"));
			Assert.Contains("Notification: 请输入兑换码!", play.Do("text UI Root/Exchange/Code  ", "click UI Root/Exchange/Button"));

			// Distinct items are collected one per slot until two empty slots are left; the fill
			// list is longer than needed. TNTPACK1 is then refused for lack of room, and no TNT is
			// granted.
			string[] fill = { "Dirt", "Stone", "Wood", "Planks", "Sand", "Glass", "Iron Ore", "Stick", "Iron Bar", "Ticket", "Dye", "Wheat", "Arrow", "Dragonscale", "Replicon", "Electrite", "Unobtainium", "Unobtainium Bar", "Alien Dog Soul", "Bed" };
			for (int i = 0; bag.EmptyCount() > 2; i++)
				bag.Collect(fill[i], 0, 1);
			Assert.Contains("Notification: 背包空间不足", play.Do("text UI Root/Exchange/Code TNTPACK1", "click UI Root/Exchange/Button", "wait 1"));
			Assert.Equal(0, bag.Count("TNT", 0));
		}
	}

	[Fact]
	public void CouponDigitsAreGroupedByThreeAndRedeemedForDiamondsOnce()
	{
		ShopTests.FreshServer();
		using (Play play = new Play("PlayingMobile"))
		{
			Assert.Contains("Name/Title: Enter Coupon Code", play.Do("wait 1", "send UI Root/Settings ShowRedeemCoupon", "show UI Root/Name"));
			// Spaces and hyphens are dropped and the nine digits are regrouped by three, so "12
			// 34-56 789" becomes 123-456-789 in the request path.
			string shown = play.Do("text UI Root/Name/Input/Label 12 34-56 789", "click UI Root/Name/OK", "wait 1", "show UI Root/Message");
			Assert.Contains("/api/diamond/123-456-789/redeem", shown);
			Assert.Contains("Message/Text: Awarded 100 Diamonds!", shown);
			Assert.Equal(100, DiamondManager.value);

			// The same digits without separators reach the same coupon, so it is refused and
			// diamonds stay at 100.
			shown = play.Do("send UI Root/Settings ShowRedeemCoupon", "text UI Root/Name/Input/Label 123456789", "click UI Root/Name/OK", "wait 1", "show UI Root/Message");
			Assert.Contains("Message/Text: Coupon already redeemed.", shown);
			Assert.Equal(100, DiamondManager.value);
		}
	}
}
