using UnityEngine;
using System;

/// <summary>
/// The menu's actions: creating the world of the new-world panel, loading the play scene, and the
/// question and confirm dialogs.
/// </summary>
public class MenuActions : MonoBehaviour
{
	public WorldManager worldManager;
	public UILabel worldName;
	public UILabel worldSeed;
	public UICheckbox freedomMode;
	public UICheckbox hardcoreMode;
	public UILabel errorLabel;
	public GameObject question;
	public UILabel questionLabel;
	public GameObject confirm;
	public UILabel confirmLabel;

	private Action onConfirm;

	/// <summary>
	/// Creates the world (a bad or taken name shows its message instead), spends cost diamonds,
	/// counts the world and loads the play scene. An empty seed gets a random one.
	/// </summary>
	public void createWorld(int cost)
	{
		int times = playerPrefManager.getIntData(PlayerPrefEnums.PlayerPref_WorldNum, worldManager.List().Count);
		WorldMode mode = freedomMode.isChecked ? WorldMode.Freedom : (hardcoreMode.isChecked ? WorldMode.Hardcore : WorldMode.Standard);
		string seed = string.IsNullOrEmpty(worldSeed.text) ? UnityEngine.Random.Range(0, int.MaxValue).ToString() : worldSeed.text;
		try
		{
			worldManager.Create(worldName.text, seed, mode);
		}
		catch (Exception e)
		{
			errorLabel.text = e.Message;
			return;
		}
		if (cost > 0)
		{
			DiamondManager.Spend(cost);
			LDReYun.GameSetEconomy("世界:" + (times + 1), 1, cost);
		}
		playerPrefManager.saveIntData(PlayerPrefEnums.PlayerPref_WorldNum, times + 1);
		PlayerPrefs.Save();
		LoadPlayScene();
	}

	public void LoadPlayScene()
	{
		Application.LoadLevel("PlayingMobile");
	}

	/// <summary>
	/// Shows text in the confirm dialog; its OK button (ConfirmOk) closes it and runs onOk.
	/// </summary>
	public void Confirm(string text, Action onOk)
	{
		confirmLabel.text = text;
		onConfirm = onOk;
		confirm.SetActive(true);
	}

	void ConfirmOk()
	{
		confirm.SetActive(false);
		if (onConfirm != null)
		{
			onConfirm();
		}
	}

	void HideQuestion()
	{
		question.SetActive(false);
	}

	/// <summary>
	/// Hides the question when an error panel takes its place.
	/// </summary>
	void HideQuestionEx()
	{
		question.SetActive(false);
	}
}
