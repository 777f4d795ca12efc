using UnityEngine;

/// <summary>
/// Passes once a pet (the named one, or any when no name is given) has reached the level.
/// </summary>
public class QuestPetLevel : QuestOptionCheck
{
	private string name;
	private int level;

	public QuestPetLevel(QuestXml.Pet petXml, Quest quest) : base(petXml, quest)
	{
		name = petXml.name;
		level = petXml.level;
	}

	public override void Start()
	{
		PetExperience.OnLevelUpCheck -= OnLevelUpCheck;
		PetExperience.OnLevelUpCheck += OnLevelUpCheck;
		foreach (PetExperience pet in Object.FindObjectsOfType(typeof(PetExperience)))
			OnLevelUpCheck(pet.gameObject.name, pet.curLvl);
	}

	public override void OnDestroy()
	{
		PetExperience.OnLevelUpCheck -= OnLevelUpCheck;
	}

	void OnLevelUpCheck(string pet, int lvl)
	{
		if ((string.IsNullOrEmpty(name) || name == pet) && lvl >= level)
		{
			isComplete = true;
			OnDestroy();
			Debug.Log("QUEST PET LEVEL: " + pet + " " + lvl);
		}
	}
}
