/*
 * Checks the timed event worlds opened with G from PlayingMobile, using server times supplied
 * through GAME_SERVER_TIME. ServerTime clears LDGameState.hasGetServerTime, asks LDUtil for the
 * net time and runs frames until the answer sets the flag again. Dispose clears the variable after
 * each test, so later tests do not get these times.
 */
using System;
using System.Threading;
using UnityEngine;
using Xunit;

// Job 22: the mineral and farm worlds open at their times by the server's clock and return to the main world.
public class EventWorldTests : IDisposable
{
	/// <summary>Sets the server stand-in's clock and has the game ask it for the time.</summary>
	static void ServerTime(Play play, string time)
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_TIME", time);
		LDGameState.hasGetServerTime = false;
		LDUtil.instance.AskNetTime();
		// Runs at most 500 rounds of a 5 ms sleep plus a 0.01 s frame, about 2.5 s of real time.
		// The loop ends early once the flag is set; if no answer comes, it simply ends with the
		// flag still false.
		for (int i = 0; i < 500 && !LDGameState.hasGetServerTime; i++)
		{
			Thread.Sleep(5);
			play.Do("wait 0.01");
		}
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_TIME", null);
	}

	[Fact]
	public void MineralWorldOpensInItsTimeAndPressingItAgainReturnsToTheMainWorld()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			ServerTime(play, "2024-05-01 20:35:00");
			play.Do("press G", "click UI Root/Event Worlds/Mineral", "wait 3");
			Assert.Equal("Mineral", Application.loadedLevelName);
			Assert.Equal(1, PlayerPrefs.GetInt("fuben"));
			play.Do("press G", "click UI Root/Event Worlds/Mineral", "wait 3");
			Assert.Equal("PlayingMobile", Application.loadedLevelName);
			Assert.Equal(0, PlayerPrefs.GetInt("fuben"));
		}
	}

	[Fact]
	public void EventWorldsStayClosedOutsideTheirMinutesAndWithoutTheServersTime()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// With the flag cleared there is no server time, so the Mineral button asks for a
			// network connection.
			LDGameState.hasGetServerTime = false;
			Assert.Contains("Notification: 请连接网络", play.Do("press G", "click UI Root/Event Worlds/Mineral"));
			// At 20:30 Mineral is not open yet, while at 20:35 it opens (see the first test).
			ServerTime(play, "2024-05-01 20:30:00");
			Assert.Contains("Notification: 未开始", play.Do("press G", "click UI Root/Event Worlds/Mineral", "wait 3"));
			Assert.Equal("PlayingMobile", Application.loadedLevelName);
			ServerTime(play, "2024-05-01 12:31:00");
			play.Do("click UI Root/Event Worlds/Farm", "wait 3");
			Assert.Equal("Farm", Application.loadedLevelName);
			ServerTime(play, "2024-05-01 20:35:00");
			// At 20:35, from inside the Farm world, Mineral is still refused as not started, and
			// the scene stays Farm.
			Assert.Contains("Notification: 未开始", play.Do("press G", "click UI Root/Event Worlds/Mineral", "wait 3"));
			Assert.Equal("Farm", Application.loadedLevelName);
		}
	}

	[Fact]
	public void AnEventWorldReturnsToTheMainWorldByItselfAtMinute45()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			// Entry at 20:44 plus 3 + 55 seconds is about 20:44:58, still in Mineral. Ten more
			// seconds pass minute 45, and the game returns to PlayingMobile.
			ServerTime(play, "2024-05-01 20:44:00");
			play.Do("press G", "click UI Root/Event Worlds/Mineral", "wait 3", "wait 55");
			Assert.Equal("Mineral", Application.loadedLevelName);
			play.Do("wait 10");
			Assert.Equal("PlayingMobile", Application.loadedLevelName);
		}
	}
}
