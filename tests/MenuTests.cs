/*
 * Plays through the Menu scene: worlds, characters, diamond costs, sync against a remote folder,
 * the install stamp and the menu animation. Each world is a folder under play.DataPath/worlds
 * holding world.txt. The sync tests use the boxit-remote folder under the same DataPath as the
 * remote side and start a sync by sending LinkSuccess with an oAuthToken. NewWorld goes back to
 * Menu when a creation opened PlayingMobile, so calls chain. A creation that stops in the menu, on
 * an error or a cost prompt, leaves its dialog up for the next steps.
 */
using System;
using System.IO;
using Boxit;
using UnityEngine;
using Xunit;

// Jobs 1 to 5: the menu scene.
public class MenuTests
{
	static string Worlds(Play play, string name = "")
	{
		// Path.Combine skips an empty part, so with no name this is the worlds folder itself.
		return Path.Combine(play.DataPath, "worlds", name);
	}

	/// <summary>Creates a world as the player does; back in the menu afterwards when it opened the game.</summary>
	static string NewWorld(Play play, string name, params string[] more)
	{
		string printed = play.Do("click UI Root/MainMenu/NewWorld", "text UI Root/NewWorld/Name " + name, "click UI Root/NewWorld/Create");
		// Extra steps run before the scene check, so a Yes on a cost prompt can still open the
		// game and return.
		printed += play.Do(more);
		if (Application.loadedLevelName == "PlayingMobile")
		{
			Engine.LoadScene("Menu");
			// One step after loading lets the menu start up before the next clicks.
			Engine.Step();
		}
		return printed;
	}

	[Fact]
	public void ANewWorldKeepsSeedAndModeAndIsListedAndLoadedFromTheMenu()
	{
		using (Play play = new Play())
		{
			// Seed 42 and Hardcore become the two lines of world.txt: the seed, then mode 2. The
			// list shows mode 2 as SkullDie on a black row, and loading sets TerrainLoader.Mode to
			// 2.
			play.Do("click UI Root/MainMenu/NewWorld", "text UI Root/NewWorld/Name Alpha", "text UI Root/NewWorld/Seed 42", "click UI Root/NewWorld/Modes/Hardcore", "click UI Root/NewWorld/Create");
			Assert.Equal("PlayingMobile", Application.loadedLevelName);
			Assert.Equal(new[] { "42", "2" }, File.ReadAllLines(Path.Combine(Worlds(play, "Alpha"), "world.txt")));
			Assert.Equal("Alpha", PlayerPrefs.GetString("DefaultWorld"));

			Engine.LoadScene("Menu");
			// DefaultWorld is removed so that loading from the list must set it again.
			PlayerPrefs.DeleteKey("DefaultWorld");
			Assert.Contains("UI Root/Worlds/List/Alpha/label: Alpha", play.Do("click UI Root/MainMenu/Play", "show UI Root/Worlds"));
			WorldDisplay row = GameObject.Find("UI Root/Worlds/List/Alpha").GetComponent<WorldDisplay>();
			Assert.Equal("SkullDie", row.typeSprite.spriteName);
			Assert.Equal(Color.black, row.backgroundSprite.color);
			play.Do("click UI Root/Worlds/List/Alpha");
			Assert.Equal("PlayingMobile", Application.loadedLevelName);
			Assert.Equal("Alpha", PlayerPrefs.GetString("DefaultWorld"));
			Assert.Equal(2, (int)TerrainLoader.Mode);
		}
	}

	[Fact]
	public void InvalidAndExistingWorldNamesGiveTheirMessages()
	{
		using (Play play = new Play())
		{
			NewWorld(play, "Alpha");
			// "***" is refused in the dialog. Back closes it before the duplicate Alpha is tried,
			// and both refusals stay in Menu.
			NewWorld(play, "***");
			Assert.StartsWith("Invalid world name", GameObject.Find("UI Root/NewWorld/Error").GetComponent<UILabel>().text);
			play.Do("click UI Root/NewWorld/Back");
			NewWorld(play, "Alpha");
			Assert.Contains("already exists", GameObject.Find("UI Root/NewWorld/Error").GetComponent<UILabel>().text);
			Assert.Equal("Menu", Application.loadedLevelName);
		}
	}

