using UnityEngine;

/// <summary>
/// Records the game's analytics events: screens and actions, errors, store purchases and
/// virtual-currency flows. Each event is written as one line to the game log.
/// </summary>
public class SCAnalyticsManager
{
	private static SCAnalyticsManager instance_;

	public static SCAnalyticsManager sharedSCAnalyticsManager(bool createInstanceIfNull = true)
	{
		if (createInstanceIfNull && instance_ == null)
		{
			instance_ = new SCAnalyticsManager();
		}
		return instance_;
	}

	public void LogScreen(string screenName)
	{
		logEvent("screen", screenName);
	}

	public void LogError(string error)
	{
		logEvent("error", error);
	}

	/// <summary>
	/// A confirmed store purchase with its price in cents of the store currency; the receipt data
	/// and its signature identify the purchase.
	/// </summary>
	public void LogInApps(string currency, int priceInCents, string title, string productId, string itemType, string receipt, string signature)
	{
		logEvent("inapp", productId + " \"" + title + "\" " + itemType + " " + priceInCents + " " + currency
			+ " receipt=" + receipt + " signature=" + signature);
	}

	/// <summary>
	/// Currency earned (source) or spent (sink) on an item.
	/// </summary>
	public void LogVirtualCurrency(ResourceFlowType flowType, string currency, int amount, string itemType, string itemId)
	{
		logEvent("currency", flowType + " " + amount + " " + currency + " " + itemType + ": " + itemId);
	}

	private void logEvent(string eventType, string details)
	{
		Debug.Log("SCAnalytics " + eventType + ": " + details);
	}
}
