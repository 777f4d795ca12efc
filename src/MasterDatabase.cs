using System;
using System.Collections.Generic;
using UnityEngine;
using Blocksters.MathLib;

/// <summary>
/// The play scene's shared lookups: the terrain, the furnace and cauldron output slots with the
/// crafting notifications waiting at each station's block, and the kill event.
/// </summary>
public class MasterDatabase : MonoBehaviour
{
	public static MasterDatabase instance;

	public static Dictionary<Vector3i, Notify.DelayedMessage> furnaceLocation = new Dictionary<Vector3i, Notify.DelayedMessage>();
	public static Dictionary<Vector3i, Notify.DelayedMessage> cauldronLocation = new Dictionary<Vector3i, Notify.DelayedMessage>();

	public TerrainLoader terrain;
	public CraftingOutputSlotSpeedUp furnaceOutput;
	public CraftingOutputSlotSpeedUp cauldronOutput;

	/// <summary>
	/// A mob (its MOBTypes number) was killed by the player, with the item it was hit by (null for
	/// the hand).
	/// </summary>
	public event Action<byte, InvBaseItem> OnKilledEvent;

	void Awake()
	{
		instance = this;
	}

	public void Killed(MOBTypes mob, InvBaseItem hitBy)
	{
		if (OnKilledEvent != null)
		{
			OnKilledEvent((byte)mob, hitBy);
		}
	}

	public void AddFurnace(Vector3i location, Notify.DelayedMessage message)
	{
		furnaceLocation[location] = message;
	}

	public void RemoveFurnace(Vector3i location)
	{
		furnaceLocation.Remove(location);
	}

	public void AddCauldron(Vector3i location, Notify.DelayedMessage message)
	{
		cauldronLocation[location] = message;
	}

	public void RemoveCauldron(Vector3i location)
	{
		cauldronLocation.Remove(location);
	}
}
