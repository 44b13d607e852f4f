// Stand-in for Unity IAP (UnityEngine.Purchasing): a store with no billing behind it. It lists the products as Unity's fake store does ("$0.01"), and a purchase is never paid (PaymentDeclined) unless a test sets StandardPurchasingModule.PurchasesPaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static StandardPurchasingModule _instance;

		/// <summary>Test switch: true makes the store pay every purchase. False by default.</summary>
		public static bool PurchasesPaid = false;

		public static StandardPurchasingModule Instance()
		{
			if (_instance == null)
			{
				_instance = new StandardPurchasingModule();
			}
			return _instance;
		}
	}

	public class ConfigurationBuilder
	{
		public HashSet<ProductDefinition> products { get; private set; }

		private ConfigurationBuilder()
		{
			products = new HashSet<ProductDefinition>();
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			// Both module arguments are ignored in this stub and the builder starts empty, unlike
			// Unity, which sets up the store configuration from the module.
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			// The product type is ignored in this stub. Only the id is kept.
			products.Add(new ProductDefinition(id));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> products = new List<Product>();
			foreach (ProductDefinition definition in builder.products)
			{
				ProductMetadata metadata = new ProductMetadata("$0.01", "USD", 0.01m);
				products.Add(new Product(definition, metadata));
			}
			if (products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			StandInStore store = new StandInStore(listener, new ProductCollection(products));
			// The listener hears back at once, inside this call, whereas Unity IAP reports
			// initialization asynchronously after the store answers.
			listener.OnInitialized(store, store);
		}

		private class StandInStore : IStoreController, IExtensionProvider
		{
			private readonly IStoreListener _listener;

			public StandInStore(IStoreListener listener, ProductCollection products)
			{
				_listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; private set; }

			public void InitiatePurchase(string productId)
			{
				Product product = products.WithID(productId);
				if (product == null || !product.availableToPurchase)
				{
					_listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
					return;
				}
				if (!StandardPurchasingModule.PurchasesPaid)
				{
					_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				product.transactionID = Guid.NewGuid().ToString();
				product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + productId + "\"}";
				_listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
		}
	}
}
