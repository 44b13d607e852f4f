// Stand-in for the DeltaDNA SDK: Transaction, the "transaction" event with the products received and spent.
namespace DeltaDNA
{
	public class Transaction : GameEvent
	{
		public Transaction(string name, string type, Product productsReceived, Product productsSpent) : base("transaction")
		{
			AddParam("transactionName", name);
			AddParam("transactionType", type);
			AddParam("productsReceived", productsReceived.AsDictionary());
			AddParam("productsSpent", productsSpent.AsDictionary());
		}

		public Transaction SetServer(string server)
		{
			AddParam("transactionServer", server);
			return this;
		}

		public Transaction SetReceipt(string receipt)
		{
			AddParam("transactionReceipt", receipt);
			return this;
		}
	}
}
