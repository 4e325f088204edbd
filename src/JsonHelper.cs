using System.Collections.Generic;

/// <summary>
/// Reads a top-level JSON array into a list. The text has the wrapped form that
/// CustomSpecialOffer reads and writes, an object with an "Items" array: {"Items":[...]}.
/// </summary>
public class JsonHelper
{
	public static List<T> FromJson<T>(string json)
	{
		return new List<T>(CustomSpecialOffer.FromJson<T>(json));
	}
}
