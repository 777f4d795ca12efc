/*
 * Controls entry into two timed scenes, Mineral and Farm, and the return to PlayingMobile, using
 * the "fuben" PlayerPrefs key to record which scene the player is in. Awake stores sceneIndex
 * under that key, so each scene holding this component resets it on load. MineralWorld and
 * FarmlWorld first check that server time has been fetched, then pass to a time-window check that
 * reads the key to choose entering, leaving or refusing. Both entering and leaving go through
 * LoadLvl, which starts the fade and the loading screen.
 */
using UnityEngine;
using System.Collections;
using System;

public class LDBFubenManager : MonoBehaviour
{
	public int sceneIndex = 0;
	public UnityEngine.GameObject progressBar;
	public GameObject loadingScreen;
	public GameObject hintPrefab;
    public Inventory inventory;
    public GameObject fubenCamera;

	public bool debug = true;

    [HideInInspector]
    public static LDBFubenManager instance;

	Transform player;

	DateTime nowTime;

	bool askTime;

	void Awake()
	{
		instance = this;
		PlayerPrefs.SetInt("fuben", sceneIndex);
	}

	void Start ()
	{
	}

	void Update()
	{

	}

    public void MineralWorld()
    {
        // Any exception from the check or the scene change lands in the catch, which falls back to
        // inventory.GameMode and a red notification, like the no-server-time branch.
        try
        {
            if (LDGameState.hasGetServerTime)
            {
                GetTimeSuccessBackMineral();
            }
            else
            {
                Notify.Notification("请连接网络", Color.red, 2);
                inventory.GameMode();
            }
        }
        catch (Exception)
        {
            inventory.GameMode();
            Notify.Notification("网络无法连接", Color.red, 2);
        }
    }

    public void FarmlWorld()
    {
        try
        {
            if (LDGameState.hasGetServerTime)
            {
                GetTimeSuccessBackFarm();
            }
            else
            {
                Notify.Notification("请连接网络", Color.red, 2);
                inventory.GameMode();
            }
        }
        catch (Exception)
        {
            inventory.GameMode();
            Notify.Notification("网络无法连接", Color.red, 2);
        }
    }

	void GetTimeSuccessBackMineral()
    {
        nowTime = LDUtil.GetCurrentTime();
        // Open only from 20:31 to 20:44: Minute must be over 30 and under 45, so 20:30 and 20:45
        // both fall outside.
        if (nowTime.Hour == 20 && nowTime.Minute > 30 && nowTime.Minute < 45)
        {
            // 0 means in neither scene, so the key is set to 1 and saved before Mineral loads; 1
            // means already in Mineral, so the call leaves it; 2 means in Farm, which only shows a
            // red notification.
            switch (PlayerPrefs.GetInt("fuben"))
            {
                case 0:
                    inventory.KillGUI();
                    PlayerPrefs.SetInt("fuben", 1);
                    PlayerPrefs.Save();
                    LDGameState.Act1 = true;
                    LoadLvl("Mineral");
                    break;
                case 1:
                    inventory.KillGUI();
                    BackTOWorld();
                    break;
                case 2:
                    Notify.Notification("未开始", Color.red, 2);
                    break;
                default:
                    break;

            }
        }
        else
        {
            Notify.Notification("未开始", Color.red, 2);
        }

    }

    void GetTimeSuccessBackFarm()
    {
        nowTime = LDUtil.GetCurrentTime();
        Debug.LogError(nowTime.Hour);
        // The Farm window is 12:31 to 12:44, checked the same way, and cases 1 and 2 swap roles.
        if (nowTime.Hour == 12 && nowTime.Minute > 30 && nowTime.Minute < 45)
        {
            switch (PlayerPrefs.GetInt("fuben"))
            {
                case 0:
                    inventory.KillGUI();
                    PlayerPrefs.SetInt("fuben", 2);
                    PlayerPrefs.Save();
                    LDGameState.Act2 = true;
                    LoadLvl("Farm");
                    break;
                case 1:
                    Notify.Notification("未开始", Color.red, 2);
                    break;
                case 2:
                    inventory.KillGUI();
                    BackTOWorld();
                    break;
                default:
                    break;

            }
        }
        else
        {
            Notify.Notification("未开始", Color.red, 2);
        }
    }

    public void BackTOWorld()
    {
        // Resetting the key to 0 before loading lets the next entry call take case 0 again.
        PlayerPrefs.SetInt("fuben", 0);
        PlayerPrefs.Save();
        LoadLvl("PlayingMobile");
    }

	public void LoadLvl (string lvl)
	{
		LevelLoadFade.FadeAndLoadLevel(lvl,Color.black,2.0f,2.0f, progressBar);
		Instantiate(hintPrefab,transform.position,transform.rotation);
		// The loading screen is tweened in from alpha 0 over 2 seconds with no delay, and a hint
		// prefab is spawned at this object's position and rotation.
		Hashtable iTweenArgs = new Hashtable();
		iTweenArgs.Add("alpha",0);
		iTweenArgs.Add("time",2.0f);
		iTweenArgs.Add("delay",0);
		iTween.FadeFrom(loadingScreen,iTweenArgs);
		loadingScreen.SetActive(true);
	}

}
