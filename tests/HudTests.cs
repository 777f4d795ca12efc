using UnityEngine;
using Xunit;

public class HudTests
{
	[Fact]
	public void CoordinatesShowThePlayersPositionWithOneDecimal()
	{
		using (Play play = new Play("PlayingMobile"))
		{
			GameObject coord = GameObject.Find("HUD/Coord");
			coord.GetComponent<Coord>().target.position = new Vector3(1.24f, 20f, -3.5f);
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
			Assert.Equal(90f, compass.compasArrowTransform.eulerAngles.z, 3);
		}
	}
}
