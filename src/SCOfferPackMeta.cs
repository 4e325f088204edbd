/*
 * Holds the offer pack's settings as read from a server map: gems, coins, five item keys, price,
 * bundle id, duration and required level. Each missing key falls back to a default: -1, an empty
 * string, or 4 for the level. Nothing is checked here; SCOfferPackModel.populate rejects those
 * defaults when the manager builds a model.
 */
using UnityEngine;

public class SCOfferPackMeta : ELObject
{
	private int gems_;

	private int coins_;

	private string Item1_Key;

	private string Item2_Key;

	private string Item3_Key;

	private string Item4_Key;

	private string Item5_Key;

	private string packageBundleId_;

	private float packagePrice_;

	private long packageExpireAfter_;

	private bool isEnable_;

	private int levelRequired_;

	public void populate(ELMap starterPackMetaMap)
	{
		// A null or empty map leaves every field at its C# default: zero, null strings and false.
		if (starterPackMetaMap != null && starterPackMetaMap.count() > 0)
		{
			gems_ = starterPackMetaMap.getIntValueForKey(Constants.OFFER_PACK_GEMS, -1);
			coins_ = starterPackMetaMap.getIntValueForKey(Constants.OFFER_PACK_COINS, -1);
			Item1_Key = starterPackMetaMap.getStringValueForKey(Constants.OFFER_PACK_ITEM_1_KEY, string.Empty);
			Item2_Key = starterPackMetaMap.getStringValueForKey(Constants.OFFER_PACK_ITEM_2_KEY, string.Empty);
			Item3_Key = starterPackMetaMap.getStringValueForKey(Constants.OFFER_PACK_ITEM_3_KEY, string.Empty);
			Item4_Key = starterPackMetaMap.getStringValueForKey(Constants.OFFER_PACK_ITEM_4_KEY, string.Empty);
			Item5_Key = starterPackMetaMap.getStringValueForKey(Constants.OFFER_PACK_ITEM_5_KEY, string.Empty);
			packagePrice_ = starterPackMetaMap.getFloatValueForKey(Constants.OFFER_PACK_PRICE, -1f);
			packageBundleId_ = starterPackMetaMap.getStringValueForKey(Constants.OFFER_PACK_BUNDLE_ID, string.Empty);
			// This value is a duration, not a point in time; the manager compares it with the time
			// elapsed since the model's start.
			packageExpireAfter_ = starterPackMetaMap.getLongValueForKey(Constants.OFFER_PACK_EXPIRE_AFTER, -1L);
			levelRequired_ = starterPackMetaMap.getIntValueForKey(Constants.OFFER_PACK_KEY_LEVEL_REQUIRED, 4);
		}
	}

	public int getGems()
	{
		return gems_;
	}

	public int getCoins()
	{
		return coins_;
	}

	public string getItem1key()
	{
		return Item1_Key;
	}

	public string getItem2key()
	{
		return Item2_Key;
	}

	public string getItem3key()
	{
		return Item3_Key;
	}

	public string getItem4key()
	{
		return Item4_Key;
	}

	public string getItem5key()
	{
		return Item5_Key;
	}

	public float getPackagePrice()
	{
		return packagePrice_;
	}

	public string getPackageBundleId()
	{
		return packageBundleId_;
	}

	public long getPackageExpireAfter()
	{
		return packageExpireAfter_;
	}

	public bool isEnable()
	{
		return isEnable_;
	}

	public int getLevelRequired()
	{
		return levelRequired_;
	}
}
