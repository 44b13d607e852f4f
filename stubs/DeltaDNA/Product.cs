// Stand-in for the DeltaDNA SDK: Product, the real currency and items of one side of a transaction.
using System.Collections.Generic;

namespace DeltaDNA
{
	public class Product
	{
		private Dictionary<string, object> _realCurrency;
		private readonly List<object> _items = new List<object>();

		/// <summary>The amount is in the currency's minor units (cents).</summary>
		public Product SetRealCurrency(string type, int amount)
		{
			_realCurrency = new Dictionary<string, object>();
			_realCurrency["realCurrencyType"] = type;
			_realCurrency["realCurrencyAmount"] = amount;
			return this;
		}

		public Product AddItem(string name, string type, int amount)
		{
			Dictionary<string, object> item = new Dictionary<string, object>();
			item["itemName"] = name;
			item["itemType"] = type;
			item["itemAmount"] = amount;
			_items.Add(new Dictionary<string, object> { { "item", item } });
			return this;
		}

		public Dictionary<string, object> AsDictionary()
		{
			Dictionary<string, object> product = new Dictionary<string, object>();
			if (_realCurrency != null)
			{
				product["realCurrency"] = _realCurrency;
			}
			if (_items.Count > 0)
			{
				product["items"] = _items;
			}
			return product;
		}
	}
}
