/*
 * Base for UI windows: showing registers with WindowManager by GameObject name, and closing (also
 * via the close button) runs an optional callback, then restores Inventory game mode.
 */
using UnityEngine;

public class BaseWindow : MonoBehaviour
{
    public delegate void ShowWindowFunc();
    public delegate void CloseWindowFunc();

    public GameObject closeBtn;

    private bool isShow;
    public ShowWindowFunc showWindowFunc;
    public CloseWindowFunc closeWindowFunc;

    public bool IsShow
    {
        // Reflects actual activation, so an inactive parent makes this false.
        get { return gameObject.activeInHierarchy; }
    }

    public void Awake()
    {
        if (closeBtn != null)
        {
            UIEventListener.Get(closeBtn).onClick = closeWindow;
        }
    }

    public virtual void showWindow()
    {
        Inventory.Instance.KillGUI();
        // The show callback runs only when WindowManager.open returns true.
        if (WindowManager.open(gameObject.name, this) && showWindowFunc != null)
        {
            showWindowFunc();
        }
    }

    public virtual void closeWindow(GameObject go)
    {
        if (closeWindowFunc != null)
        {
            closeWindowFunc();
        }
        Inventory.Instance.GameMode();
    }

}
