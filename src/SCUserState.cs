/*
 * Keeps per-user stats: rating counters, in-app purchase counts and maxima, message ids and
 * counts, timestamps, item usage tallies and claimed rewards. loadFromServerMap fills the fields
 * from a server map, using defaults for missing keys, and getMapR builds a map to send back.
 * Mutating methods set isUserStatsChanged so callers can tell the state needs saving, and only
 * setStatsFlag clears it. Rate-us stats are kept per device platform, keyed by the platform enum's
 * name, and building them needs SCGameState's user.
 */
using System;
using UnityEngine;

public class SCUserState
{
	private int rated_;

	private int rate_count_;

	private int inAppCount_;

	private String userMessageId;

	private ELMap userMessageIds;

	private int userMessageCount;

	private int rate_popUp_count;

	private long serverVouchers_;

	private int maxGemsPurchased_;

	private int maxCoinsPurchased_;

	/// <summary>
	/// Raised by mutating methods, including updates to the nested reward and item maps.
	/// loadFromServerMap leaves it untouched, so a fresh load does not clear a pending change.
	/// </summary>
	private bool isUserStatsChanged;

	private bool shouldShowLikeSprite;

	private long trainPoints_;
	
	private ELMap userMessageCountMap;

	private String lastRewardTimeStamp_;

	private long lastFreeAdUseTime_;

	private long dailyLoginUseTime_;

	private long social_msg_ts;

	private long last_liked_ts_;

	private long latest_liked_ts_;

	private long social_update_ts;

	private long followerParsedTime_;

	private int orderIndex_;

	private ELMap rateUsMapStats_;

	/// <summary>
	/// Holds a map per feature, from item name to use count, plus a running total_used_count key.
	/// It stays null until it is loaded or first updated.
	/// </summary>
	ELMap itemsProbablityUsedCountMap_;

	private ELMap userRewardsMap;

	public bool isStatsChanged()
	{
		return isUserStatsChanged;
	}

