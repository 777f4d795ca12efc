/*
 * Drives the gift button that opens the daily award window. At start it asks the VIP service for
 * award lists, and the window opens on its own only on a new day in the new-player quest. A click
 * makes the same request with waitingConnect set, so the callback opens the window whatever the
 * day. check() both lights the button and reports whether a gift is due, using separate day keys
 * for normal and VIP gifts.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftButton : MonoBehaviour 
{
	public Attention buttonLight;
    public GameObject window;
    public GameObject parent;
    private QuestManager questManager;

    private bool waitingConnect;

	/// <summary>
	/// Keys passed to NewDay: one tracks the normal daily gift and the other the VIP gift.
	/// </summary>
	private string giftKey = "GiftDate";
	private string vipgiftKey = "vipGiftDate";

	void Awake () 
    {        
		UIEventListener.Get(this.gameObject).onClick = new UIEventListener.VoidDelegate(openWindow);
	}
	
	void Start () 
    {
        questManager = QuestManager.instance;
        if (LDUtil.HasNet())
        {
            // The request is delayed by one second, and it is skipped when VIP info has already
            // been fetched.
            Invoke("ASKData", 1);
        }
        else
        {
			// With no network, the button is lit so the player still notices it.
			buttonLight.enabled = true;
        }
	}

    void ASKData()
    {
        if (!LDGameState.GetVIPinfo)
        {
            LDUtil.instance.requestVIP(Callback); 
        }
    }

    private void Callback(List<LDDailyAwards.awardItem> nornalAwards,List<LDDailyAwards.awardItem> vipAwards)
    {
		// check() runs first and updates the button light even when the window then stays closed.
		if (check() && questManager.newPlayerQuest)
        {  
            showWindow();
            GiftInventory.Instance.InitData(nornalAwards,vipAwards);
		}
        else if (waitingConnect)
        {
            showWindow();
            waitingConnect = false;
            GiftInventory.Instance.InitData(nornalAwards, vipAwards);
        }
    }

    private void showWindow()
    {
		// The window prefab is created once, and its instance is then reused through
		// GiftInventory.Instance.
		if(GiftInventory.Instance == null)
		{
	        GameObject goEventsWindw = Instantiate(window) as GameObject;
            reset(goEventsWindw);
		}
        GiftInventory.Instance.showWindow();
        GiftInventory.Instance.closeWindowFunc = closeGiftWindow;
    }

    private void openWindow(GameObject go)
    {
        if (LDUtil.HasNet())
        {
            Notify.Notification("正在请求数据", Color.green, 1f);
            LDUtil.instance.requestVIP(Callback);
            waitingConnect = true;
        }
        else
        {
            Notify.Notification("请检查网络连接", Color.red, 1f);
        }
    }

    private void reset(GameObject go)
    {
        go.transform.parent = parent.transform;
        go.transform.localPosition = window.transform.localPosition;
        go.transform.localScale = window.transform.localScale;
    }

	private bool check()
	{
		if(LDUtil.instance.NewDay(giftKey))
		{
			buttonLight.enabled = true;
			
			return true;
		}
		else
		{
			// When the normal gift is not due, a VIP player can still light the button through the
			// separate VIP day key.
			buttonLight.enabled = false;

			if(LDGameState.VIP)
			{
				if(LDUtil.instance.NewDay(vipgiftKey))
				{
					buttonLight.enabled = true;
				}
				else
				{
					buttonLight.enabled = false;
				}
			}

			return buttonLight.enabled;
		}
	}

    private void closeGiftWindow()
    {
        // Closing refreshes the light and then asks for network time.
        check();
        LDUtil.instance.AskNetTime();
    }
}
