/*
 * Turns a character motor into car steering. Horizontal input turns the object about its vertical
 * axis, and forward input moves it along its facing, but only while the car can drive and is
 * mounted. Otherwise the move direction is set to zero on every update. Jump input is ignored, and
 * the object destroys itself when the chunk holding its position is dropped.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(TerrainCharacterController))]
[AddComponentMenu("Character/Car Motor")]
public class CarMotor : CharacterMotor
{
    // Rotation velocity in degrees per second
    public float rotationSpeed = 50;

    public Car car;

    public override void SetInputMoveDirection(int input, Vector3 direction)
    {
        if (car.canDrive && car.mounted)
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

    public override void SetInputJump(bool jumping)
    {
        // empty here to disallow jumping.
    }

    protected override void UpdateFunction(float DT)
    {
        base.UpdateFunction(DT);

        // Both conditions mirror SetInputMoveDirection. Re-applying zero after every base update
        // keeps a car that cannot drive, or is unmounted, from keeping any earlier movement input.
        if(!car.canDrive || !car.mounted)
        {
            SetInputMoveDirection(0, Vector3.zero);
        }
    }

    public void OnChunkDropped(Chunk chunk)
    {
        Vector3 position = transform.position;
        // The position is floored to a block coordinate and shifted into a chunk index. This
        // matches the shift applied to the dropped chunk's origin, so the car is destroyed only if
        // it sits inside that chunk.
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
}