	[Fact]
	public void DeletingAWorldRemovesItsFolderAndTheDefaultKeyAndAFailedDeleteShowsTheError()
	{
		using (Play play = new Play())
		{
			NewWorld(play, "Alpha");
			NewWorld(play, "Beta");
			// Deleting Alpha while Beta is left makes Beta the default; deleting the last world
			// removes the key.
			play.Do("click UI Root/MainMenu/Play", "click UI Root/Worlds/List/Alpha/Delete");
			Assert.Contains("Delete world [00FF00]Alpha[-]?", play.Do("show UI Root/Question"));
			play.Do("click UI Root/Question/Yes", "wait 0.5");
			Assert.False(Directory.Exists(Worlds(play, "Alpha")));
			Assert.Equal("Beta", PlayerPrefs.GetString("DefaultWorld"));
			Assert.Null(GameObject.Find("UI Root/Worlds/List/Alpha"));
			Assert.Null(GameObject.Find("UI Root/Question"));

			play.Do("click UI Root/Worlds/List/Beta/Delete", "click UI Root/Question/Yes", "wait 0.5");
			Assert.False(PlayerPrefs.HasKey("DefaultWorld"));
			Assert.Null(GameObject.Find("UI Root/Worlds/List/Beta"));

			NewWorld(play, "Gamma");
			play.Do("click UI Root/MainMenu/Play", "click UI Root/Worlds/List/Gamma/Delete");
			// The folder is removed before Yes, so the game's delete fails. It shows the not-found
			// error and still closes the question.
			Directory.Delete(Worlds(play, "Gamma"), true);
			play.Do("click UI Root/Question/Yes");
			Assert.Contains("not found", play.Do("show UI Root/Error"));
			Assert.Null(GameObject.Find("UI Root/Question"));

			// A name of dots only names no world: the worlds folder and the saves beside it stay.
			Assert.ThrowsAny<Exception>(() => GameObject.Find("WorldManager").GetComponent<WorldManager>().Delete(".."));
			Assert.True(Directory.Exists(Worlds(play)));
		}
	}

	[Fact]
	public void LaterWorldsCostDiamondsByTierAndTooFewOpenTheDiamondShop()
	{
		using (Play play = new Play())
		{
			NewWorld(play, "A");
			NewWorld(play, "B");
			// The first two worlds are created without any cost.
			Assert.Equal(2, Directory.GetDirectories(Worlds(play)).Length);

			// Third world: 100 diamonds; none held, so the shop opens with the first-purchase note and pays unpaid.
			NewWorld(play, "C");
			Assert.Contains("100", play.Do("show UI Root/Cost"));
			play.Do("click UI Root/Cost/Yes");
			string shop = play.Do("show UI Root/BuyDiamond");
			Assert.Contains("Panel/FirstPurchase: 首次购买另赠100钻石", shop);
			Assert.Contains("Panel/Tip: 花费", shop);
			play.Do("click UI Root/BuyDiamond/Panel/Pay", "wait 1");
			Assert.Equal(0, DiamondManager.value);
			Assert.False(Directory.Exists(Worlds(play, "C")));

			// 150 held less 100 for world C leaves 50. The fourth world, D, costs 200.
			DiamondManager.Award(150);
			play.Do("click UI Root/NewWorld/Create", "click UI Root/Cost/Yes");
			Assert.Equal("PlayingMobile", Application.loadedLevelName);
			Assert.True(Directory.Exists(Worlds(play, "C")));
			Assert.Equal(50, DiamondManager.value);
			Engine.LoadScene("Menu");

			NewWorld(play, "D");
			Assert.Contains("200", play.Do("show UI Root/Cost"));
		}
	}

	[Fact]
	public void CharacterNamesAreCheckedAndTheFirstCharactersAreFree()
	{
		using (Play play = new Play())
		{
			// An empty name and "admin1" both get the name-unavailable error. An empty text
			// command clears Error between tries.
			play.Do("click UI Root/MainMenu/NewCharacter", "click UI Root/NewCharacter/Create");
			Assert.Contains("Error: 名称不可用", play.Do("show UI Root/NewCharacter"));
			play.Do("text UI Root/NewCharacter/Error", "text UI Root/NewCharacter/Name admin1", "click UI Root/NewCharacter/Create");
			Assert.Contains("Error: 名称不可用", play.Do("show UI Root/NewCharacter"));
			// Create writes Bob's file directly, so the dialog finds the name taken.
			CharPrefs.Create("Bob");
			play.Do("text UI Root/NewCharacter/Name Bob", "click UI Root/NewCharacter/Create");
			Assert.Contains("already exists", play.Do("show UI Root/NewCharacter"));

			// Only Bob exists, so Cid is made without a cost prompt and becomes the default
			// character.
			play.Do("text UI Root/NewCharacter/Name Cid", "click UI Root/NewCharacter/Create");
			Assert.Equal("PlayingMobile", Application.loadedLevelName);
			Assert.True(File.Exists(CharPrefs.GetCharPath("Cid")));
			Assert.Equal("Cid", PlayerPrefs.GetString("DefaultCharacter"));
		}
	}

