/*
 * Plays the quest system through the guide and merchant NPCs, checking dialog text, option
 * handling, objectives, rewards, saved steps and completion. Progress is read three ways: from the
 * printed command output, as in the QUEST and REWARD lines; from the quest objects in
 * QuestManager.instance; and from the character prefs, where each quest's current step is kept
 * under "Quest: " plus its title. Restart writes chosen steps into those prefs and reloads the
 * scene, so a test can begin mid-quest. Load builds a quest from inline XML through the game's own
 * serializer types, so edge cases are tried apart from the game's quests.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class QuestTests
{
	/// <summary>
	/// GameObject.Find on this path returns null once the dialog closes, which is how the tests see
	/// a closed window.
	/// </summary>
	const string Window = "UI Root/Quest";

	/// <summary>
	/// Items added through this collector are what the stone, shovel and bread objectives below are
	/// checked against.
	/// </summary>
	static InventoryCollector Collector()
	{
		return QuestManager.instance.collector;
	}

	/// <summary>The program starts again on the character's saved quest steps.</summary>
	static void Restart(Play play, params string[] titleAndStep)
	{
		// Arguments come in title, step pairs: ("Welcome", "stone") sets "Quest: Welcome" to
		// stone. With no arguments the scene is only saved and reloaded.
		for (int i = 0; i < titleAndStep.Length; i += 2)
			CharPrefs.Current().SetString("Quest: " + titleAndStep[i], titleAndStep[i + 1]);
		// Saved first; then the scene reloads and three seconds pass before the test goes on.
		CharPrefs.Current().Save();
		Engine.LoadScene("PlayingMobile");
		play.Do("wait 3");
	}

	/// <summary>A quest of the test's own, read by the game's loader.</summary>
	static Quest Load(string xml)
	{
		// The XML is deserialized into QuestXml and wrapped in a Quest; malformed XML makes
		// Deserialize throw InvalidOperationException.
		return new Quest((QuestXml)new XmlSerializer(typeof(QuestXml)).Deserialize(new StringReader(xml)));
	}

	[Fact]
	public void TheGuideOffersWelcomeAndItsOptionsLeadOnOrCloseTheWindow()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// Clicking the guide opens the Welcome quest's first step with two options.
			string shown = play.Do("wait 1", "click NPCs/Guide", "wait 0.2", "show " + Window);
			Assert.Contains("Title: Welcome", shown);
			Assert.Contains("Dialog: Welcome, traveller! Will you help me?", shown);
			Assert.Contains("Option1/Label: Yes", shown);
			Assert.Contains("Option2/Label: Later", shown);

			// Yes accepts the quest, moves to the walk step, saves it as walk at once and leaves a
			// single option.
			shown = play.Do("click " + Window + "/Option1", "wait 0.5", "show " + Window);
			Assert.Contains("Notification: Quest accepted", shown);
			Assert.Contains("Dialog: First, walk around a little.", shown);
			Assert.DoesNotContain("Option2", shown);
			Assert.Equal("walk", CharPrefs.Current().GetString("Quest: Welcome", ""));

			// "#close" closes the window and the HUD is back; the quest button lists the quest.
			play.Do("click " + Window + "/Option1", "wait 0.5");
			Assert.Null(GameObject.Find(Window));
			shown = play.Do("click HUD/Quest Button", "wait 0.5", "show UI Root/Quests");
			Assert.Contains("Title: Welcome", shown);
			// The quest list's entry reopens the window at the saved walk step.
			shown = play.Do("click UI Root/Quests/Table/Quest Entry(Clone)", "wait 0.5", "show " + Window);
			Assert.Contains("Dialog: First, walk around a little.", shown);

			// Walking, then opening the inventory, pass the automatic options.
			shown = play.Do("press Exit", "wait 0.2", "press Forward", "wait 1", "press Inventory", "wait 0.5", "press Exit", "wait 0.5");
			// Both automatic checks print, and the step ends at merchant, so the inventory opening
			// counted after the walk.
			Assert.Contains("QUEST WALK: Complete", shown);
			Assert.Contains("QUEST WINDOW: Opened Inventory Window", shown);
			Assert.Equal("merchant", CharPrefs.Current().GetString("Quest: Welcome", ""));
		}
	}

	[Fact]
	public void ARemoveObjectivePassesOnlyOnceMetAndTakesTheItemsForItsRewards()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// Clicking the option at stone without the stones gives no reward and the step stays
			// stone, so the remove objective is checked on the click.
			Restart(play, "Welcome", "stone");
			string shown = play.Do("click NPCs/Guide", "wait 0.2", "show " + Window);
			Assert.Contains("Dialog: Dig and bring me 3 Stone.", shown);
			shown = play.Do("click " + Window + "/Option1", "wait 0.5");
			Assert.DoesNotContain("REWARD", shown);
			Assert.Equal("stone", QuestManager.instance.questsTitle["Welcome"].StepID);

			// Three stones added through the collector meet the objective.
			Collector().Collect("Stone", 0, 3);
			play.Do("click " + Window + "/Close", "wait 0.2");
			// Read before the hand-in, so the 50 from its reward can be measured.
			int exp = QuestManager.instance.playerExp.curExp;
			shown = play.Do("click NPCs/Guide", "wait 0.2", "show " + Window);
			Assert.Contains("Dialog: You have the stone! Will you give it to me?", shown);
			shown = play.Do("click " + Window + "/Option1", "wait 0.5", "show " + Window);
			Assert.Contains("REWARD: 50 Exp", shown);
			Assert.Contains("QUEST REWARD: Item 4x Planks", shown);
			Assert.Contains("Dialog: Zombies roam at night.", shown);
			// The three stones are taken out and four planks given.
			Assert.Equal(0, Collector().Count("Stone", 0));
			Assert.Equal(4, Collector().Count("Planks", 0));
			Assert.Equal(exp + 50, QuestManager.instance.playerExp.curExp);
		}
	}

	[Fact]
	public void RewardsNamingAMissingItemOrRecipeAreLeftOutAndTheOthersGiven()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			play.Do("wait 3");
			// Both reward lists mix an item, and in the option a recipe, that name nothing with 10
			// experience.
			Quest quest = Load("<quest npc=\"Guide\" title=\"Gifts\"><step id=\"#start\"><rewards><reward item=\"Nothing\" /><reward exp=\"10\" /></rewards><option text=\"Take\" to=\"#end\">" +
				"<reward item=\"Nothing\" /><reward recipe=\"Nothing\" type=\"Table\" /><reward exp=\"10\" /></option></step></quest>");
			quest.Start();
			QuestManager.instance.ShowQuest(quest, null);
			// Read after Start and ShowQuest, so only the click's reward is counted in the +10
			// checked below.
			int exp = QuestManager.instance.playerExp.curExp;
			string shown = play.Do("wait 0.2", "show " + Window, "click " + Window + "/Option1", "wait 0.5");
			Assert.Contains("Quest Label(Clone): +10 Exp", shown);
			Assert.Contains("REWARD: 10 Exp", shown);
			// Only one 10 is added after the click, so the rewards naming nothing are skipped
			// without stopping the experience reward, and Take leads to #end.
			Assert.Equal(exp + 10, QuestManager.instance.playerExp.curExp);
			Assert.True(quest.IsComplete());
		}
	}

	[Fact]
	public void AnAutomaticOptionLeftDuringItsEndDelayActsAgainOnItsStepsReturn()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			play.Do("wait 3");
			// The start step's option moves to done by itself, with end 1 as a delay before it
			// acts.
			Quest quest = Load("<quest npc=\"Guide\" title=\"Auto\"><step id=\"#start\"><option auto=\"done\" end=\"1\" /></step>" +
				"<step id=\"other\" /><step id=\"done\" /></quest>");
			quest.Start();
			// Leaving #start half a second into the delay: a second later the step is still other,
			// so the pending move was dropped.
			play.Do("wait 0.5");
			quest.Advance("other");
			play.Do("wait 1");
			Assert.Equal("other", quest.StepID);

			// Returning to #start lets the option act afresh, reaching done within two seconds.
			quest.Advance("#start");
			play.Do("wait 2");
			Assert.Equal("done", quest.StepID);
		}
	}

	[Fact]
	public void ACopiedObjectiveKeepsItsInverse()
	{
		// Runs without a Play: only the copy of a Collect objective is checked, and its inverse
		// must survive Clone.
		QuestXml.Collect collect = new QuestXml.Collect("Stone", 0, 3);
		collect.inverse = new QuestXml.Node();
		Assert.NotNull(((QuestXml.Collect)collect.Clone()).inverse);
	}

	[Fact]
	public void AKillEndsWelcomeWithItsRewardsAndItsCompletionStartsCrafting()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			Restart(play, "Welcome", "fight");
			Quest completed = null;
			// The handler keeps the quest passed to OnQuestComplete.
			QuestManager.instance.OnQuestComplete += q => completed = q;
			// The fight step's option spawns a zombie and closes the window.
			string shown = play.Do("click NPCs/Guide", "wait 0.2", "click " + Window + "/Option1", "wait 0.5");
			Assert.Contains("QUEST SPAWN: Zombie", shown);
			Assert.Null(GameObject.Find(Window));

			// Talking before the kill shows the step's description, and its option does not pass.
			shown = play.Do("click NPCs/Guide", "wait 0.2", "show " + Window, "click " + Window + "/Option1", "wait 0.5");
			Assert.Contains("Dialog: Defeat the zombie.", shown);
			Assert.DoesNotContain("QUEST COMPLETE", shown);

			// Read before the kill, so the reward of 2 diamonds can be measured.
			int diamonds = DiamondManager.value;
			shown = play.Do("click " + Window + "/Close", "wait 0.2", "send Player Hit Zombie", "wait 0.5", "click NPCs/Guide", "wait 0.2", "show " + Window, "click " + Window + "/Option1", "wait 0.5");
			Assert.Contains("QUEST KILL: 1/1", shown);
			Assert.Contains("Dialog: Well fought!", shown);
			Assert.Contains("REWARD: Recipe Angelic Swords", shown);
			Assert.Contains("QUEST COMPLETE: Welcome", shown);
			Assert.Equal(diamonds + 2, DiamondManager.value);
			// The recipe reward unlocks Angelic Swords in the Table craft's recipe list.
			Assert.False(QuestManager.FindCraft("Table").recipeManager.search("Angelic Swords", false).locked);
			Assert.Equal("Welcome", completed.title);
			// Completion saves the step as #end.
			Assert.Equal("#end", CharPrefs.Current().GetString("Quest: Welcome", ""));

			// The completed quest is no longer offered: the guide now offers the one that waited on it.
			shown = play.Do("click NPCs/Guide", "wait 0.2", "show " + Window);
			// The guide now offers Crafting, whose window lists the shovel recipe.
			Assert.Contains("Title: Crafting", shown);
			Assert.Contains("Quest Recipe(Clone)/Name: Shovel", shown);
		}
	}

	[Fact]
	public void DyingDuringTheFightRunsItsFailureStepAndTheRetriedFightCanBeWon()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			Restart(play, "Welcome", "kill");
			// Zero block chance, so the shield cannot stop the blow of 1000.
			GameObject.Find("Player/Left Hand/Shield").GetComponent<Shield>().blockChance = 0;
			string shown = play.Do("wait 8", "send Player Blow 1000", "wait 1");
			Assert.Contains("QUEST DEATH", shown);
			// The failure runs once the player lives again.
			Assert.Equal("kill", CharPrefs.Current().GetString("Quest: Welcome", ""));
			play.Do("click UI Root/Die/Respawn", "wait 1");
			// After the respawn the saved step is dead.
			Assert.Equal("dead", CharPrefs.Current().GetString("Quest: Welcome", ""));

			// "Again" and "Bring it on" start a fresh watch: no new death, and the kill wins.
			play.Do("click NPCs/Guide", "wait 0.2", "click " + Window + "/Option1", "wait 0.5", "click " + Window + "/Option1", "wait 1");
			// One second after the second click the step is kill again.
			Assert.Equal("kill", QuestManager.instance.questsTitle["Welcome"].StepID);
			shown = play.Do("send Player Hit Zombie", "wait 0.5", "click NPCs/Guide", "wait 0.2", "click " + Window + "/Option1", "wait 0.5");
			Assert.Contains("QUEST COMPLETE: Welcome", shown);
		}
	}

	[Fact]
	public void CraftingCountsOnlyAtTheOpenTableAndBreakingABlockMovesOn()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// Welcome is saved complete, so Crafting can start at its craft step.
			Restart(play, "Welcome", "#end", "Crafting", "craft");
			// Shovels gained before the crafting table is open don't count: after the click the
			// step stays craft.
			Collector().Collect("Shovel", 0, 60);
			string shown = play.Do("click NPCs/Guide", "wait 0.2", "show " + Window, "click " + Window + "/Option1", "wait 0.5");
			Assert.Contains("Dialog: Craft a Shovel at a crafting table.", shown);
			Assert.Equal("craft", QuestManager.instance.questsTitle["Crafting"].StepID);

			play.Do("click " + Window + "/Close", "wait 0.2", "click Blocks/Crafting Table", "wait 0.2");
			Collector().Collect("Shovel", 0, 60);
			// The same gain with the table open prints 1/1. Collect is not a command, so its print
			// is searched in play.Output rather than in a Do result.
			Assert.Contains("QUEST CRAFT: 1/1 Shovel", play.Output);
			// Exit closes the table; two option clicks pass the craft step and reach its praise.
			shown = play.Do("press Exit", "wait 0.2", "click NPCs/Guide", "wait 0.2", "show " + Window, "click " + Window + "/Option1", "wait 0.5", "click " + Window + "/Option1", "wait 0.5");
			Assert.Contains("Dialog: A fine shovel!", shown);

			// Digging breaks a block, which passes the next objective and saves stone.
			shown = play.Do("send Player/Digger Dig", "wait 1.5");
			Assert.Contains("QUEST BREAK BLOCK", shown);
			Assert.Equal("stone", CharPrefs.Current().GetString("Quest: Crafting", ""));
		}
	}

	[Fact]
	public void CollectingAndPlacingStoneEndCraftingAndTheGuideTeleportsAway()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			Restart(play, "Welcome", "#end", "Crafting", "stone");
			// The stone step asks for two stones; clicking the option without them leaves it at
			// stone.
			string shown = play.Do("click NPCs/Guide", "wait 0.2", "show " + Window, "click " + Window + "/Option1", "wait 0.5");
			Assert.Contains("Dialog: Bring me 2 Stone.", shown);
			Assert.Equal("stone", QuestManager.instance.questsTitle["Crafting"].StepID);

			Collector().Collect("Stone", 0, 2);
			// With two stones the hand-in gives 30 experience and moves to the placing step in one
			// click.
			shown = play.Do("click " + Window + "/Close", "wait 0.2", "click NPCs/Guide", "wait 0.2", "show " + Window, "click " + Window + "/Option1", "wait 0.5", "show " + Window);
			Assert.Contains("Dialog: That is good stone.", shown);
			Assert.Contains("REWARD: 30 Exp", shown);
			Assert.Contains("Dialog: Now hold a Stone and place it.", shown);

			// Placing the held stone (one unit used out of the hand) moves on once no window is open.
			shown = play.Do("click " + Window + "/Close", "wait 0.2", "click UI Root/Quick Slots/Slot1", "send Player Place", "wait 0.5");
			Assert.Contains("QUEST PLACE: 1/1 Stone", shown);
			shown = play.Do("click NPCs/Guide", "wait 0.2", "show " + Window, "click " + Window + "/Option1", "wait 1");
			Assert.Contains("Dialog: Well built!", shown);
			Assert.Contains("QUEST COMPLETE: Crafting", shown);
			// Completing Crafting removes the guide from NPCs.
			Assert.Null(GameObject.Find("NPCs/Guide"));
		}
	}

	[Fact]
	public void TheDailyQuestFailsWithoutBreadPaysWithItAndRestartsOnTheNextDay()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// Its other option opens the merchant's store window, which shows the goods (2 Bread, 4 Sticks)
			// in its slots; they are rolled once, so the next visit shows them in the same order.
			string shown = play.Do("wait 1", "click NPCs/Merchant", "wait 0.2", "click " + Window + "/Option2", "wait 0.5", "show UI Root/Store NPC");
			Assert.Contains("Title: Store", shown);
			string goods = "";
			// Each of the first three slots adds its icon's name if enabled, so the two filled
			// slots give either "Bread Stick " or "Stick Bread ".
			for (int i = 1; i <= 3; i++)
			{
				UISprite icon = GameObject.Find("UI Root/Store NPC/Goods/Slot" + i + "/Icon").GetComponent<UISprite>();
				goods += icon.enabled ? icon.spriteName + " " : "";
			}
			Assert.True(goods == "Bread Stick " || goods == "Stick Bread ", goods);
			// The bread's slot number follows the order seen, and its count must be 2.
			Assert.Contains("Goods/Slot" + (goods.StartsWith("Bread") ? 1 : 2) + "/Count: 2", shown);
			string again = play.Do("press Exit", "wait 0.2", "click NPCs/Merchant", "wait 0.2", "click " + Window + "/Option2", "wait 0.5", "show UI Root/Store NPC", "press Exit", "wait 0.2");
			// Everything from the goods section onward must reappear unchanged on the second
			// visit.
			Assert.Contains(shown.Substring(shown.IndexOf("UI Root/Store NPC/Goods")), again);

			// Accepting and talking again without bread gives the failure dialog.
			shown = play.Do("click NPCs/Merchant", "wait 0.2", "click " + Window + "/Option1", "wait 1", "click NPCs/Merchant", "wait 0.2", "show " + Window);
			Assert.Contains("Dialog: You have no bread! Come back with 2 Bread.", shown);
			// Its option returns to the request.
			shown = play.Do("click " + Window + "/Option1", "wait 0.5", "show " + Window);
			Assert.Contains("Dialog: Bring me 2 Bread today", shown);

			// Three bread are collected; the hand-in takes two, leaving one, and pays 20.
			Collector().Collect("Bread", 0, 3);
			shown = play.Do("click " + Window + "/Option1", "wait 1");
			Assert.Contains("REWARD: 20 Exp", shown);
			Assert.Contains("QUEST COMPLETE: Daily Bread", shown);
			Assert.Equal(1, Collector().Count("Bread", 0));
			// Completion of the daily quest is saved under its "Quest Complete" key as 1.
			Assert.Equal("1", CharPrefs.Current().GetString("Quest Complete: Daily Bread", ""));
			shown = play.Do("click NPCs/Merchant", "wait 0.2");
			// Once done for today, clicking the merchant opens no window.
			Assert.Null(GameObject.Find(Window));

			// Saved at its end today, it restarts when the program starts on another day.
			CharPrefs.Current().SetString("Daily: Daily Bread", DateTime.Now.Date.AddDays(-1).ToShortDateString());
			// The daily date set to yesterday is what lets the quest restart after this reload.
			Restart(play);
			shown = play.Do("click NPCs/Merchant", "wait 0.2", "show " + Window);
			Assert.Contains("Dialog: Bring me 2 Bread today", shown);
		}
	}
}
