// Stands in for Unity IAP (UnityEngine.Purchasing): products and the results of a purchase.
namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; private set; }
		public ProductType type { get; private set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
		}

		public ProductDefinition definition { get; private set; }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	/// <summary>
	/// Only PaymentDeclined here; Unity IAP's enum also has reasons such as UserCancelled and
	/// Unknown.
	/// </summary>
	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}
}
