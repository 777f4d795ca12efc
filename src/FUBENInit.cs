/*
 * Sets the "fuben" PlayerPrefs integer to 0 whenever this component starts.
 */
using UnityEngine;

public class FUBENInit : MonoBehaviour
{
    void Start()
    {
        PlayerPrefs.SetInt ("fuben", 0);
    }
    void Update()
    {
    }

}