	/// <summary>
	/// Every scalar field is overwritten, and a missing key gives 0, "0" for the message id, or an
	/// empty reward timestamp. The rate-us handling must come after the scalar reads, because
	/// createRateUsMap seeds its platform entry from rated_, rate_count_ and rate_popUp_count.
	/// Moving it earlier would seed stale values.
	/// </summary>
	public bool loadFromServerMap(ELMap userStateMap)
	{

		rated_ = userStateMap.getIntValueForKey("rated", 0);
		rate_count_ = userStateMap.getIntValueForKey("rate_count", 0);
		inAppCount_ = userStateMap.getIntValueForKey("inapp_count", 0);
		trainPoints_ = userStateMap.getLongValueForKey("train_points", 0);
		last_liked_ts_ = userStateMap.getLongLongValueForKey("last_liked_time", 0);
		serverVouchers_ = userStateMap.getLongValueForKey("server_vouchers", 0);
		rate_popUp_count = userStateMap.getIntValueForKey("rate_popup_count", 0);
		userMessageId = userStateMap.getStringValueForKey("message_id", "0");
		userMessageCount = userStateMap.getIntValueForKey("message_counter", 0);
		maxGemsPurchased_ = userStateMap.getIntValueForKey("maxpurchasedgems", 0);
		maxCoinsPurchased_ = userStateMap.getIntValueForKey("maxpurchasedcoins", 0);
		lastFreeAdUseTime_ = userStateMap.getLongValueForKey("last_free_ad_usage", 0);
		dailyLoginUseTime_ = userStateMap.getLongValueForKey("last_login_bonus_time", 0);

		social_msg_ts = userStateMap.getLongLongValueForKey("social_msgs_ts", 0);
		// Both fields receive the same server timestamp.
		followerParsedTime_ = social_update_ts = userStateMap.getLongLongValueForKey("social_update_ts", 0);
		lastRewardTimeStamp_ = userStateMap.getStringValueForKey("last_reward_ts", "");
		ELMap rateUsMap = (ELMap)userStateMap.getValueForKey("rate_us_map");
		if(rateUsMap != null)
		{
			rateUsMapStats_ = rateUsMap;
			kELDevicePlatform platform = SCGameState.sharedGameState(true).getUser().getPreviousPlatform();
			// An existing map that lacks the previous platform gains a zeroed entry for it rather
			// than being replaced.
			if(rateUsMapStats_.getValueForKey(platform.ToString()) == null)
			{
				checkAndCreateRateMapForPlatform(platform);
			}
		}
		else
		{
			createRateUsMap();
		}

		// When the server map lacks this key, the tallies already held stay in place rather than
		// being cleared.
		ELMap itemsPUCmap = (ELMap)userStateMap.getValueForKey("items_probablity_map");
		if(itemsPUCmap != null)
		{
			itemsProbablityUsedCountMap_ = itemsPUCmap;
		}
		
		userMessageIds = (ELMap) userStateMap.getValueForKey(GConstants.kG_KEY_USER_MESSAGE_IDS_LIST);
		// Fallback when no id list is stored: a one-entry list is built from the single
		// message_id, so message_id "12" becomes {"0": "12"}. The count list below is built the
		// same way from message_counter.
		if(userMessageIds == null){
			userMessageIds = new ELMap();
			int num = 0;
			userMessageIds.setKeyValue(num.ToString(),new ELString(userMessageId));
		}
		
		userMessageCountMap = (ELMap) userStateMap.getValueForKey(GConstants.kG_KEY_USER_MESSAGE_COUNT_LIST);
		if(userMessageCountMap == null){
			userMessageCountMap = new ELMap();
			int num = 0;
			userMessageCountMap.setKeyValue(num.ToString(),new ELInt(userMessageCount));
		}

		orderIndex_= userStateMap.getIntValueForKey(GConstants.kG_KEY_ORDER_INDEX, 0);

		// Assigned directly, so a map without user_rewards clears any rewards held before.
		userRewardsMap = (ELMap)userStateMap.getValueForKey("user_rewards");

		return true;
	}

	/// <summary>
	/// Builds a fresh top-level map on each call, with the client id fixed at 1. It may create the
	/// rate-us map as a side effect, and it writes the rewards and item tallies only when they are
	/// non-null.
	/// </summary>
	public ELMap getMapR()
	{
		ELMap userMap = new ELMap();
		userMap.setKeyValue(GConstants.kG_KEY_CLIENT_ID, new ELInt(1)); //for clientId
		userMap.setKeyValue(GConstants.kG_KEY_RATED, new ELInt(rated_));
		userMap.setKeyValue(GConstants.kG_KEY_RATE_COUNT, new ELInt(rate_count_));
		userMap.setKeyValue(GConstants.kG_KEY_INAPP_COUNT, new ELInt(inAppCount_));
		userMap.setKeyValue(GConstants.kG_KEY_TRAIN_POINTS, new ELLong(trainPoints_));
		userMap.setKeyValue(GConstants.kG_KEY_LIKE_PARSE_TIME, new ELLong(last_liked_ts_));
		userMap.setKeyValue(GConstants.kG_KEY_SERVER_VOUCHERS, new ELLong(serverVouchers_));
		userMap.setKeyValue(GConstants.kG_KEY_USER_MESSAGE_IDS_LIST, userMessageIds);
		userMap.setKeyValue(GConstants.kG_KEY_USER_MESSAGE_COUNT_LIST, userMessageCountMap);
		userMap.setKeyValue(GConstants.kG_KEY_RATE_POPUP_COUNT, new ELInt(rate_popUp_count));
		userMap.setKeyValue(GConstants.kG_KEY_SOCIAL_MSG_TIME, new ELLong(social_msg_ts));
		userMap.setKeyValue(GConstants.kG_KEY_USER_MESSAGE_COUNT,new ELInt(userMessageCount));
		userMap.setKeyValue(GConstants.kG_KEY_MAX_PURCHASED_GEMS, new ELInt(maxGemsPurchased_));
		userMap.setKeyValue(GConstants.kG_KEY_MAX_PURCHASED_COINS, new ELInt(maxCoinsPurchased_));
		userMap.setKeyValue(GConstants.kG_KEY_LAST_FREE_AD_USAGE, new ELLong(lastFreeAdUseTime_));
		userMap.setKeyValue(GConstants.kG_KEY_DAILY_LOGIN_USE_TIME, new ELLong(dailyLoginUseTime_));
		userMap.setKeyValue(GConstants.kG_KEY_SOCIAL_UPDATE_TIMESTAMP, new ELLong(social_update_ts));
		userMap.setKeyValue(GConstants.kG_KEY_LAST_REWARDS_TIMESTAMP, new ELString(lastRewardTimeStamp_));
		userMap.setKeyValue(GConstants.kG_KEY_ORDER_INDEX, new ELInt(orderIndex_));

		if(userRewardsMap != null){
			userMap.setKeyValue("user_rewards", userRewardsMap);
		}		

		if(rateUsMapStats_ == null)
		{
			createRateUsMap();
		}
		userMap.setKeyValue(GConstants.kG_KEY_RATE_US_MAP, rateUsMapStats_);

		if (itemsProbablityUsedCountMap_ != null)
		{
			userMap.setKeyValue(GConstants.kG_KEY_ITEMS_PROB_MAP, itemsProbablityUsedCountMap_);
		}

		return userMap;
	}

