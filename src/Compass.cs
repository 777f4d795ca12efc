/*
 * Each frame, copies the player's heading (rotation about Y) onto the arrow's Z rotation, so a
 * flat arrow turns with the player.
 */
using UnityEngine;

public class Compass : MonoBehaviour
{
    public Transform compasArrowTransform;
    public Transform player;
    public bool showCoordinates = false;

    void Update()
    {
        float playerZAngle = player.transform.eulerAngles.y;
        Vector3 targetAngle = new Vector3(0.0f, 0.0f, playerZAngle);
        compasArrowTransform.transform.eulerAngles = targetAngle;
    }
}
