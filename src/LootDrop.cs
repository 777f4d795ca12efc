/*
 * Rolls a chance to spawn a prefab near a given point; on success the spawned copy is sent
 * SetCount with the stack count and SetPickup with true.
 */
using UnityEngine;

[System.Serializable]
public class LootDrop
{
    public GameObject prefab;
    public float chance;
    public int count = 1;

    public bool AttemptDrop(Transform trans)
    {
        return AttemptDrop(trans.position, trans.rotation);
    }

    public bool AttemptDrop(Vector3 position, Quaternion rotation)
    {
        Debug.Log("Attempt drop of " + prefab.name + " with chance: " + chance * 100 + "%");
        // A chance of 0.25 succeeds about one roll in four; zero or a negative chance never drops.
        if (Random.value < chance)
        {

            GameObject gameObject = (GameObject) Object.Instantiate(prefab, position + Random.insideUnitSphere * 0.3f, rotation);
            gameObject.SendMessage("SetCount", count);
            gameObject.SendMessage("SetPickup", true);

            Debug.Log(prefab.name + " dropped!");
            return true;
        }
        return false;
    }
}
