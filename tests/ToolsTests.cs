/*
 * Checks the save-data helpers, UI translation and the debug helpers inside a running
 * PlayingMobile scene. Preference values are written through playerPrefManager and then read back
 * both by their raw key and through the manager. The debug checks press keys or call clzHelper's
 * methods directly and then inspect the log, a written file, the diamond balance, terrain blocks
 * or PlayerPrefs.
 */
using System.IO;
using System.Linq;
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

// Jobs 24 (prefs), 26 (translation) and 27 (debug tools).
public class ToolsTests
{
	[Fact]
	public void PrefsAreKeptUnderTheEnumNameAndANewServerDayResetsTheDailyFlags()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			playerPrefManager.saveBoolData(PlayerPrefEnums.PlayerPref_GJLB_Day, true);
			playerPrefManager.saveBoolData(PlayerPrefEnums.PlayerPref_GJLB, true);
			playerPrefManager.saveIntData(PlayerPrefEnums.PlayerPref_WorldNum, 3);
			// The raw PlayerPrefs key is the enum member's name, so values stay readable without
			// the manager.
			Assert.Equal(3, PlayerPrefs.GetInt("PlayerPref_WorldNum"));
			// The stored day is moved back to yesterday, so the server time fetched by AskNetTime
			// counts as a new day.
			PlayerPrefs.SetString("EveryDay", System.DateTime.Now.AddDays(-1).ToString());
			LDUtil.instance.AskNetTime();
			play.Do("wait 2");
			// Only the daily flag is cleared. The plain flag and the world number written next to
			// it keep their values.
			Assert.False(playerPrefManager.getBoolData(PlayerPrefEnums.PlayerPref_GJLB_Day));
			Assert.True(playerPrefManager.getBoolData(PlayerPrefEnums.PlayerPref_GJLB));
			Assert.Equal(3, playerPrefManager.getIntData(PlayerPrefEnums.PlayerPref_WorldNum));
		}
	}

	[Fact]
	public void SettingsTextIsTranslatedWhenTheWindowOpens()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			Assert.Contains("UI Root/Settings Window/Main/Get More: Get more", play.Do("wait 0.1", "press Settings", "wait 0.1", "show UI Root/Settings Window"));
			// A key with no translation comes back unchanged.
			Assert.Equal("Untranslated", T.UI("Untranslated"));
		}
	}

	[Fact]
	public void DebugObjectLogsItsLifecycle()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			string opened = play.Do("wait 0.1", "press Skill Points", "wait 0.1");
			// Line endings are normalised first, so the check for Awake directly followed by
			// OnEnable works with either line-ending style.
			Assert.Contains("Warning: Awake\nWarning: OnEnable\n", opened.Replace("\r", ""));
			Assert.Contains("Warning: Start", opened);
			Assert.Contains("Warning: OnDisable", play.Do("press Skill Points", "wait 0.1"));
		}
	}

	[Fact]
	public void TWritesTheItemCatalogueByCategoryNumberedOnceEachPress()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			string file = "D:\\bssss.txt";
			try
			{
				play.Do("wait 0.1", "press T", "wait 0.1", "press T", "wait 0.1");
				string[] lines = File.ReadAllLines(file);
				InvDatabase db = (InvDatabase)Object.FindObjectOfType(typeof(InvDatabase));
				// Pressing T twice still leaves one line per listed item, so each press rewrites
				// the file from the start rather than adding to it.
				Assert.Equal(db.items.Count(i => i.category <= InvBaseItem.CreativeCategory.Hide), lines.Length);
				Assert.StartsWith("1    ", lines[0]);
				Assert.StartsWith(lines.Length + "    ", lines[lines.Length - 1]);
				string[] categories = lines.Select(l => l.Split(' ').Last()).Distinct().ToArray();
				// The categories must appear in the order of their enum values, one group each.
				Assert.Equal(categories.OrderBy(c => System.Enum.Parse(typeof(InvBaseItem.CreativeCategory), c)), categories);
			}
			finally
			{
				// Done in finally so the file is removed even when an assert fails.
				File.Delete(file);
			}
		}
	}

	[Fact]
	public void ContextMenuHelpersDoTheirWork()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			clzHelper helper = new GameObject("clzHelper").AddComponent<clzHelper>();
			Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "worlds", "Old"));
			helper.d2();
			Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "worlds")));
			int before = DiamondManager.value;
			helper.c2();
			Assert.Equal(before + 800000, DiamondManager.value);
			helper.position = new Vector3(3.7f, 1f, 2f);
			// The position's x of 3.7 lands on block 3, not 4, so the coordinates are cut down
			// rather than rounded.
			helper.r1();
			Assert.Equal(BlockTypes.CoalOre, MasterDatabase.instance.terrain.world[3, 1, 2].type);
			helper.r2();
			Assert.Equal(BlockTypes.None, MasterDatabase.instance.terrain.world[3, 1, 2].type);
			PlayerPrefs.SetInt("x", 1);
			helper.d();
			Assert.False(PlayerPrefs.HasKey("x"));
			play.Do("wait 0.1");
			// The helper instance is gone one frame after the delete helpers have run.
			Assert.True(clzHelper.Instance == null);
		}
	}
}
