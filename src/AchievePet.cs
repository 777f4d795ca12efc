/*
 * Empty class with no members; it holds no state and does nothing.
 */
using UnityEngine;
using Blocksters.Terrain.chunk;

public class AchievePet
{
}
