/// <summary>
/// Polls a condition until it fails, then advances the quest to the fail step; a pass with an auto
/// target instead runs the actions and advances there. Polling waits one frame, then checks every
/// checkDelay seconds while no quest window is open, and stops quietly if the step changes.
/// </summary>
public class QuestOptionFail : QuestOption
{
	protected string fail;
	protected bool autoAdvance;
	protected float checkDelay;
	protected bool autoActivate;
	
	public QuestOptionFail (QuestXml.Option optionsXml, Quest quest) : base(optionsXml, quest)
	{
		if(!string.IsNullOrEmpty(optionsXml.auto))
		{
			// A non-empty auto target replaces the destination set by the base constructor.
			to = optionsXml.auto;
			autoAdvance = true;
		}
		
		fail = optionsXml.fail;
		checkDelay = optionsXml.check;
		autoActivate = true;
	}

	public override void Start()
	{
		base.Start();
		
		if(autoActivate)
		{
			QuestManager.instance.StartCoroutine(AutoActivate());
		}
	}

	public override bool Activate()
	{
		if(!ActivateButton() && ActivateActions())
		{
			if(!string.IsNullOrEmpty(to))
			{
				AdvanceQuest(to);
				return true;
			}
		}
		return false;
	}

	public override bool ActivateActions()
	{
		if(autoActivate)
		{
			return false;
		}
		return base.ActivateActions();
	}

	private System.Collections.IEnumerator AutoActivate()
	{
		string step = quest.StepID;
		
		// Cleared while polling so ActivateActions returns false; every exit path sets it back.
		autoActivate = false;
		
		yield return new UnityEngine.WaitForEndOfFrame();
		
		while(true)
		{
			if(quest.StepID != step)
			{
				autoActivate = true;
				yield break;
			}
			else if(!QuestManager.instance.WindowOpen())
			{
				bool verified = Verify();
				if(verified)
				{
					// Checked again after Verify, so a step change during it ends polling without
					// advancing.
					if(quest.StepID != step)
					{
						autoActivate = true;
						yield break;
					}
					if(autoAdvance)
					{
						foreach(QuestOptionNode action in actions)
						{
							action.Activate();
						}
						autoActivate = true;
						quest.Advance(to);
						yield break;
					}
				}
				else
				{
					// A failed check leaves the loop and advances to the fail step.
					break;
				}
			}
			
			yield return new UnityEngine.WaitForSeconds(checkDelay);
		}
		
		autoActivate = true;
		AdvanceQuest(fail);
	}
}
