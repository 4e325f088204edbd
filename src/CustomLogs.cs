using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Logs what the player received or paid at a place in the game: each entry names a resource
/// (currency, item or product id) and its amount, -1 marking a product paid for with real money.
/// The event is written as one line to the game log.
/// </summary>
public class CustomLogs
{
	private static CustomLogs instance_;

	public static CustomLogs instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new CustomLogs();
			}
			return instance_;
		}
	}

	public void logEvent(Dictionary<string, long> items, string placement)
	{
		StringBuilder line = new StringBuilder("CustomLogs [" + placement + "]");
		foreach (KeyValuePair<string, long> item in items)
		{
			line.Append(" " + item.Key + "=" + item.Value);
		}
		Debug.Log(line.ToString());
	}
}
