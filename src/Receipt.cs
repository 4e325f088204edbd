/// <summary>
/// Holds a purchase receipt's store, transaction ID and payload as strings, all set to empty
/// strings by the parameterless constructor.
/// </summary>
public class Receipt
{
	public string Store;
	public string TransactionID;
	public string Payload;

	public Receipt()
	{
		Store = TransactionID = Payload = "";
	}

	public Receipt(string store, string transactionID, string payload)
	{
		Store = store;
		TransactionID = transactionID;
		Payload = payload;
	}
}
