// Stands in for the platform billing service behind Unity IAP (UnityEngine.Purchasing).
// The store answers unpaid: every purchase the game starts fails with PaymentDeclined and credits
// nothing. Only CompletePurchase, called by a test itself, makes a payment go through; no game
// code or start calls it.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class StoreStandIn : IStoreController
	{
		static StoreStandIn store;

		readonly IStoreListener listener;
		readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

		StoreStandIn(IStoreListener listener, List<ProductDefinition> definitions)
		{
			this.listener = listener;
			foreach (var definition in definitions)
			{
				products[definition.id] = new Product(definition);
			}
		}

		internal static void Initialize(IStoreListener listener, List<ProductDefinition> definitions)
		{
			store = new StoreStandIn(listener, definitions);
			listener.OnInitialized(store);
		}

		public void InitiatePurchase(string productId)
		{
			listener.OnPurchaseFailed(products[productId], PurchaseFailureReason.PaymentDeclined);
		}

		/// <summary>
		/// Test only: the payment for this product goes through, and the store hands the purchase
		/// to the initialized listener's ProcessPurchase.
		/// </summary>
		public static PurchaseProcessingResult CompletePurchase(string productId)
		{
			return store.listener.ProcessPurchase(new PurchaseEventArgs(store.products[productId]));
		}
	}
}
