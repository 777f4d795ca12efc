using UnityEngine;

/// <summary>
/// A menu button that slides the main-menu items away on one click and back on the next.
/// </summary>
public class UIButtonTweenMenu : MonoBehaviour
{
	private bool hidden;

	public void OnClick()
	{
		if (LDMainMenuTween.instance == null)
		{
			return;
		}
		if (hidden)
		{
			LDMainMenuTween.instance.Show();
		}
		else
		{
			LDMainMenuTween.instance.Hide();
		}
		hidden = !hidden;
	}
}