	private void checkAndCreateRateMapForPlatform(kELDevicePlatform platform)
	{
		ELMap platformMap = (ELMap)rateUsMapStats_.getValueForKey(platform.ToString());
		if(platformMap == null)
		{
			platformMap = new ELMap();
			platformMap.setKeyValue("rated", new ELInt(0));
			platformMap.setKeyValue("rate_count", new ELInt(0));
			platformMap.setKeyValue("rate_popup_count", new ELInt(0));
			rateUsMapStats_.setKeyValue(platform.ToString(),platformMap);
		}
	}

	/// <summary>
	/// Replaces the whole rate-us map with a single entry for the previous platform, seeded from
	/// the current scalar counters. For example, rated_ = 1 and rate_count_ = 3 are copied into
	/// that entry as 1 and 3.
	/// </summary>
	private void createRateUsMap()
	{
		kELDevicePlatform platform = SCGameState.sharedGameState(true).getUser().getPreviousPlatform();
		ELMap platformMap = new ELMap();
		platformMap.setKeyValue(GConstants.kG_KEY_RATED, new ELInt(rated_));
		platformMap.setKeyValue(GConstants.kG_KEY_RATE_COUNT, new ELInt(rate_count_));
		platformMap.setKeyValue(GConstants.kG_KEY_RATE_POPUP_COUNT, new ELInt(rate_popUp_count));
		rateUsMapStats_ = new ELMap();
		rateUsMapStats_.setKeyValue(platform.ToString(), platformMap);
	}

	public long getDailyLoginUseTime()
	{
		return dailyLoginUseTime_;
	}

	public void setDailyLoginUseTime(long ptime)
	{
		isUserStatsChanged = true;
		dailyLoginUseTime_ = ptime;
	}

	public void setStatsFlag(bool flag)
	{
		isUserStatsChanged = flag;
	}

	public void setOrderIndex(int orderIndex)
	{
		orderIndex_ = orderIndex;
		isUserStatsChanged = true;
	}

	public int getOrderIndex()
	{
		return orderIndex_;
	}

	/// <summary>
	/// A code counts as rewarded when userRewardsMap holds a non-empty string for it.
	/// updateRewardMap stores the id as both key and value, so a stored id is found here, and a
	/// missing map or key gives false.
	/// </summary>
	public bool isRewardedAlready(String code)
	{
		bool ret = false;
		if(userRewardsMap != null){
			if(!userRewardsMap.getStringValueForKey(code, "").Equals(""))
			{
				ret = true;
			}
		}
		return ret;
	}

