/*
 * Slides a set of menu items between their authored positions and positions offset by d on y.
 * Start records each item's local position in poses and sets instance. Show tweens the items back
 * over 1 second and activates them; Hide moves them to the offset over 5 seconds without
 * deactivating them.
 */
using UnityEngine;
using System.Collections;

public class LDMainMenuTween : MonoBehaviour
{
    public float d;
    public GameObject[] items;
    public Vector3[] poses;

    public static LDMainMenuTween instance;
    public GameObject WorldManager;
    public GameObject closeBtn;

	// Use this for initialization
	void Start ()
    {
        instance = this;
        poses = new Vector3[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            poses[i] = items[i].transform.localPosition;
            
        }
	}

    public void Show()
    {
        for (int i = 0; i < items.Length; i++)
        {
            Hashtable hash = new Hashtable();
            hash.Add("position", poses[i]);
            hash.Add("time", 1f);
            hash.Add("islocal", true);
            iTween.MoveTo(items[i], hash);
            items[i].gameObject.SetActive(true);
        }
    }

    public void ExitBuyDiamondSelect() {
        GameObject.Find("BuyDiamond").GetComponent<UIButtonTweenMenu>().OnClick();
        GameObject.Find("BuyDiamond").GetComponent<UIButtonTween>().OnClick();
    }

    public void Hide()
    {
        for (int i = 0; i < items.Length; i++)
        {
            Hashtable hash = new Hashtable();
            hash.Add("position", poses[i] + new Vector3(0f,d,0f));
            hash.Add("time", 5f);
            hash.Add("islocal", true);
            iTween.MoveTo(items[i], hash);

            // This check sits inside the loop, so the GameRegister call can run once per item
            // while Register stays 0.
            if (LDReYun.ISDebug && PlayerPrefs.GetInt("Register")==0)
            {
                LDReYun.GameRegister(null, null, null, null);
            }
        }
    }
}
