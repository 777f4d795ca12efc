/*
 * Tests of the achievement system that drive a scripted game session. Each scene test opens a Play
 * on "PlayingMobile", sends it text commands (wait, send, click, show, press), and then checks
 * either the text that Do returns or the accumulated Output, along with state on singletons such
 * as AchievementManager, CharPrefs and RecipeManager. Row and Claim work on rows of the
 * achievements list, so tests run Open and a 0.1 s wait before using them.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class AchievementTests
{
	const string Open = "click HUD/Achievement Button";

	/// <summary>
	/// Scans every AchievementDisplay under the manager's contents and returns the first whose
	/// title text matches exactly. It returns null when none matches, so Claim on a missing title
	/// fails with a NullReferenceException.
	/// </summary>
	static AchievementDisplay Row(string title)
	{
		foreach (AchievementDisplay row in AchievementManager.instance.contents.GetComponentsInChildren<AchievementDisplay>())
			if (row.title.text == title)
				return row;
		return null;
	}

	static void Claim(Play play, string title)
	{
		// Clicks the row's "Claim" child directly, with no click command, so rows are found by
		// title rather than by their "(Clone)[N]" path. The 0.1 s wait lets the session run after
		// the click before the caller asserts.
		UICamera.Click(Row(title).transform.Find("Claim").gameObject);
		play.Do("wait 0.1");
	}

	[Fact]
	public void AKillUnlocksFirstBloodAndItsRewardIsClaimed()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// A single zombie hit unlocks First Blood: the notification is printed, the HUD badge
			// reads 1, and attention stays on until the window is opened at the next step.
			string printed = play.Do("wait 0.5", "send Player Hit Zombie", "wait 0.1", "show HUD/Achievement Button");
			Assert.Contains("Notification: Achievement unlocked: First Blood", printed);
			Assert.Contains("HUD/Achievement Button/Count: 1", printed);
			Assert.True(AchievementManager.instance.attention.enabled);

			printed = play.Do(Open, "wait 0.1", "show UI Root/Achievements");
			Assert.False(AchievementManager.instance.attention.enabled);
			Assert.Contains("Categories/Achieve Category(Clone)/Label: Combat", printed);
			Assert.Contains("Categories/Achieve Category(Clone)/Label: Progress", printed);
			Assert.DoesNotContain("Label: Hide", printed);
			Assert.Contains("Achieve Row(Clone)/Title: First Blood", printed);
			Assert.Contains("Achieve Row(Clone)/Description: Kill Enemy.", printed);
			// This 1/5 is Zombie Hunter's bar (it reads 0/5 for a fresh character below), so the
			// same kill counts toward it as well as toward First Blood.
			Assert.Contains("Achieve Row(Clone)/Bar/Count: 1/5", printed);
			Assert.Contains("Reward Item(Clone)/Count: x 8", printed);

			// The click uses the bare row path, which reaches the first row, First Blood. Its 8
			// Planks land in the collector, and the row switches to "Complete".
			printed = play.Do("click UI Root/Achievements/Contents/Achieve Row(Clone)/Claim", "wait 0.1", "show UI Root/Achievements/Contents");
			Assert.Contains("ACHIEVE REWARD: Item 8x Planks", printed);
			Assert.Contains("Achieve Row(Clone)/Reward Label: Complete", printed);
			Assert.Equal(8, AchievementManager.instance.collector.Count("Planks", 0));

			// A row after the first is reached as the Nth of the same-named rows: Zombie Hunter, with a recipe.
			play.Do("send Player Hit Zombie", "send Player Hit Zombie", "send Player Hit Zombie", "send Player Hit Zombie", "click UI Root/Achievements/Contents/Achieve Row(Clone)[2]/Claim");
			// Four more hits bring Zombie Hunter to 5/5 (1 + 4). Claiming it leaves the diamond
			// value at 2 and unlocks the Angelic Swords table recipe.
			Assert.Equal(2, DiamondManager.value);
			Assert.False(RecipeManager.Recipes(RecipeManager.Category.Table).Find(r => r.name == "Angelic Swords").locked);
			// The sign-in service is not signed in: nothing is pushed to it.
			Assert.Null(AchievementManager.instance.handler);
			Assert.DoesNotContain("GP ACHIEVE", play.Output);
		}
	}

	[Fact]
	public void ProgressIsKeptPerCharacterAndAfterARestart()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// Two hits, then Save in the settings window, before the character name is read back
			// from prefs.
			play.Do("wait 0.5", "send Player Hit Zombie", "send Player Hit Zombie", "wait 0.1", "press Settings", "wait 0.1", "click UI Root/Settings Window/Main/Save");
			string name = PlayerPrefs.GetString("DefaultCharacter", "");

			// A different DefaultCharacter, after a scene reload, shows its own empty counts, so
			// progress is stored per character.
			PlayerPrefs.SetString("DefaultCharacter", "Other");
			Engine.LoadScene("PlayingMobile");
			play.Do("wait 0.5", Open, "wait 0.1");
			Assert.Equal("0/5", Row("Zombie Hunter").count.text);
			Assert.Equal("0/1", Row("First Blood").count.text);

			// Back to the first character: its prefs are read again from its file.
			PlayerPrefs.SetString("DefaultCharacter", name);
			Engine.LoadScene("PlayingMobile");
			string printed = play.Do("wait 0.5", "show HUD/Achievement Button", Open, "wait 0.1");
			// The 2/5 comes from the two saved hits. The badge still counts the unclaimed First
			// Blood, and because nothing is printed as a notification, an unlock already stored is
			// not announced again on load.
			Assert.Equal("2/5", Row("Zombie Hunter").count.text);
			Assert.Contains("HUD/Achievement Button/Count: 1", printed);
			Assert.DoesNotContain("Notification", printed);
		}
	}

	[Fact]
	public void KillsCountForTheirKindAndWithTheirItemOnly()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			play.Do("wait 0.5");
			MasterDatabase db = MasterDatabase.instance;
			// A skeleton with no item moves neither key. A zombie with Dig adds 1 to Zombie
			// Hunter, and a spider with a Bow and one with an Arrow each add 1 to Archer, for 2.
			db.Killed(MOBTypes.Skeleton, null);
			db.Killed(MOBTypes.Zombie, InvDatabase.FindByName("Dig"));
			db.Killed(MOBTypes.Spider, InvDatabase.FindByName("Bow"));
			db.Killed(MOBTypes.Spider, InvDatabase.FindByName("Arrow"));
			CharPrefs prefs = CharPrefs.Current();
			Assert.Equal(1, prefs.GetInt("Achieve: Zombie Hunter kill 0"));
			Assert.Equal(2, prefs.GetInt("Achieve: Archer kill 255"));
			Assert.DoesNotContain("unlocked: Archer", play.Output);

			// The third qualifying kill, a wolf with an Arrow, is the one that unlocks Archer.
			db.Killed(MOBTypes.Wolf, InvDatabase.FindByName("Arrow"));
			Assert.Contains("Notification: Achievement unlocked: Archer", play.Output);
		}
	}

	[Fact]
	public void KillsWithTheBareHandCountForAHandAchievement()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			play.Do("wait 0.5");
			// A one-entry achievement built from XML tests the item "Hand" in isolation from the
			// game's list. The hit is sent after Start, and a single bare-hand kill is enough for
			// Verify to pass.
			AchieveXml xml = (AchieveXml)new XmlSerializer(typeof(AchieveXml)).Deserialize(new StringReader(
				"<achievements><achievement title=\"Boxer\"><kill enemy=\"Zombie\" item=\"Hand\" /></achievement></achievements>"));
			Achievement boxer = new Achievement(xml.achievements[0]);
			boxer.Start();
			play.Do("send Player Hit Zombie");
			Assert.True(boxer.Verify());
			// The description is assembled from the kill rule as "Kill <enemy> with the <item>."
			Assert.Equal("Kill Zombie with the Hand.", boxer.GetDesc());
			boxer.OnDestroy();
		}
	}

	[Fact]
	public void AnEmptyLoadFromTheSignInServiceIsReportedAsFailed()
	{
		// This runs with no Play and nothing signed in. The handler is attached before Load, so
		// the failure raised by an empty load is caught.
		GPAchievements handler = new GPAchievements();
		bool failed = false;
		handler.OnLoadFailed += () => failed = true;
		handler.Load();
		Assert.True(failed);
	}

	[Fact]
	public void BrokenBlocksCountAndThoseWithAToolOnlyWhileItIsHeld()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			play.Do("wait 0.5");
			// Five digs with no tool count toward Digger, whose key has an empty suffix, but leave
			// Miner at 0.
			for (int i = 0; i < 5; i++)
				play.Do("send Player/Digger Dig", "wait 1.1");
			Assert.Equal(5, CharPrefs.Current().GetInt("Achieve: Digger break "));
			Assert.Equal(0, CharPrefs.Current().GetInt("Achieve: Miner break 26"));

			// With Dig in the right hand, five more digs bring Digger from 5 to 10 and unlock it,
			// and they unlock Miner from 0.
			AchievementManager.instance.equipment.rightHand.item = InvDatabase.CreateItem("Dig", 0, 1);
			for (int i = 0; i < 5; i++)
				play.Do("send Player/Digger Dig", "wait 1.1");
			Assert.Contains("Notification: Achievement unlocked: Digger", play.Output);
			Assert.Contains("Notification: Achievement unlocked: Miner", play.Output);
		}
	}

	[Fact]
	public void LevelUpsAndDailyQuestsUnlockTheirsAndTheExpIsClaimed()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// Gaining 500 exp unlocks Growing Up with a notification.
			string printed = play.Do("wait 0.5", "send Player Gain 500", "wait 0.1", "show HUD/Achievement Button");
			Assert.Contains("Notification: Achievement unlocked: Growing Up", printed);
			// the hidden "Explorer" (level 2) unlocks too, without a notification
			Assert.Contains("HUD/Achievement Button/Count: 2", printed);

			QuestManager quests = QuestManager.instance;
			Quest daily = quests.questsTitle["Daily Bread"];
			quests.CompleteQuest(daily);
			// Two completions of the same daily quest happen before the achievement is restarted
			// below.
			quests.CompleteQuest(daily);
			// A second start of the achievement counts the completed daily quests afresh.
			play.Do(Open, "wait 0.1", "send UI Root/Achievements/Categories OnRadio Progress", "wait 0.1");
			Row("Regular").achieve.Start();
			play.Do("press Exit", "wait 0.1");
			// After the restart, the two earlier completions alone do not unlock Regular. The
			// third completion, made after the restart, does.
			Assert.DoesNotContain("unlocked: Regular", play.Output);
			quests.CompleteQuest(daily);
			Assert.Contains("Notification: Achievement unlocked: Regular", play.Output);

			play.Do(Open, "wait 0.1", "send UI Root/Achievements/Categories OnRadio Progress", "wait 0.1");
			Assert.Equal("5/5", Row("Growing Up").count.text);
			int exp = AchievementManager.instance.playerExp.curExp;
			Claim(play, "Growing Up");
			// Claiming Growing Up adds exactly 100 to the current exp and marks the row
			// "Complete".
			Assert.Equal(exp + 100, AchievementManager.instance.playerExp.curExp);
			Assert.Equal("Complete", Row("Growing Up").rewardLabel.text);
		}
	}

	[Fact]
	public void ClaimsWaitForTheUnlockAndForRoomAndGrantTheRecipe()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// One hit plus three Bow kills leave Zombie Hunter at 4/5 (1 + 3), short of its
			// unlock, while First Blood and Archer unlock.
			play.Do("wait 0.5", "send Player Hit Zombie");
			for (int i = 0; i < 3; i++)
				MasterDatabase.instance.Killed(MOBTypes.Zombie, InvDatabase.FindByName("Bow"));
			// Filling every unlocked slot with Dirt leaves no room for a reward item.
			foreach (ItemStorage storage in AchievementManager.instance.collector.storage)
				foreach (ItemSlot slot in storage)
					if (!slot.Locked)
						slot.item = InvDatabase.CreateItem("Dirt", 0, 1);
			play.Do(Open, "wait 0.1");

			Claim(play, "Zombie Hunter");
			// The claim is ignored before the unlock, so the row still offers its reward.
			Assert.Equal("You will receive:", Row("Zombie Hunter").rewardLabel.text);

			Claim(play, "First Blood");
			// First Blood's 8 Planks cannot fit, so the claim is refused with a notification and
			// the reward stays pending.
			Assert.Contains("Notification: No room for 8 x Planks", play.Output);
			Assert.Equal("You will receive:", Row("First Blood").rewardLabel.text);

			Recipe swords = RecipeManager.Recipes(RecipeManager.Category.Table).Find(r => r.name == "Angelic Swords");
			Assert.True(swords.locked);
			Claim(play, "Archer");
			// Archer's claim unlocks the recipe and completes even though the storage is still
			// full.
			Assert.False(swords.locked);
			Assert.Equal("Complete", Row("Archer").rewardLabel.text);
		}
	}
}
