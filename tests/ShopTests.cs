/*
 * Exercises the diamond balance and the pay flow from a running scene: each test opens a Play
 * session, drives it with text commands through Do, and checks the text it shows or its Output
 * log. Payments are answered in advance with SDKService.TestAnswerNextPay, so each answer has to
 * be queued before the Pay click it is meant for. DiamondManager.value, LDGameState flags and
 * GameCommon.quDaoID are static and outlive a test, so tests that change them either reset them
 * first through FreshServer or put them back when they end.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Jobs 13 and 14: the diamond balance and its counters, the pay dialogs behind the billing stand-in.
public class ShopTests
{
	/// <summary>A server with no codes, coupons or orders used yet; no VIP state from another test.</summary>
	public static void FreshServer()
	{
		// The variable is set before any Play is created, so the game reads the address of this
		// newly started server instead of one used by an earlier test.
		Environment.SetEnvironmentVariable("GAME_SERVER", GameServer.Server.Start());
		// These flags are static, so a VIP won in another test would otherwise change what Billing
		// AddVIPAsk opens.
		LDGameState.VIP = false;
		LDGameState.GetVIPinfo = false;
		LDGameState.hasGetServerTime = false;
	}

	static bool Active(string path)
	{
		// GameObject.Find only returns active objects, so a window that exists but is hidden also
		// counts as not active.
		return GameObject.Find(path) != null;
	}

	[Fact]
	public void DiamondBalanceStartsAtZeroIsKeptAndTheCounterCountsToIt()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// The counter needs time to count up to the balance, so the label is only read after a
			// wait.
			Assert.Contains("HUD/Diamonds: 0", play.Do("wait 4", "show HUD/Diamonds"));
			DiamondManager.Award(120);
			// Spending more than the balance is refused with a log line and leaves the balance at
			// 120, so the later Spend(20) brings it to 100, not below zero.
			DiamondManager.Spend(500);
			Assert.Contains("Tried to spend 500, but I only have 120", play.Output);
			DiamondManager.Spend(20);
			Assert.Contains("HUD/Diamonds: 100", play.Do("wait 4", "show HUD/Diamonds"));

			// The balance is reloaded from storage after the engine restarts, so it must still be
			// 100.
			Engine.Reset();
			Engine.LoadScene("PlayingMobile");
			Assert.Equal(100, DiamondManager.value);
			Assert.Contains("HUD/Diamonds: 100", play.Do("wait 4", "show HUD/Diamonds"));
		}
	}

	[Fact]
	public void PayDialogShowsThePackAndAnUnpaidOrCancelledPaymentGrantsNothing()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// No answer is queued before this Pay click, so the payment ends in the failure notice
			// checked below.
			string shown = play.Do("wait 1", "send UI Root/Settings ShowPurchaseDiamond", "click UI Root/Purchase Diamonds/MessageItems/Diamond_100", "show UI Root/Charge Options", "click UI Root/Charge Options/Pay");
			Assert.Contains("Title: 购买钻石", shown);
			Assert.Contains("Des: 花费6元购买100钻石", shown);
			Assert.Contains("FirstPurchase: 首次购买另赠100钻石", shown);
			// The waiting window stays up while the payment is open and must close once the result
			// arrives.
			Assert.True(WaitingWindow.isShow());
			Assert.Contains("Notification: 支付失败", play.Do("wait 2"));
			Assert.False(WaitingWindow.isShow());

			SDKService.TestAnswerNextPay(-1);
			Assert.Contains("Notification: 支付取消", play.Do("send UI Root/Settings ShowPurchaseDiamond", "click UI Root/Purchase Diamonds/MessageItems/Diamond_700", "click UI Root/Charge Options/Pay", "wait 2"));
			// Neither the failed payment nor the cancelled one (answer -1) changed the balance.
			Assert.Equal(0, DiamondManager.value);
		}
	}

	[Fact]
	public void PaidPacksAwardTheirDiamondsTwiceOnlyOnTheFirstPurchaseOf100_700And2550()
	{
		// The channel that sells every pack (the default one sells nothing above 30 yuan).
		GameCommon.quDaoID = PackageType.QD;
		try
		{
			using (Play play = new Play("PlayingMobile"))
			{
				play.Do("wait 1");
				// Order 0 is bought twice, 2 once, 3 twice and 5 twice. With the first purchase of
				// 100, 700 and 2550 doubled, that gives 200+100 + 450 + 1400+700 + 5100+2550 =
				// 10500, which is the sum asserted below.
				foreach (int order in new[] { 0, 0, 2, 3, 3, 5, 5 })
				{
					SDKService.TestAnswerNextPay(1);
					LDIAP.Instance.CreatOrder(order);
					Assert.Contains("Notification: 支付成功", play.Do("click UI Root/Charge Options/Pay", "wait 2"));
				}
				Assert.Equal(100 * 3 + 450 + 700 * 3 + 2550 * 3, DiamondManager.value);
				LDIAP.Instance.CreatOrder(0);
				// Order 0 has already been bought, so its dialog no longer shows the
				// first-purchase line.
				Assert.False(Active("UI Root/Charge Options/FirstPurchase"));
			}
		}
		finally
		{
			// Done in finally so that a failed assert still leaves later tests on the ThreeNet
			// channel.
			GameCommon.quDaoID = PackageType.ThreeNet;
		}
	}

	[Fact]
	public void PaidVipGoesThroughTheServerToTheVipWindowAndIsNotSoldAgain()
	{
		FreshServer();
		using (Play play = new Play("PlayingMobile"))
		{
			Assert.Contains("Title: 花费20元获取VIP月卡", play.Do("wait 1", "send Billing AddVIPAsk", "wait 1", "show UI Root/Charge Options"));
			// An order the server never opened fails at the server.
			LDGameState.Orderid = "VIP0";
			SDKService.TestAnswerNextPay(1);
			// The server fails the payment, so the defeat window opens instead of the success
			// window.
			play.Do("click UI Root/Charge Options/Pay", "wait 2");
			Assert.True(Active("UI Root/VIP Defeated"));

			// Going back to game mode and asking again lets the server open a real order, so this
			// time the payment succeeds.
			play.Do("send UI Root/Settings GameMode", "send Billing AddVIPAsk", "wait 1");
			SDKService.TestAnswerNextPay(1);
			Assert.Contains("VIP Success/Title: VIP月卡", play.Do("click UI Root/Charge Options/Pay", "wait 2", "show UI Root/VIP Success"));

			// The server now answers VIP: the sign-in window counts the VIP day, and a VIP is not sold the card again.
			Assert.Contains("VipDays: VIP 第1天", play.Do("send UI Root/Settings GameMode", "click HUD/Gift Button", "wait 1", "show UI Root/GiftWindow(Clone)"));
			play.Do("send UI Root/Settings GameMode", "send Billing AddVIPAsk", "wait 1");
			Assert.True(Active("UI Root/VIP Not Again"));
		}
		// LDGameState.VIP is static and stays true after this test, so it is cleared here.
		LDGameState.VIP = false;
	}

	[Fact]
	public void SendRefusesWhatNoButtonOrHelperSendsSoSyncVipAndReviveStayShut()
	{
		FreshServer();
		// No scene is named here, so Sync is clicked in the scene Play opens by default.
		using (Play play = new Play())
		{
			Assert.Contains("refused: no button or helper sends LinkSuccess to UI Root/Sync", play.Do("click UI Root/MainMenu/Sync", "send UI Root/Sync LinkSuccess", "wait 2"));
			// The refused message never reached SynchronizeZip, so its fill level stays empty.
			Assert.Equal(0f, GameObject.Find("UI Root/Sync").GetComponent<SynchronizeZip>().fillLevel.fillAmount);
			Engine.LoadScene("PlayingMobile");
			GameObject.Find("Player/Left Hand/Shield").GetComponent<Shield>().blockChance = 0;
			// With the shield unable to block, the 200 blow kills the player. The refused respawn
			// and VIPSetPay messages then leave the player dead and the VIP window closed.
			string shown = play.Do("wait 11", "send Player Blow 200", "wait 1", "send Player _currentSpwanPlayer", "send Billing AddVIPAsk", "wait 1", "send Billing VIPSetPay", "wait 2");
			Assert.Contains("refused: no button or helper sends _currentSpwanPlayer to Player", shown);
			Assert.Contains("refused: no button or helper sends VIPSetPay to Billing", shown);
			Assert.True(PlayerHealth.instance.IsDead());
			Assert.False(Active("UI Root/VIP Success"));
		}
	}

	[Fact]
	public void BundleShownIsPaidIntoTheInventoryOnceAndNotOfferedAgain()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			InventoryCollector bag = PlayingMobileSceneObject.Instance.collector;
			string shown = play.Do("wait 1", "press N", "show UI Root/Gift Bag");
			Assert.Contains("Gift Bag/Name: 新手礼包", shown);
			Assert.Contains("Gift Bag/Buy/Label: ¥1 购买", shown);
			Assert.Contains("Gift Bag/Items/Item4/Label: 煤矿石", shown);
			// A tap on a shown item (NGUI's press, then release) passes it on once.
			GameObject coal = GameObject.Find("UI Root/Gift Bag/Items/Item4");
			// Only the output written after this offset is searched, so log lines from earlier
			// steps are not counted.
			int before = play.Output.Length;
			UICamera.Notify(coal, "OnPress", true);
			UICamera.Notify(coal, "OnPress", false);
			Assert.Single(Regex.Matches(play.Output.Substring(before), "SSS=Coal Ore"));
			Assert.Contains("Des: 花费1元获取新手礼包", play.Do("click UI Root/Gift Bag/Buy", "show UI Root/Charge Options"));
			SDKService.TestAnswerNextPay(1);
			Assert.Contains("Notification: 领取成功", play.Do("click UI Root/Charge Options/Pay", "wait 2"));
			Assert.Equal(1, bag.Count("Iron Shovel", 0));
			Assert.Equal(1, bag.Count("Iron Axe", 0));
			Assert.Equal(1, bag.Count("Bread", 0));
			Assert.Equal(5, bag.Count("Coal Ore", 0));
			// The bundle's diamonds go to the balance, which was zero before it was paid.
			Assert.Equal(10, DiamondManager.value);

			shown = play.Do("send UI Root/Settings GameMode", "press N", "show UI Root/Gift Bag");
			Assert.Contains("Gift Bag/Name: 远古遗物", shown);
			// After the first bundle is bought, pressing N offers the next one, and the first tab
			// is gone.
			Assert.False(Active("UI Root/Gift Bag/Tabs/Gift1"));
		}
	}

	[Fact]
	public void BundleThatDoesNotFitIsRefusedWhole()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			InventoryCollector bag = PlayingMobileSceneObject.Instance.collector;
			play.Do("wait 1");
			string[] fill = { "Dirt", "Stone", "Wood", "Planks", "Sand", "Glass", "Iron Ore", "Stick", "Iron Bar", "Ticket", "Dye", "Wheat", "Arrow", "Dragonscale", "Replicon", "Electrite", "Unobtainium", "Unobtainium Bar", "Alien Dog Soul", "Bed", "Anvil" };
			// Distinct items are collected one per slot until exactly three slots are still empty,
			// so fill must hold at least as many names as the bag has free slots.
			for (int i = 0; bag.EmptyCount() > 3; i++)
				bag.Collect(fill[i], 0, 1);
			// Four slots are needed (the diamonds go to the balance): the third item in is taken out again.
			Assert.Contains("Notification: 背包空间不足", play.Do("press N", "click UI Root/Gift Bag/Buy"));
			Assert.Equal(3, bag.EmptyCount());
			Assert.False(Active("UI Root/Charge Options"));
		}
	}

	[Fact]
	public void MenuDiamondShopPaysWithTheFirstPurchaseBonus()
	{
		using (Play play = new Play("Menu"))
		{
			play.Do("wait 1");
			MenuBuyDiamond.Instance.Init(100);
			string shown = play.Do("show UI Root/BuyDiamond");
			Assert.Contains("BuyDiamond/Panel/Tip: 花费6元购买100钻石", shown);
			SDKService.TestAnswerNextPay(1);
			// 100 bought plus the 100 first-purchase bonus gives 200.
			Assert.Contains("UI Root/Diamonds: 200", play.Do("click UI Root/BuyDiamond/Panel/Pay", "wait 2", "show UI Root/Diamonds"));
		}
	}
}
