/*
 * Starts a timer when the scene starts and later loads the "PlayingMobile" level.
 */
using System;
using UnityEngine;
using System.Collections;

public class AutoLoadGame : MonoBehaviour
{
    private DateTime now;

    void Start()
    {
        now = LDUtil.GetCurrentTime ();
        StartCoroutine (BackToWorld ());
    }

    IEnumerator BackToWorld()
    {
        // Seconds past the minute are ignored: at 12:30 the wait is (45-30)*60 = 900 seconds.
        yield return new WaitForSeconds ((45 - now.Minute) * 60);
        if (Application.loadedLevel != 2 && LDBFubenManager.instance != null)
        {
            LDBFubenManager.instance.LoadLvl ("PlayingMobile");
        }
    }
}
