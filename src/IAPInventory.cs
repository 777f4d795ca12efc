/*
 * Maps managed content types to store SKUs copied from an inspector list by the first instance's
 * Awake. The indexer returns null for unmapped types.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPInventory : MonoBehaviour
{
	public static IAPInventory instance;
	public Dictionary<ManagedType, string> managedSKU;
	public List<Reference> managedSKUReference = new List<Reference>();

	public enum ManagedType : byte
	{
		Creative = 0
	}

	[System.Serializable]
	public class Reference
	{
		public ManagedType type;
		public string sku;
	}

	public string this[ManagedType type]
	{
		get
		{
			string sku = null;
			managedSKU.TryGetValue(type, out sku);
			return sku;
		}
	}
    
	public static bool hasCreative
	{
		get { return true; }
	}

	void Awake()
	{
		// Later instances return early and keep their own list unread.
		if (instance != null)
		{
			return;
		}
        
		instance = this;
		managedSKU = new Dictionary<ManagedType, string>();
        
		foreach (var pair in managedSKUReference)
		{
			// When a type appears twice, the later entry wins.
			managedSKU[pair.type] = pair.sku;
		}
		
		managedSKUReference = null;
	}
}
