// Stand-in for Unity IAP (UnityEngine.Purchasing): the products of the store, their definitions and their store metadata.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable
	}

	public class ProductDefinition
	{
		public string id { get; private set; }

		public ProductDefinition(string id)
		{
			this.id = id;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		public string isoCurrencyCode { get; private set; }
		public decimal localizedPrice { get; private set; }

		public ProductMetadata(string priceString, string currencyCode, decimal localizedPrice)
		{
			localizedPriceString = priceString;
			isoCurrencyCode = currencyCode;
			this.localizedPrice = localizedPrice;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }

		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
			// Every product is purchasable in this stub, while in Unity IAP this flag reflects
			// whether the store returned the product.
			availableToPurchase = true;
		}
	}

	public class ProductCollection
	{
		private readonly List<Product> _products;

		internal ProductCollection(List<Product> products)
		{
			_products = products;
		}

		public Product WithID(string id)
		{
			return _products.Find(p => p.definition.id == id);
		}
	}
}
