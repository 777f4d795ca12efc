/*
 * Wraps the "diamond" balance kept by Unibiller: Award credits it and Spend debits it. After each
 * change, OnChange receives the new balance, and value reads it truncated to an int. Start awards
 * zero once, guarded by a PlayerPrefs flag.
 */
using UnityEngine;

public class DiamondManager : MonoBehaviour
{
	public delegate void CurrencyChangeDelegate(int value);
	public static event CurrencyChangeDelegate OnChange;

	public void Start()
	{
		if (PlayerPrefs.GetInt("Init Diamond", 0) == 0)
		{
			if (value == 0)
			{
				Award(0);
			}
            
			PlayerPrefs.SetInt("Init Diamond", 1);
			PlayerPrefs.Save();
		}
	}

	public static void Award(int diamonds)
	{
		Unibiller.CreditBalance("diamond", diamonds);
		if (OnChange != null)
		{
			OnChange(value);
		}
		Debug.Log("Crediting diamonds " + diamonds);
	}

	public static int value
	{
		get
		{
			decimal value = Unibiller.GetCurrencyBalance("diamond");
			return (int)value;
		}
	}

	public static void Spend(int diamonds)
	{
		if (Unibiller.DebitBalance("diamond", diamonds))
		{
			if (OnChange != null)
			{
				OnChange(value);
			}
		}
        
		else
		{
			// A failed debit leaves the balance unchanged and does not notify listeners.
			Debug.LogError(string.Format("Tried to spend {0}, but I only have {1}", diamonds, value));
		}
	}
}
