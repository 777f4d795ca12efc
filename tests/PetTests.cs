/*
 * Drives the pet dragon and spawned mobs in the main scene through Play commands and checks
 * experience, level, size, stats, speech, naming and the level label a mob shows. Each test opens
 * its own Play, which gives it a fresh data folder. Saved character values read back therefore
 * come only from what that test did, and scene reloads inside a test keep that folder and show
 * what was saved.
 */
using System.IO;
using Blocksters.MathLib;
using UnityEngine;
using Xunit;

// Jobs 18 and 19: the pet's experience, size, talk and name; the mobs' level and name colour.
public class PetTests
{
	[Fact]
	public void PetKillsAMobAndGainsItsExperience()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			play.Do("send Mobs/Dragon Spawn Zombie", "wait 3");
			Assert.Null(GameObject.Find("Mobs/Zombie(Clone)"));
			// The zombie's single kill is expected to yield one point, both on the live component
			// and already in the character prefs under the pet's experience key.
			Assert.Equal(1, GameObject.Find("Mobs/Dragon").GetComponent<PetExperience>().curExp);
			Assert.Equal(1, CharPrefs.Current().GetInt("Dragon Current Experience"));
		}
	}

	[Fact]
	public void PetLevelsUpPastItsMaximumGrowsTalksAndKeepsItsStatsAfterLosingExpOnDeath()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			GameObject dragon = GameObject.Find("Mobs/Dragon");
			PetExperience pet = dragon.GetComponent<PetExperience>();
			// 100 points still leave level 0; the next point crosses the threshold, so the level
			// becomes 1 and the leftover 101 - 100 = 1 stays as current experience.
			pet.AddjustCurrentExperience(100);
			Assert.Equal(0, pet.curLvl);
			pet.AddjustCurrentExperience(1);
			Assert.Equal(1, pet.curLvl);
			Assert.Equal(1, pet.curExp);
			// At level 1 the dragon's scale is expected at 1.0472, checked to four places, and its
			// max health at 120.
			Assert.Equal(1.0472f, dragon.transform.localScale.x, 4);
			Assert.Equal(120, dragon.GetComponent<PetHealth>().maxHealth);
			// The label shows one more than curLvl, so curLvl 1 reads Lv 2.
			Assert.Contains("Mobs/Dragon/Level: Lv 2", play.Do("show Mobs/Dragon"));
			// The bubble's line is only checked after 2.1 seconds, so the show comes after the
			// wait.
			Assert.Contains("Mobs/Dragon/Bubble/Text: I'm getting stronger!", play.Do("wait 2.1", "show Mobs/Dragon"));
			// Experience is 1 + 50 = 51 before the lethal blow and 46 after death and reload, so
			// the death costs 5 points while level 1 and the 15 attack damage survive.
			pet.AddjustCurrentExperience(50);
			dragon.GetComponent<PetHealth>().Attacked(-1000, null, null);
			play.Do("wait 0.1");
			// Reloading within the same Play keeps the data folder, so the dragon is rebuilt from
			// what was saved.
			Engine.LoadScene("PlayingMobile");
			play.Do("wait 0.1");
			// The old component belonged to the unloaded scene, so the dragon is looked up again.
			pet = GameObject.Find("Mobs/Dragon").GetComponent<PetExperience>();
			Assert.Equal(1, pet.curLvl);
			Assert.Equal(46, pet.curExp);
			Assert.Equal(15, GameObject.Find("Mobs/Dragon").GetComponent<BehaviourController>().attackDamage);
		}
	}

	[Fact]
	public void AFixedSizePetKeepsItsSizeButGainsSpeedAndRangeWithItsLevel()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			GameObject dragon = GameObject.Find("Mobs/Dragon");
			PetExperience pet = dragon.GetComponent<PetExperience>();
			// Set before the gain, so the level-up leaves the scale at 1.
			pet.fixedSize = true;
			pet.AddjustCurrentExperience(101);
			Assert.Equal(1, pet.curLvl);
			Assert.Equal(1f, dragon.transform.localScale.x);
			// At level 1 the range is expected at Lerp(5, 8, 1/49) = 5 + 3/49 ≈ 5.0612.
			Assert.Equal(Mathf.Lerp(5, 8, 1f / 49), dragon.GetComponent<BehaviourController>().attackRange, 4);
		}
	}

	[Fact]
	public void PetIsRenamedThroughTheNamingPanelAndKeepsItsName()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			Assert.Contains("Mobs/Dragon/Name: Dragon", play.Do("show Mobs/Dragon"));
			// Clicking the dragon opens the naming panel; the input label's text is set directly
			// and OK applies it.
			play.Do("click Mobs/Dragon", "text UI Root/Name2/Input/Label Rex", "click UI Root/Name2/OK");
			Assert.Contains("Mobs/Dragon/Name: Rex", play.Do("show Mobs/Dragon"));
			play.Do("quit");
			// Quitting writes the character file, where the name is stored as a JSON string under
			// Dragon_Name.
			Assert.Contains("\"Dragon_Name\": \"Rex\"", File.ReadAllText(CharPrefs.GetCharPath("Player")));
			Engine.LoadScene("PlayingMobile");
			Assert.Contains("Mobs/Dragon/Name: Rex", play.Do("wait 0.1", "show Mobs/Dragon"));
		}
	}
}

public class MobTests
{
	[Fact]
	public void MobNearTheStartIsLevelOneShownInTheMiddleColourAndTurnsAngryWhenItAttacks()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			string shown = play.Do("send Player Spawn Zombie", "wait 0.2", "show Mobs/Zombie(Clone)");
			// The name label puts a colour tag in front of the level line; near the start the mob
			// is level 1 in the middle colour.
			Assert.Contains("Mobs/Zombie(Clone)/Name: Zombie\n[FFCC00]lv 1", shown);
			// The label's own tint is red once the zombie has attacked.
			Assert.Equal(Color.red, GameObject.Find("Mobs/Zombie(Clone)/Name").GetComponent<UILabel>().color);
		}
	}

	[Fact]
	public void FarMobsAreStrongerAndTheColourComparesTheirLevelWithThePlayers()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			MOBManagement mobs = GameObject.Find("Mobs").GetComponent<MOBManagement>();
			// Spawned 1100 blocks out on x, the golem is expected at level 25 and shown in red
			// against the level-0 player.
			GameObject far = mobs.ForceSpawn(new Vector3i(1100, 0, 0), MOBTypes.Golem, 8, null, Quaternion.identity);
			play.Do("wait 0.1");
			Assert.Equal(25, far.GetComponent<MobLvl>().lvl);
			Assert.Equal("Golem\n[FF0000]lv 25", far.GetComponent<Health>().NameLabel.text);
			// For level 25 this is 100 × 0.1 × 20^(25/50) = 10 × √20 ≈ 44.72.
			Assert.Equal(100 * 0.1f * Mathf.Pow(20, 25f / 50), far.GetComponent<Health>().maxHealth, 2);
			// Raising the player to 30 before the near spawn makes a level-1 mob show green, so
			// the colour compares the two levels.
			GameObject.FindWithTag("Player").GetComponent<Experience>().curLvl = 30;
			GameObject near = mobs.ForceSpawn(new Vector3i(50, 0, 0), MOBTypes.Golem, 8, null, Quaternion.identity);
			play.Do("wait 0.1");
			Assert.Equal("Golem\n[00FF00]lv 1", near.GetComponent<Health>().NameLabel.text);
		}
	}
}
