/*
 * Shows one achievement row. Setting achieve fills the title and description. Start then either
 * lists the unclaimed rewards or marks the row complete, draws the progress bar and removes the
 * row's UIPanel. ClaimReward grants the rewards and switches the row to complete only on success.
 * achieve must be set before Start runs, since Start reads it directly.
 */
using UnityEngine;

public class AchievementDisplay : MonoBehaviour
{
	public UILabel title;
	public UILabel desc;
	public UILabel rewardLabel;
	public UITable rewardTable;
	public UIFilledSprite bar;
	public UILabel count;

	Achievement _achieve;
	public Achievement achieve
	{
		get { return _achieve; }
		// Requires a non-null value and the title and desc labels to be wired.
		set
		{
			_achieve = value;
			title.text = _achieve.GetTitle();
			desc.text = _achieve.GetDesc();
		}
	}

	public UIAutoButtonKey rewardButton;
	
	void Start()
	{
		// show the rewards while they are unclaimed
		if (!_achieve.rewardClaimed)
		{
			rewardLabel.text = T.UI("You will receive:");
			_achieve.CreateRewards(rewardTable.transform);
			rewardTable.Reposition();
		}
		else
		{
			Complete();
		}
		
		_achieve.SetBar(bar, count);
		
		// destroy the panel so we don't see it at last frame
		Destroy(GetComponent<UIPanel>());
	}
	
	void ClaimReward()
	{
		// A refused reward, such as one blocked by a full inventory, leaves the reward table
		// visible so it can be claimed again.
		if (_achieve.ActivateRewards())
			Complete();
	}
	
	void Complete()
	{
		rewardTable.gameObject.SetActive(false);
		rewardLabel.text = T.UI("Complete");
	}
}
