/*
 * Holds one live offer pack and checks it. populate reads the cid, gems, coins, five item keys,
 * price, bundle id, start and duration; getMapR writes the same twelve keys back for storage. The
 * manager builds the model from the meta and the server time, checks its remaining time from the
 * start and duration, and reads the grants from it after a purchase.
 */
using System;
using UnityEngine;

public class SCOfferPackModel : ELObject
{
	private int gems_;

	private int coins_;

	private string Item1_Key_;

	private string Item2_Key_;

	private string Item3_Key_;

	private string Item4_Key_;

	private string Item5_Key_;

	private string packageBundleId_;

	private float packagePrice_;

	private long packageStartAt_;

	private long packageExpireAfter_;

	private string cid_;

	/// <summary>
	/// Checks run in field order and stop at the first failure, so earlier fields keep their new
	/// values and later ones stay untouched. A null or empty map returns true with nothing set.
	/// </summary>
	public bool populate(ELMap offerPackModelMap)
	{
		if (offerPackModelMap != null && offerPackModelMap.count() > 0)
		{
			cid_ = offerPackModelMap.getStringValueForKey("cid", string.Empty);
			if (cid_.CompareTo(string.Empty) == 0)
			{
				return false;
			}
			// Zero passes; only negative values fail, including the -1 default for a missing key.
			gems_ = offerPackModelMap.getIntValueForKey(Constants.OFFER_PACK_GEMS, -1);
			if (gems_ <= -1)
			{
				return false;
			}
			coins_ = offerPackModelMap.getIntValueForKey(Constants.OFFER_PACK_COINS, -1);
			if (coins_ <= -1)
			{
				return false;
			}
			Item1_Key_ = offerPackModelMap.getStringValueForKey(Constants.OFFER_PACK_ITEM_1_KEY, string.Empty);
			if (Item1_Key_.CompareTo(string.Empty) == 0)
			{
				return false;
			}
			Item2_Key_ = offerPackModelMap.getStringValueForKey(Constants.OFFER_PACK_ITEM_2_KEY, string.Empty);
			if (Item2_Key_.CompareTo(string.Empty) == 0)
			{
				return false;
			}
			Item3_Key_ = offerPackModelMap.getStringValueForKey(Constants.OFFER_PACK_ITEM_3_KEY, string.Empty);
			if (Item3_Key_.CompareTo(string.Empty) == 0)
			{
				return false;
			}
			Item4_Key_ = offerPackModelMap.getStringValueForKey(Constants.OFFER_PACK_ITEM_4_KEY, string.Empty);
			if (Item4_Key_.CompareTo(string.Empty) == 0)
			{
				return false;
			}
			Item5_Key_ = offerPackModelMap.getStringValueForKey(Constants.OFFER_PACK_ITEM_5_KEY, string.Empty);
			if (Item5_Key_.CompareTo(string.Empty) == 0)
			{
				return false;
			}
			// Any price above -1 passes, so 0 or a value such as -0.5 is accepted.
			packagePrice_ = offerPackModelMap.getFloatValueForKey(Constants.OFFER_PACK_PRICE, -1f);
			if (packagePrice_ <= -1f)
			{
				return false;
			}
			packageBundleId_ = offerPackModelMap.getStringValueForKey(Constants.OFFER_PACK_BUNDLE_ID, string.Empty);
			if (packageBundleId_.CompareTo(string.Empty) == 0)
			{
				return false;
			}
			// Start uses -99 as its missing marker, so any start above -99, including 0 or -5, is
			// accepted.
			packageStartAt_ = offerPackModelMap.getLongValueForKey(Constants.OFFER_PACK_START_AT, -99L);
			if (packageStartAt_ <= -99L)
			{
				return false;
			}
			// A zero duration passes; the manager then reports no remaining time.
			packageExpireAfter_ = offerPackModelMap.getLongValueForKey(Constants.OFFER_PACK_EXPIRE_AFTER, -1L);
			if (packageExpireAfter_ <= -1L)
			{
				return false;
			}
		}
		return true;
	}

	public int getGems()
	{
		return gems_;
	}

	public int getCoins()
	{
		return coins_;
	}

	public string getItem1Key()
	{
		return Item1_Key_;
	}

	public string getItem2Key()
	{
		return Item2_Key_;
	}

	public string getItem3Key()
	{
		return Item3_Key_;
	}

	public string getItem4Key()
	{
		return Item4_Key_;
	}

	public string getItem5Key()
	{
		return Item5_Key_;
	}

	public float getPackagePrice()
	{
		return packagePrice_;
	}

	public string getPackageBundleId()
	{
		return packageBundleId_;
	}

	public long getPackageStartAt()
	{
		return packageStartAt_;
	}

	public long getPackageExpireAfter()
	{
		return packageExpireAfter_;
	}

	/// <summary>
	/// The cid is written last but read first by populate; a map made here passes populate again
	/// whenever every field was valid.
	/// </summary>
	public ELMap getMapR()
	{
		ELMap map = new ELMap();
		map.setKeyValue(Constants.OFFER_PACK_GEMS, new ELInt(gems_));
		map.setKeyValue(Constants.OFFER_PACK_COINS, new ELInt(coins_));
		map.setKeyValue(Constants.OFFER_PACK_ITEM_1_KEY, new ELString(Item1_Key_));
		map.setKeyValue(Constants.OFFER_PACK_ITEM_2_KEY, new ELString(Item2_Key_));
		map.setKeyValue(Constants.OFFER_PACK_ITEM_3_KEY, new ELString(Item3_Key_));
		map.setKeyValue(Constants.OFFER_PACK_ITEM_4_KEY, new ELString(Item4_Key_));
		map.setKeyValue(Constants.OFFER_PACK_ITEM_5_KEY, new ELString(Item5_Key_));
		map.setKeyValue(Constants.OFFER_PACK_PRICE, new ELFloat(packagePrice_));
		map.setKeyValue(Constants.OFFER_PACK_BUNDLE_ID, new ELString(packageBundleId_));
		map.setKeyValue(Constants.OFFER_PACK_START_AT, new ELLong(packageStartAt_));
		map.setKeyValue(Constants.OFFER_PACK_EXPIRE_AFTER, new ELLong(packageExpireAfter_));
		map.setKeyValue("cid", new ELString(cid_));
		return map;
	}

	public void updateOfferStartTime(long pTime)
	{
		packageStartAt_ = pTime;
	}
}
