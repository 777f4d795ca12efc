/*
 * Deletes the world named by the last WorldName call. On failure it shows the exception text; on
 * success it clears the world list, waits 0.3 seconds, refreshes the list and hides the question.
 */
using UnityEngine;
using System.Collections;

public class WorldRemuver : MonoBehaviour 
{
	public GameObject labelObj;
	public WorldManager worldManager;
	
	public GameObject exeption;
	public UILabel exeptionMessage;

	private string worldName;
	public GameObject menuAction;
		
	public UIWorldStorage worldList;
	
	private void DeleteWorld()
	{
		try {
			worldManager.Delete(worldName);
		} catch (System.Exception ex) {
			menuAction.SendMessage("HideQuestionEx");
			exeption.SetActiveRecursively(true);
			exeptionMessage.text = "" + ex;
			return;
		}		
		StartCoroutine(UpdateList());
	}
	
	/// <summary>
	/// This must run before DeleteWorld, which uses the stored name.
	/// </summary>
	void WorldName(string name){
		worldName = name;
	}
	
	IEnumerator UpdateList()
	{
		worldList.ClearList();
		yield return new WaitForSeconds (0.3f);
		
		worldList.Refresh();
		menuAction.SendMessage("HideQuestion");
	}
}
