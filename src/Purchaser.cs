/*
 * In Start, each iapItems product is registered with Unity IAP, and OnInitialized keeps the store
 * controller it receives. ProcessPurchase finds the item by its product id, credits that item's
 * value in rubies and records that the player has bought. BuyProduct relies on OnInitialized
 * having run first. A failed purchase shows a two-second toast.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the iapItems through the store: a completed purchase credits the item's value in rubies.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
	public static Purchaser instance;

	public IAPItem[] iapItems = new IAPItem[0];

	private IStoreController storeController;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (var item in iapItems)
		{
			builder.AddProduct(item.productID, item.productType);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public void BuyProduct(int index)
	{
		storeController.InitiatePurchase(iapItems[index].productID);
	}

	public void OnInitialized(IStoreController controller)
	{
		storeController = controller;
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// The item is found by the product id that the store reports back, not by the index passed
		// to BuyProduct.
		var item = Array.Find(iapItems, i => i.productID == args.purchasedProduct.definition.id);
		CurrencyController.CreditBalance(item.value);
		CUtils.SetBuyItem();
		// Complete tells Unity IAP that the purchase is finished, so it is not kept pending.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Toast.instance.ShowMessage("Purchase failed", 2);
	}
}
