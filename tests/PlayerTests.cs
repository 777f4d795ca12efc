/*
 * Checks the player's health, death and revival, the boat and car mounts, the third-person camera
 * and the dig animations by driving the main scene, and in one test the Mineral scene, through
 * Play commands. The health tests first call Player(), which sets the left-hand shield's block
 * chance so hits land predictably and returns PlayerHealth.instance. Calling it again with 1 makes
 * the shield block. Most tests wait 11 seconds before hits are expected to count.
 */
using Blocksters.Terrain.chunk;
using UnityEngine;
using Xunit;

// Jobs 17, 20, 21: the player's health, the vehicles, the view.
public class PlayerTests
{
	static PlayerHealth Player(float blockChance = 0)
	{
		GameObject.Find("Player/Left Hand/Shield").GetComponent<Shield>().blockChance = blockChance;
		return PlayerHealth.instance;
	}

	[Fact]
	public void MobHitsThePlayerWhoDiesAndRespawnsAtTheBedSleptIn()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			PlayerHealth player = Player();
			DayTimeManager day = player.dayTime;
			float time = day.time;
			// Health is expected back at 100 after sleeping in the bed, with the day clock moved
			// forward by between 0.34 and 0.35.
			play.Do("wait 11", "send Player Blow 20", "click Blocks/Bed", "wait 3");
			Assert.Equal(100, player.GetHealth());
			Assert.InRange(day.time - time, 0.34f, 0.35f);
			play.Do("send Player Spawn Zombie", "wait 1.5");
			// One zombie's hit within 1.5 seconds takes 15.
			Assert.Equal(85, player.GetHealth());
			// Mana and breath are lowered so the respawn can be seen to refill them to 100.
			player.attributes[InvStat.Identifier.Mana].value = 30;
			player.attributes[InvStat.Identifier.Breath].value = 30;
			play.Do("send Player Blow 200", "wait 1");
			Assert.True(player.IsDead());
			Assert.Contains("UI Root/Die/Message/Label: Leveling down...", play.Do("show UI Root/Die"));
			play.Do("click UI Root/Die/Respawn", "wait 3");
			Assert.False(player.IsDead());
			Assert.Equal(100, player.GetHealth());
			Assert.Equal(100, player.attributes[InvStat.Identifier.Mana].value);
			Assert.Equal(100, player.attributes[InvStat.Identifier.Breath].value);
			// The respawn spot is checked on x and z only.
			Assert.Equal(4.5f, player.transform.position.x);
			Assert.Equal(0.5f, player.transform.position.z);
			Assert.Null(GameObject.Find("UI Root/Die"));
		}
	}

	[Fact]
	public void AttacksAreReducedByArmourToAtLeastFiveStoppedByTheShieldAndWearTheEquipment()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			PlayerHealth player = Player();
			// Before the 11-second wait this attack of 20 changes nothing; only after it do hits
			// land.
			player.Attacked(-20, null, null);
			Assert.Equal(100, player.GetHealth());
			play.Do("wait 11");
			player.attributes[InvStat.Identifier.Armor].baseMaxValue = 10;
			ItemSlot slot = new ItemSlot();
			slot.item = InvDatabase.CreateItem("Skeletone Helmet", 0, 200);
			player.equipment.Equip(slot);
			// With armour 10, a hit of 12 costs 5, the floor, while a hit of 30 costs 30 - 10 =
			// 20, leaving 75.
			player.Attacked(-12, null, null);
			Assert.Equal(95, player.GetHealth());
			player.Attacked(-30, null, null);
			Assert.Equal(75, player.GetHealth());
			// The helmet's count falls from 200 to 197 over these two hits.
			Assert.Equal(197, player.equipment.GetItem(InvBaseItem.Slot.Hat).count);
			// Block chance 1 makes the shield stop the whole hit.
			Player(1).Attacked(-30, null, null);
			Assert.Equal(75, player.GetHealth());
			TerrainLoader.Mode = Blocksters.Terrain.chunk.WorldMode.SinglePlayer;
			// In single-player world mode an unblocked hit of 30 still leaves health at 75.
			Player(0).Attacked(-30, null, null);
			Assert.Equal(75, player.GetHealth());
		}
	}

	[Fact]
	public void RespawnOnTheSpotCostsDiamondsOrOpensTheDiamondOffer()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			PlayerHealth player = Player();
			play.Do("wait 11", "send Player Gain 150", "send Player Blow 200", "wait 1");
			// Gaining 150 and then dying leaves level 0, so the death costs the level.
			Assert.Equal(0, player.GetComponent<Experience>().curLvl);
			// Reviving without diamonds opens the charge panel with its insufficient-diamonds
			// text; closing it leaves the player dead.
			Assert.Contains("钻石不足", play.Do("click UI Root/Die/Revive", "wait 1", "show UI Root/Charge Options"));
			play.Do("click UI Root/Charge Options/Close", "wait 1");
			Assert.True(player.IsDead());
			// From the fresh save, 60 awarded and 10 left means the revive took 50, and it revives
			// at the position set here, x 7.5.
			DiamondManager.Award(60);
			player.transform.position = new Vector3(7.5f, 0, 7.5f);
			play.Do("click UI Root/Die/Revive", "wait 3");
			Assert.False(player.IsDead());
			Assert.Equal(10, DiamondManager.value);
			Assert.Equal(100, player.GetHealth());
			Assert.Equal(7.5f, player.transform.position.x);
		}
	}

	[Fact]
	public void LevelUpsRaiseHealthAndManaAndADeathInAnEventWorldReturnsToTheMainWorld()
	{
		using (Play play = new Play("Mineral"))
		{
			PlayerHealth player = Player();
			play.Do("wait 11", "send Player Gain 100", "wait 0.1");
			// A gain of 100 is expected to raise health to 110 and mana to 105.
			Assert.Equal(110, player.GetHealth());
			Assert.Equal(105, player.attributes[InvStat.Identifier.Mana].value);
			play.Do("send Player Blow 200", "wait 1", "click UI Root/Die/Revive", "wait 3");
			// Reviving after a death in the Mineral scene loads PlayingMobile.
			Assert.Equal("PlayingMobile", Application.loadedLevelName);
		}
	}

	[Fact]
	public void BoatMovesOnlyOnWaterAndCarOnlyOnGroundWhileMounted()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			Transform boat = GameObject.Find("Mobs/Boat").transform;
			Transform car = GameObject.Find("Mobs/Car").transform;
			play.Do("send Mobs/Boat Mount", "press Forward", "press Forward");
			// Two forward presses while mounted carry the boat past z 0.8, with the player at
			// exactly the boat's position.
			Assert.True(boat.position.z > 0.8f);
			Assert.Equal(boat.position, GameObject.FindWithTag("Player").transform.position);
			boat.position = new Vector3(-3.5f, 0, 0.5f);
			play.Do("wait 0.1", "press Forward", "press Forward");
			// Moved to x -3.5, the boat does not move on forward presses.
			Assert.Equal(0.5f, boat.position.z);

			play.Do("send Mobs/Car Mount", "press Forward", "press Forward", "press Unmount", "press Forward");
			// The press just after Unmount still belongs to the sequence before z is read; the
			// press after that leaves the car where it is.
			float z = car.position.z;
			Assert.True(z > 0.8f);
			play.Do("press Forward");
			Assert.Equal(z, car.position.z);
			car.position = new Vector3(20.5f, 0, 0.5f);
			play.Do("send Mobs/Car Mount", "wait 0.1", "press Forward", "press Forward");
			// Remounted at x 20.5, the car does not move forward.
			Assert.Equal(0.5f, car.position.z);
		}
	}

	[Fact]
	public void ThirdPersonShowsTheModelPullsTheCameraInBeforeAWallAndAddsUpItsTime()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			Transform view = GameObject.Find("Player/Main Camera/Third View").transform;
			// A stone at (0, 1, -3) behind the camera is expected to pull the third-person view in
			// to z -1; once it is removed the view returns to -4.
			World.Active[0, 1, -3] = new Block(BlockTypes.Stone);
			float before = LDGameState.ThirdTimeSum;
			// The third-person toggle is reached through the fold button, the function table and
			// the settings window.
			play.Do("wait 2.5", "click HUD/Fold Button", "click HUD/Function Table/Settings", "click UI Root/Settings Window/Main/Controls/Third Person", "wait 0.5");
			Assert.True(GameObject.Find("Player/Player").activeSelf);
			Assert.Equal(-1, view.localPosition.z);
			World.Active[0, 1, -3] = new Block(BlockTypes.None);
			play.Do("wait 36");
			Assert.Equal(-4, view.localPosition.z);
			play.Do("click UI Root/Settings Window/Main/Controls/Third Person", "wait 0.5");
			Assert.Null(GameObject.Find("Player/Player"));
			// ThirdTimeSum is scaled by 3600 into seconds here; the 0.5 and 36 seconds spent in
			// third person fall within 36.3 to 37.1.
			Assert.InRange((LDGameState.ThirdTimeSum - before) * 3600, 36.3f, 37.1f);
		}
	}

	[Fact]
	public void DiggingPlaysTheDigAnimationInFirstPersonAndSpeedsTheModelInThird()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			Animation hand = GameObject.Find("Player/Main Camera/Hand").GetComponent<Animation>();
			play.Do("wait 2.5", "send Player/Digger Dig", "wait 0.3");
			// Either dig clip may play; a second later the hand is back to Idle.
			Assert.True(hand.IsPlaying("Dig1") || hand.IsPlaying("Dig2"));
			play.Do("wait 1");
			Assert.True(hand.IsPlaying("Idle"));
			// Clearing first switches to third person without the settings UI; a dig then sets the
			// model's animator speed to 2.
			LDBthirdViewControl.instance.first = false;
			play.Do("send Player/Digger Dig", "wait 0.3");
			Assert.Equal(2, GameObject.Find("Player").transform.Find("Player").GetComponent<Animator>().speed);
		}
	}
}
