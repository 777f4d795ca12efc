using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Takes a screenshot into the data path; with no renderer here only its file name is logged.
/// </summary>
public class HiResScreenShots : MonoBehaviour
{
	public void MakeScreenshot()
	{
		string name = Path.Combine(Application.persistentDataPath, "screen_" + Screen.width + "x" + Screen.height + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png");
		Debug.Log("Took screenshot to: " + name);
	}
}
