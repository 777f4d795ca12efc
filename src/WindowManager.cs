/*
 * Keeps a static registry of open windows by name and a global pause flag. open adds and activates
 * a window and sets the pause. close removes and deactivates a window and clears the pause once
 * none remain. closeAll deactivates every entry, empties the registry and clears the pause.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 窗口管理GM
/// </summary>
public class WindowManager
{
    private static bool isPause;

    public static bool IsPause {
        get {
            return isPause;
        }
    }
	
	public static  Dictionary<string,BaseWindow> windows = new Dictionary<string,BaseWindow>();
	
	public static bool open(string name,BaseWindow baseWindow){
		// A name already registered returns false, and the passed window is not activated.
		if(!windows.ContainsKey(name)){
			windows.Add(name,baseWindow);
			baseWindow.gameObject.SetActive(true);
            isPause = true;
       	    return true;
		}
		return false;	
	}
    
    public static bool close(string name,BaseWindow baseWindow)
    {
        if (windows.ContainsKey(name))
		{
			windows.Remove(name);
			baseWindow.gameObject.SetActive(false);
			if (windows.Count == 0)
            {
                isPause = false;
			}
            return true;
        }
		return false;
    }
	
    public static void closeAll()
    {
        foreach (var item in windows)
        {
            item.Value.gameObject.SetActive(false);
        }
		windows.Clear();
        isPause = false;
    }
}
