using System;
using System.Collections.Generic;
using UnityEngine;
using Firebase.RemoteConfig;

/// <summary>
/// Values the game takes from remote configuration: the rewarded-video payouts, the least time
/// between two interstitials, and the amount each coin and gem pack gives (keyed by the pack's
/// bundle identifier with dots turned into underscores). iniliaze registers the game's defaults
/// and asks for fresh values; until fresh values arrive, the defaults are served.
/// </summary>
public class RemoteValues
{
	private static RemoteValues instance_;

	/// <summary>
	/// When the last interstitial was shown; none yet at start.
	/// </summary>
	private static DateTime time1ForAds_ = DateTime.MinValue;

	public static RemoteValues Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new RemoteValues();
			}
			return instance_;
		}
	}

	private static Dictionary<string, object> getDefaults()
	{
		Dictionary<string, object> defaults = new Dictionary<string, object>();
		defaults.Add("Rewarded_Gems", 2);
		defaults.Add("Rewarded_Coins", 50);
		// Seconds that must pass after an interstitial before the next one.
		defaults.Add("Time_Span", 30);
		// Pack contents of the in-app items.
		defaults.Add("farm_gems_pack1", 20);
		defaults.Add("farm_gems_pack2", 110);
		defaults.Add("farm_coins_pack1", 200);
		defaults.Add("farm_coins_pack2", 1100);
		return defaults;
	}

	public void iniliaze()
	{
		FirebaseRemoteConfig remoteConfig = FirebaseRemoteConfig.DefaultInstance;
		remoteConfig.SetDefaultsAsync(getDefaults());
		// Fresh values are used once the fetch has finished and they are activated.
		remoteConfig.FetchAsync(TimeSpan.Zero).ContinueWith(fetchTask =>
		{
			remoteConfig.ActivateAsync();
		});
	}

	public ConfigValue getRemoteValue(string key)
	{
		return FirebaseRemoteConfig.DefaultInstance.GetValue(key);
	}

	public static void setTime1ForAds()
	{
		time1ForAds_ = DateTime.UtcNow;
	}

	/// <summary>
	/// True once the remote time span (seconds, kept in PlayerPrefs by SCMainController) has
	/// passed since the last interstitial.
	/// </summary>
	public static bool isDealayCompleteForAds()
	{
		int timeSpan = PlayerPrefs.GetInt(Constants.REMOTE_TIME_SPAN, 0);
		return (DateTime.UtcNow - time1ForAds_).TotalSeconds >= timeSpan;
	}
}
