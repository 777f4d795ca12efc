using UnityEngine;

/// <summary>
/// The character's attributes, one CharacterAttributeScaled child each. A missing one is added on
/// first use: health, mana and breath with a maximum of 100, the others 0.
/// </summary>
public class CharacterAttributeList : MonoBehaviour
{
	public CharacterAttributeScaled this[InvStat.Identifier id]
	{
		get
		{
			return GetScaled(id);
		}
	}

	public CharacterAttributeScaled GetMax(InvStat.Identifier id)
	{
		return GetScaled(id);
	}

	public CharacterAttributeScaled GetScaled(InvStat.Identifier id)
	{
		foreach (CharacterAttributeScaled a in GetComponentsInChildren<CharacterAttributeScaled>(true))
		{
			if (a.identifier == id)
			{
				return a;
			}
		}

		GameObject go = new GameObject(id.ToString());
		go.transform.parent = transform;
		CharacterAttributeScaled added = go.AddComponent<CharacterAttributeScaled>();
		added.identifier = id;
		if (id != InvStat.Identifier.Health && id != InvStat.Identifier.Mana && id != InvStat.Identifier.Breath)
		{
			added.baseMax = 0;
		}
		return added;
	}
}
