/*
 * Manages the lock screen shown during payment. Awake registers the single instance and hides it.
 * show displays it and starts a timer coroutine that calls stop when the time runs out. stop
 * restores the current scene: game mode in the playing scene, or closing the purchase dialog in
 * the menu. It then hides the window.
 */
using UnityEngine;
using System.Collections;

public class WaitingWindow : MonoBehaviour {
    private static WaitingWindow _instance;
    public static WaitingWindow Instance
    {
        get { return _instance; }
    }

    //付费锁屏UI
    public GameObject Panel;
	void Awake()
    {
		_instance = this;
        // The window starts hidden, so only show makes it visible.
        _instance.gameObject.SetActive(false);
        Panel.gameObject.SetActive(false);
    }

    public static bool isShow()
    {
        return _instance != null && _instance.gameObject.activeInHierarchy;
    }

    private float durationTime;
    public void show(float _time)
    {
        // Stopping any previous timer makes a second show restart the countdown rather than end
        // early.
        StopAllCoroutines();
        durationTime = _time;
        _instance.gameObject.SetActive(true);
        // It is started by name so stop can cancel it with StopCoroutine("waiting").
        StartCoroutine("waiting");
    }

    public void stop()
    {
		// Each scene returns to its own state: the game scene resumes play and the menu closes the
		// buy dialog. Other scenes only hide the window.
		if(Application.loadedLevelName == "PlayingMobile")
		{
			Inventory.Instance.GameMode();
		}
		else if(Application.loadedLevelName == "Menu")
		{
			MenuBuyDiamond.Instance.buyFinish();
		}
		StopCoroutine("waiting");
        _instance.gameObject.SetActive(false);
    }

    IEnumerator waiting()
    {
        yield return new WaitForSeconds(durationTime);
        stop();
    }
}
