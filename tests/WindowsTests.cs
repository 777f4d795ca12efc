/*
 * Drives the window and mode handling of the Inventory on UI Root/Settings, together with
 * BaseWindow and WindowManager, by pressing keys and clicking objects in a running PlayingMobile
 * scene. Each check opens a window, asserts that the HUD is hidden and the game is paused, then
 * closes it again and asserts that game mode has come back. Inventory.isPaused and WindowManager
 * state are static, so a window left open in one step is still open in the next. The gamepad test
 * sets GAME_PAD before a Play is created and clears it afterwards.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Job 6: the windows and modes of Inventory (UI Root/Settings), BaseWindow and WindowManager.
public class WindowsTests
{
	/// <summary>
	/// The component is looked up again on each access, so it always belongs to the scene that is
	/// currently loaded.
	/// </summary>
	static Inventory Settings { get { return GameObject.Find("UI Root/Settings").GetComponent<Inventory>(); } }

	[Fact]
	public void InventoryKeyOpensTheWindowAndExitGoesBackToGameMode()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			string open = play.Do("wait 1", "press Inventory", "wait 0.1", "show");
			Assert.Contains("UI Root/Inventory Window/Title: Inventory", open);
			// An open window hides the whole HUD, so no HUD path appears in the shown tree.
			Assert.DoesNotContain("HUD/", open);
			Assert.True(Inventory.isPaused);
			string closed = play.Do("press Exit", "wait 0.1", "show");
			Assert.DoesNotContain("Inventory Window", closed);
			Assert.Contains("HUD/Coord/x", closed);
			Assert.False(Inventory.isPaused);
			Assert.True(Settings.quickSlotBar.activeInHierarchy);
		}
	}

	[Fact]
	public void EachKeyOpensItsWindowAndThePressAgainClosesIt()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			Inventory inv = Settings;
			var windows = new (string key, GameObject window)[] { ("Recipe Book", inv.recipeBookGo), ("Achievements", inv.achieveGameObject), ("Stats", inv.playerStatisticGameObject), ("Skill Points", inv.statsGameObject), ("N", inv.giftBag), ("G", inv.fubenGameobject), ("X", inv.ShopTools), ("Settings", inv.settingsCamera.gameObject), ("Quests", inv.questGameObject) };
			play.Do("wait 1");
			foreach (var (key, window) in windows)
			{
				play.Do("press " + key, "wait 0.1");
				Assert.True(window.activeInHierarchy, key + " opens");
				Assert.False(inv.hud.activeSelf, key + " hides the HUD");
				play.Do("press " + key, "wait 0.1");
				Assert.False(window.activeInHierarchy, key + " closes");
				// Each window must be fully closed before the next key is pressed, otherwise the
				// next key would act while a window is still open.
				Assert.True(inv.hud.activeSelf && !inv.isWindowOpen(), key + " is back in game mode");
			}
			// Exit in game mode opens the settings.
			play.Do("press Exit", "wait 0.1");
			Assert.True(inv.settingsCamera.gameObject.activeInHierarchy);
		}
	}

	[Fact]
	public void APadButtonOpensAndClosesTheInventoryOnlyWithAPadConnected()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			play.Do("wait 1", "press Xbox X", "wait 0.1");
			// With no pad connected the pad button does nothing, so the inventory stays closed.
			Assert.False(Settings.inventoryGameObject.activeInHierarchy);
		}
		Environment.SetEnvironmentVariable("GAME_PAD", "xbox");
		try
		{
			using (Play play = new Play("PlayingMobile"))
			{
				play.Do("wait 1", "press Xbox X", "wait 0.1");
				Assert.True(Settings.inventoryGameObject.activeInHierarchy);
				play.Do("press Xbox X", "wait 0.1");
				Assert.False(Settings.inventoryGameObject.activeInHierarchy);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_PAD", null);
		}
	}

	[Fact]
	public void TappedStationsOpenTheirPanelInTheInventoryAndTheChestClosesWithIt()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			Inventory inv = Settings;
			play.Do("wait 1");
			foreach (string station in new[] { "Crafting Table", "Furnace", "Cauldron", "Anvil", "Coloring Block", "Chest" })
			{
				string shown = play.Do("click Blocks/" + station, "show UI Root/Inventory Window");
				Assert.Contains("Title: " + station, shown);
				Assert.DoesNotContain("Shop Tools", shown);
				foreach (GameObject panel in new[] { inv.invCraftTable, inv.invFurnace, inv.invCauldron, inv.invAnvil, inv.invColoringBlock, inv.invChest })
					Assert.Equal(panel.name == station || (station == "Crafting Table" && panel == inv.invCraftTable), panel.activeInHierarchy);
				Assert.False(inv.hud.activeSelf);
				string closed = play.Do("press Exit", "wait 0.1");
				Assert.False(inv.inventoryGameObject.activeSelf);
				// Closing with Exit must not send any message that nothing handles.
				Assert.DoesNotContain("no receiver", closed);
			}
		}
	}

	[Fact]
	public void HudTablesAndTaskLabelToggle()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			Inventory inv = Settings;
			Assert.DoesNotContain("HUD/Player Table", play.Do("show HUD"));
			Assert.Contains("HUD/Player Table/Inventory/Label: Inventory", play.Do("click HUD/Fold Button", "show HUD"));
			Assert.Equal("btn_close", inv.sprite.spriteName);
			play.Do("click HUD/Fold Button");
			Assert.Equal("btn_fold", inv.sprite.spriteName);
			Assert.False(inv.playerHudTables[0].activeSelf || inv.playerHudTables[1].activeSelf);
			Assert.DoesNotContain("HUD/Task Label", play.Do("click HUD/Task Button", "show HUD"));
			Assert.Contains("HUD/Task Label: Tasks", play.Do("click HUD/Task Button", "show HUD"));
		}
	}

	[Fact]
	public void DiePanelShowsItsMessageAndKeysCannotCloseIt()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			GameObject.Find("Player/Left Hand/Shield").GetComponent<Shield>().blockChance = 0;
			// With a block chance of zero the 200 blow cannot be stopped, and the die panel is
			// still shown even after the game-mode message.
			Assert.Contains("UI Root/Die/Message/Label: You DIED!!!", play.Do("wait 11", "send Player Blow 200", "wait 1", "send UI Root/Settings GameMode", "show UI Root/Die"));
			// Neither Exit nor the inventory key may close the die panel or open another window
			// over it.
			play.Do("press Exit", "wait 0.1", "press Inventory", "wait 0.1");
			Assert.True(Settings.dieGameObject.activeInHierarchy);
			Assert.False(Settings.inventoryGameObject.activeInHierarchy);
		}
	}

	[Fact]
	public void BedNamingPanelTakesItsTitleAndButton()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			Inventory inv = Settings;
			Assert.Contains("UI Root/Name2/Title: Enter spawn point name", play.Do("send UI Root/Settings ShowBedNamePanel", "show UI Root/Name2"));
			// Only the bed name message is enabled, so the shared naming panel shows the bed's
			// text and not the pet or coupon text.
			Assert.True(inv.bedNameMessage.enabled && !inv.petNameMessage.enabled && !inv.couponMessage.enabled);
			Assert.True(inv.isWindowOpen());
		}
	}

	[Fact]
	public void WindowManagerRefusesASecondWindowOfANameAndPausesUntilTheLastCloses()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			BaseWindow a = new GameObject("A").AddComponent<BaseWindow>();
			BaseWindow b = new GameObject("B").AddComponent<BaseWindow>();
			a.gameObject.SetActive(false);
			Assert.True(WindowManager.open("A", a));
			// A second window under a name that is already open is refused. A different name is
			// still accepted.
			Assert.False(WindowManager.open("A", b));
			Assert.True(WindowManager.open("B", b));
			play.Do("wait 0.1");
			// Window A was inactive when it was opened and is shown one frame later, while the
			// game is paused.
			Assert.True(Inventory.isPaused && a.IsShow);
			Assert.True(WindowManager.close("A", a));
			// A window that is already closed cannot be closed again.
			Assert.False(WindowManager.close("A", a));
			// B is still open, so the game stays paused until the last window closes.
			Assert.True(WindowManager.IsPause);
			WindowManager.close("B", b);
			play.Do("wait 0.1");
			Assert.False(WindowManager.IsPause || Inventory.isPaused || b.IsShow);
			// A window shown through BaseWindow hides the inventory GUI; its close button goes back to game mode.
			a.showWindow();
			Assert.True(a.IsShow && !Settings.hud.activeSelf);
			a.closeWindow(null);
			Assert.True(Settings.hud.activeSelf && !WindowManager.IsPause);
		}
	}

	[Fact]
	public void SaveWritesTheCharacterAndExitLoadsTheMenu()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			play.Do("wait 1");
			GameObject.Find("Player").GetComponent<CharacterAttributeList>().GetScaled(InvStat.Identifier.Health).value = 37;
			play.Do("press Settings", "wait 0.1", "click UI Root/Settings Window/Main/Save");
			// The save writes the character's attributes to a file under the play data path,
			// including the changed health value.
			Assert.Contains("\"Attribute Health Value\": \"37\"", File.ReadAllText(Path.Combine(play.DataPath, "characters", "Player.chr")));
			Assert.False(Settings.isWindowOpen());
			Assert.DoesNotContain("no receiver", play.Do("press Settings", "wait 0.1", "click UI Root/Settings Window/Main/Exit To Menu", "wait 5"));
			Assert.Equal("Menu", Application.loadedLevelName);
			Assert.NotNull(GameObject.Find("UI Root/MainMenu"));
		}
	}
}
