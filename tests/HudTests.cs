/*
 * Checks the HUD readouts in PlayingMobile, reading the labels that "show" prints or fields on
 * their components. The last test runs the scene twice, without and then with GAME_PAD set, and
 * clears the variable in finally so other tests see no pad.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Job 23: the HUD readouts; job 25: what shows with and without a game pad.

public class HudTests
{
	[Fact]
	public void CoordinatesShowThePlayersPositionWithOneDecimal()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			GameObject coord = GameObject.Find("HUD/Coord");
			coord.GetComponent<Coord>().target.position = new Vector3(1.24f, 20f, -3.5f);
			// The object is cycled after the target moves, so the labels read the new position.
			// 1.24 prints as 1.2 and 20 as 20.0.
			coord.SetActive(false);
			coord.SetActive(true);
			string shown = play.Do("show HUD/Coord");
			Assert.Contains("HUD/Coord/x: 1.2", shown);
			Assert.Contains("HUD/Coord/y: 20.0", shown);
			Assert.Contains("HUD/Coord/z: -3.5", shown);
		}
	}

	[Fact]
	public void CompassArrowTurnsWithThePlayer()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			Compass compass = GameObject.Find("HUD/Compass").GetComponent<Compass>();
			compass.player.eulerAngles = new Vector3(0f, 90f, 0f);
			play.Do("wait 0.1");
			// A 90-degree turn of the player gives the arrow a z angle of 90, compared to three
			// decimals.
			Assert.Equal(90f, compass.compasArrowTransform.eulerAngles.z, 3);
		}
	}

	[Fact]
	public void FpsLabelShowsFramesChunksMemoryAndPosition()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			string shown = play.Do("wait 1", "show HUD/FPS");
			// Memory shows with two decimals and a KB or MB unit, and the position line is the
			// player's view in parentheses.
			Assert.Contains("HUD/FPS: 30.00 FPS", shown);
			Assert.Matches(new Regex(@"\d+ Chunks\n\d+\.\d\d [KM]B\n\(0, 2, 0\)"), shown);
			// The position is the player's view: it follows the player's walk.
			Assert.EndsWith("(0, 2, 1)\n", play.Do("press Forward", "press Forward", "press Forward", "press Forward", "wait 1", "show HUD/FPS"));
			Assert.Equal(Color.green, GameObject.Find("HUD/FPS").GetComponent<UILabel>().color);
		}
	}

	[Fact]
	public void LevelShowsOneBasedWithALeadingSpaceUnderTen()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// curLvl 0 shows as " 1". Setting curLvl 9 and adding maxExp levels up to curLvl 10,
			// which shows as "11" with no leading space.
			Assert.Contains("HUD/Level:  1", play.Do("wait 0.1", "show HUD/Level"));
			Experience exp = GameObject.Find("Player").GetComponent<Experience>();
			exp.curLvl = 9;
			exp.AddjustCurrentExperience(exp.maxExp);
			Assert.Contains("HUD/Level: 11", play.Do("show HUD/Level"));
		}
	}

	[Fact]
	public void CountdownShowsHoursFromOneHourAndHidesWhenDisabled()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			UIDisplayTime time = new GameObject("Clock").AddComponent<UIDisplayTime>();
			time.label = time.gameObject.AddComponent<UILabel>();
			// Two hours less half a second, read after a 0.1 s wait, is about 1:59:59.4. It shows
			// as 02:00:00, rounded up and with hours.
			time.finalTime = DateTime.Now.AddHours(2).AddSeconds(-0.5);
			play.Do("wait 0.1");
			Assert.Equal("02:00:00", time.label.text);
			// Deactivating the clock's object turns its label off as well.
			time.gameObject.SetActive(false);
			Assert.False(time.label.enabled);
		}
	}

	[Fact]
	public void PadObjectsShowOnlyWithTheirPad()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			string shown = play.Do("wait 0.1", "show HUD");
			Assert.Contains("HUD/Touch Controls/Label: Touch controls", shown);
			Assert.DoesNotContain("Pad buttons", shown);
			Assert.DoesNotContain("Quick Access", shown);
		}
		// Setting GAME_PAD swaps the touch controls for the pad hints and the Quick Access bar.
		Environment.SetEnvironmentVariable("GAME_PAD", "xbox");
		try
		{
			using (Play play = new Play("PlayingMobile"))
			{
				string shown = play.Do("wait 0.1", "show HUD");
				Assert.Contains("HUD/Pad Hints/Label: Pad buttons", shown);
				Assert.Contains("HUD/Quick Access/Select: Select", shown);
				Assert.DoesNotContain("Touch controls", shown);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_PAD", null);
		}
	}
}
