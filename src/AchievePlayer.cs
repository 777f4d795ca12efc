/*
 * Builds a player goal from XML. A positive level gives an AchieveLevel; anything else logs a
 * warning and returns null, which callers must handle.
 */
using UnityEngine;

public class AchievePlayer
{
	public static AchieveOption Create(AchieveXml.Player playerXml, Achievement achieve)
	{
		if (playerXml.level > 0)
		{
			return new AchieveLevel(playerXml, achieve);
		}
		Debug.LogWarning("ACHIEVE PLAYER: Invalid player type");
		return null;
	}
}
