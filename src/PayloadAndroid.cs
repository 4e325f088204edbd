/// <summary>
/// Pairs a JSON text with its signature; both are empty strings when built without arguments.
/// </summary>
public class PayloadAndroid
{
	public string json;
	public string signature;

	public PayloadAndroid()
	{
		json = signature = "";
	}

	public PayloadAndroid(string _json, string _signature)
	{
		json = _json;
		signature = _signature;
	}
}
