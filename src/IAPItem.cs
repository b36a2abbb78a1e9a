using System;
using UnityEngine.Purchasing;


/// <summary>
/// IAP item.
/// </summary>
[Serializable]
public class IAPItem {
	/// <summary>
	/// product ID
	/// </summary>
	public string productID;
	/// <summary>
	/// product type
	/// </summary>
	public UnityEngine.Purchasing.ProductType productType;
	/// <summary>
	/// product value
	/// </summary>
	public int value;
}