	[Fact]
	public void ALaterCharacterCostsDiamondsByTheWorldTierAndSpendsThem()
	{
		using (Play play = new Play())
		{
			NewWorld(play, "A");
			CharPrefs.Create("P1");
			CharPrefs.Create("P2");
			// With world A and two characters, Cid costs 50. Holding 60 leaves 10 after paying.
			play.Do("click UI Root/MainMenu/NewCharacter", "text UI Root/NewCharacter/Name Cid", "click UI Root/NewCharacter/Create");
			Assert.Contains("50", play.Do("show UI Root/Cost"));
			Assert.False(File.Exists(CharPrefs.GetCharPath("Cid")));
			DiamondManager.Award(60);
			play.Do("click UI Root/Cost/Yes");
			Assert.Equal("PlayingMobile", Application.loadedLevelName);
			Assert.True(File.Exists(CharPrefs.GetCharPath("Cid")));
			Assert.Equal(10, DiamondManager.value);
		}
	}

	[Fact]
	public void SyncStopsAtTheFullVersionPrompt()
	{
		using (Play play = new Play())
		{
			NewWorld(play, "Alpha");
			// Without a link, Sync stops at the full-version confirm and no remote worlds folder
			// is made.
			Assert.Contains("full version", play.Do("click UI Root/MainMenu/Sync", "wait 1", "show UI Root/Confirm"));
			Assert.False(Directory.Exists(Path.Combine(play.DataPath, "boxit-remote", "worlds")));
		}
	}

	[Fact]
	public void ALinkedSyncUploadsNewerDownloadsOlderAndRemovesRemoteDeletions()
	{
		using (Play play = new Play())
		{
			string remote = Path.Combine(play.DataPath, "boxit-remote");
			string chars = Path.Combine(play.DataPath, "characters");
			Directory.CreateDirectory(Path.Combine(remote, "worlds"));
			Directory.CreateDirectory(Path.Combine(remote, "characters"));
			Directory.CreateDirectory(chars);
			// Here is local only, and There exists only as a remote zip. The older write time
			// makes the remote Old.chr newer and the local New.chr newer.
			NewWorld(play, "Here");
			string there = Path.Combine(play.DataPath, "there");
			Directory.CreateDirectory(there);
			File.WriteAllText(Path.Combine(there, "world.txt"), "7\n1\n");
			Zipper.ZipFolder(Path.Combine(remote, "worlds", "There.zip"), there);
			File.WriteAllText(Path.Combine(chars, "Old.chr"), "local");
			File.SetLastWriteTimeUtc(Path.Combine(chars, "Old.chr"), new DateTime(2020, 1, 1));
			File.WriteAllText(Path.Combine(remote, "characters", "Old.chr"), "remote");
			File.WriteAllText(Path.Combine(chars, "New.chr"), "local");
			File.WriteAllText(Path.Combine(remote, "characters", "New.chr"), "remote");
			File.SetLastWriteTimeUtc(Path.Combine(remote, "characters", "New.chr"), new DateTime(2020, 1, 1));

			GameObject sync = GameObject.Find("UI Root/Sync");
			// LinkSuccess starts the sync. Within two seconds it completes and fillLevel reaches
			// 1.
			sync.SendMessage("LinkSuccess", new oAuthToken());
			play.Do("wait 2");
			Assert.Equal(1f, sync.GetComponent<SynchronizeZip>().fillLevel.fillAmount);
			Assert.True(File.Exists(Path.Combine(remote, "worlds", "Here.zip")));
			Assert.Equal("local", File.ReadAllText(Path.Combine(remote, "characters", "New.chr")));
			Assert.Equal("remote", File.ReadAllText(Path.Combine(chars, "Old.chr")));
			Assert.Equal(new[] { "7", "1" }, File.ReadAllLines(Path.Combine(Worlds(play, "There"), "world.txt")));

			// Here.zip and New.chr are removed remotely, so the next sync deletes their local
			// copies while Old.chr and There stay.
			File.Delete(Path.Combine(remote, "worlds", "Here.zip"));
			File.Delete(Path.Combine(remote, "characters", "New.chr"));
			DateTime thereDate = File.GetLastWriteTimeUtc(Path.Combine(remote, "worlds", "There.zip"));
			sync.SendMessage("LinkSuccess", new oAuthToken());
			play.Do("wait 2");
			Assert.False(Directory.Exists(Worlds(play, "Here")));
			Assert.False(File.Exists(Path.Combine(chars, "New.chr")));
			Assert.True(File.Exists(Path.Combine(chars, "Old.chr")));
			// The downloaded world kept the remote's date, so it is not uploaded again.
			Assert.Equal(thereDate, File.GetLastWriteTimeUtc(Path.Combine(remote, "worlds", "There.zip")));
		}
	}

