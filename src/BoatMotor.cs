/*
 * Turns a character motor into boat steering. Horizontal input turns the object about its vertical
 * axis, and forward input moves it along its facing, but only while the motor reports swimming and
 * the boat is mounted. Otherwise the move direction is set to zero on every update. Jump input is
 * ignored, and the object destroys itself when the chunk holding its position is dropped.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(TerrainCharacterController))]
[AddComponentMenu("Character/Car Motor")]
public class BoatMotor : CharacterMotor
{
    // Rotation velocity in degrees per second
    public float rotationSpeed = 50;

    public Boat boat;

    public override void SetInputMoveDirection(int input, Vector3 direction)
    {
        if (swimming.swimming && boat.mounted)
        {
            // Set the rotation first.
            float diffRotation = direction.x * rotationSpeed * Time.deltaTime;
            transform.Rotate(0, diffRotation, 0);
            base.SetInputMoveDirection(input, transform.forward * direction.z);
        }
        else
        {
            base.SetInputMoveDirection(input, Vector3.zero);
        }
    }

    protected override void UpdateFunction(float DT)
    {
        base.UpdateFunction(DT);

        // Checked after the base step on every update, so an unmounted boat keeps a zero move
        // direction even when no new input arrives.
        if (!boat.mounted)
        {
            SetInputMoveDirection(0, Vector3.zero);
        }
    }

    public void OnChunkDropped(Chunk chunk)
    {
        Vector3 position = transform.position;
        // The position is floored to a block coordinate and shifted by Chunk.LogSize to get a
        // chunk index. The dropped chunk's origin gets the same shift, so the two can be compared
        // directly.
        Vector3i chunkCoords = new Vector3i(
                           Mathf.FloorToInt(position.x),
                           Mathf.FloorToInt(position.y),
                           Mathf.FloorToInt(position.z));
        chunkCoords = chunkCoords.ShiftRight(Chunk.LogSize);

        Vector3i droppedChunkCoords = chunk.Origin.ShiftRight(Chunk.LogSize);

        if (chunkCoords == droppedChunkCoords)
        {
            Destroy(gameObject);
        }
    }
    public override void SetInputJump(bool jumping)
    {
        // empty here to disallow jumping.
    }
}