	public void updateRewardMap(String pId){
		if(userRewardsMap == null){
			userRewardsMap = new ELMap();
		}
		ELString rewardString = new ELString(pId);
		userRewardsMap.setKeyValue(pId,  rewardString);
		isUserStatsChanged = true;
	}

	public int getInappCount()
	{
		return inAppCount_;
	}

	public void incrementInappCount()
	{
		inAppCount_++;
		isUserStatsChanged = true;
	}

	public int getMaxGemsPurchased()
	{
		return maxGemsPurchased_;
	}

	public int getMaxCoinsPurchased()
	{
		return maxCoinsPurchased_;
	}

	/// <summary>
	/// Only ever raises the maximum. With a maximum of 100, a purchase of 50 or 100 changes nothing
	/// and leaves the flag alone, while 200 sets the maximum to 200 and marks the stats changed.
	/// updateMaxPurchasedCoins works the same way.
	/// </summary>
	public void updateMaxPurchasedGems(int gemsPurchased)
	{
		if(gemsPurchased > maxGemsPurchased_)
		{
			isUserStatsChanged = true;
			maxGemsPurchased_ = gemsPurchased;
		}
	}

	public void updateMaxPurchasedCoins(int coinsPurchased)
	{
		if(coinsPurchased > maxCoinsPurchased_)
		{
			isUserStatsChanged = true;
			maxCoinsPurchased_ = coinsPurchased;
		}
	}

	public ELMap getItemsProbablityUsedCountMap()
	{
		return itemsProbablityUsedCountMap_;
	}

	/// <summary>
	/// Returns 0 when either the tally map or the feature's own map is missing.
	/// </summary>
	public long getItemsProbablityTotalUsedCount(string feature)
	{
		if(itemsProbablityUsedCountMap_ == null) return 0;
		ELMap featureMap = (ELMap) itemsProbablityUsedCountMap_.getValueForKey(feature);
		if(featureMap == null) return 0;
		long totalCount = featureMap.getLongValueForKey("total_used_count", 0);

		return totalCount;
	}

	/// <summary>
	/// Adds incrementVal to both the item's count and the feature's total, creating the outer map
	/// and the feature map on demand. For example, a first call for feature "spin", item "a",
	/// increment 2 gives {a: 2, total_used_count: 2}. Then item "b" with 3 gives {a: 2, b: 3,
	/// total_used_count: 5}.
	/// </summary>
	public void updateItemsProbablityUsedCount(string feature, string item, int incrementVal)
	{
		if(itemsProbablityUsedCountMap_ == null) itemsProbablityUsedCountMap_ = new ELMap();
		ELMap featureMap = (ELMap) itemsProbablityUsedCountMap_.getValueForKey(feature);

		if(featureMap == null)
		{
			featureMap = new ELMap();
			featureMap.setKeyValue(item, new ELLong(incrementVal));
			featureMap.setKeyValue("total_used_count", new ELLong(incrementVal));
			itemsProbablityUsedCountMap_.setKeyValue(feature, featureMap);
		}
		else
		{
			long totalCount = featureMap.getLongValueForKey("total_used_count", 0);
			long itemCount = featureMap.getLongValueForKey(item, 0);

			itemCount +=incrementVal;
			totalCount +=incrementVal;

			featureMap.setKeyValue(item, new ELLong(itemCount));
			featureMap.setKeyValue("total_used_count", new ELLong(totalCount));
		}

		isUserStatsChanged = true;
	}

	public void addAndUpdateTrainPoints(int amount, kGArithmaticOperationType opType)
	{
		SC.Log("Sam++++++ addAndUpdateTrainPoints , amount and optype"+ amount+"optype"+ opType.ToString());
	}

	public long getTrainPoints()
	{
		return trainPoints_;
	}
}