	[Fact]
	public void ASyncWhoseDownloadsFailSkipsThemAndFinishes()
	{
		using (Play play = new Play())
		{
			string remote = Path.Combine(play.DataPath, "boxit-remote");
			Directory.CreateDirectory(Path.Combine(remote, "worlds"));
			Directory.CreateDirectory(Path.Combine(remote, "characters"));
			// Both remote files exist when the sync lists them. One Engine.Step later they are
			// deleted, before they can be downloaded. The sync logs Not found, throws nothing and
			// still finishes.
			File.WriteAllText(Path.Combine(remote, "worlds", "Gone.zip"), "zip");
			File.WriteAllText(Path.Combine(remote, "characters", "Gone.chr"), "remote");

			GameObject sync = GameObject.Find("UI Root/Sync");
			sync.SendMessage("LinkSuccess", new oAuthToken());
			Engine.Step();
			// Listed in the delta, gone before the download.
			File.Delete(Path.Combine(remote, "worlds", "Gone.zip"));
			File.Delete(Path.Combine(remote, "characters", "Gone.chr"));
			string printed = play.Do("wait 2");
			Assert.Contains("Not found: /worlds/Gone.zip", printed);
			Assert.DoesNotContain("Exception", printed);
			Assert.Equal(1f, sync.GetComponent<SynchronizeZip>().fillLevel.fillAmount);
			Assert.False(Directory.Exists(Worlds(play, "Gone")));
		}
	}

	[Fact]
	public void TheUserIdIsStampedAndTheInstallVersionWorkedOutOnce()
	{
		using (Play play = new Play())
		{
			// 1.bin in the worlds folder holds the current user id, and a fresh install saves Inst
			// Version 10.6.
			Assert.Equal(LDUtil.UsrID, File.ReadAllText(Worlds(play, "1.bin")));
			Assert.Equal(10.6f, PlayerPrefs.GetFloat("Inst Version"), 3);

			// An older install with a character but no version kept counts as 8; a kept version stays.
			PlayerPrefs.DeleteKey("Inst Version");
			// The character with no saved version makes the menu store 8. Once stored, 8 stays
			// even with no character left.
			CharPrefs.Create("Old");
			Engine.LoadScene("Menu");
			Assert.Equal(8f, PlayerPrefs.GetFloat("Inst Version"));
			File.Delete(CharPrefs.GetCharPath("Old"));
			Engine.LoadScene("Menu");
			Assert.Equal(8f, InstallVersion.Get());

			// Another user's id in the file wipes the worlds and characters and stamps this user's id.
			NewWorld(play, "Alpha");
			CharPrefs.Create("Bob");
			File.WriteAllText(Worlds(play, "1.bin"), "another");
			Engine.LoadScene("Menu");
			// One step after loading lets the wipe and the new stamp finish before the checks.
			Engine.Step();
			Assert.False(Directory.Exists(Worlds(play, "Alpha")));
			Assert.False(File.Exists(CharPrefs.GetCharPath("Bob")));
			Assert.Equal(LDUtil.UsrID, File.ReadAllText(Worlds(play, "1.bin")));
		}
	}

	[Fact]
	public void MenuItemsSlideAwayAndBackAndTheVersionLabelShows()
	{
		using (Play play = new Play())
		{
			Assert.Contains("UI Root/Version/Label: 版本号：10.6.2", play.Do("show UI Root/Version"));
			Transform item = GameObject.Find("UI Root/MainMenu/Sync").transform;
			Vector3 home = item.localPosition;
			// Play slides the menu items 800 units up within 5.5 s. Back brings them home within
			// 1.5 s and closes Worlds; both positions are compared to one decimal.
			play.Do("click UI Root/MainMenu/Play", "wait 5.5");
			Assert.Equal(home.y + 800f, item.localPosition.y, 1);
			play.Do("click UI Root/Worlds/Back", "wait 1.5");
			Assert.Equal(home.y, item.localPosition.y, 1);
			Assert.Null(GameObject.Find("UI Root/Worlds"));
		}
	}
}
