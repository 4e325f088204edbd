/// <summary>
/// Holds one issued starter pack offer: its rewards, prices, start time and lifetime, identified by
/// a cid. populate validates a map field by field and stops at the first missing or negative value.
/// getMapR writes the fields back under the same keys. UpdateOfferStartTime moves the start, which
/// shifts the remaining time SCStarterPackManager computes.
/// </summary>
public class SCStarterPackModel : ELObject
{
	private int gems_;
	private int coins_;
	private string decoItemKey_;
	private string packageBundleId_;
	private float packagePrice_;
	private int packageDiscountRate_;
	private float packageDiscountedPrice_;
	private long packageStartAt_;
	private long packageExpireAfter_;

	private string cid_;

	public bool populate(ELMap starterPackModelMap)
	{
		// A null or empty map skips every check and still returns true, leaving the fields as they
		// were.
		if(starterPackModelMap != null && starterPackModelMap.count() > 0)
		{
			cid_ = starterPackModelMap.getStringValueForKey("cid", "");
			// Each field is assigned before it is checked, so after a false return the fields read
			// so far hold new values and the later ones keep their old values.
			if(string.IsNullOrEmpty(cid_))
			{
				return false;
			}

			 gems_ = starterPackModelMap.getIntValueForKey(Constants.STARTER_PACK_GEMS, -1);
			if(gems_ <= -1)
			{
				return false;
			}

			coins_ = starterPackModelMap.getIntValueForKey(Constants.STARTER_PACK_COINS, -1);
			if(coins_ <= -1)
			{
				return false;
			}

			decoItemKey_ = starterPackModelMap.getStringValueForKey(Constants.STARTER_PACK_DECO_KEY, "");
			if(string.IsNullOrEmpty(decoItemKey_))
			{
				return false;
			}

			packagePrice_ = starterPackModelMap.getFloatValueForKey(Constants.STARTER_PACK_PRICE, -1f);
			// Negative defaults mark absence. For floats only values at or below -1 fail, so -0.5
			// would pass while -1 fails; for ints, any negative fails.
			if(packagePrice_ <= -1f)
			{
				return false;
			}

			packageBundleId_ = starterPackModelMap.getStringValueForKey(Constants.STARTER_PACK_BUNDLE_ID, "");
			if(string.IsNullOrEmpty(packageBundleId_))
			{
				return false;
			}

			packageDiscountRate_ = starterPackModelMap.getIntValueForKey(Constants.STARTER_PACK_DISCOUNT_RATE, -1);
			if(packageDiscountRate_ <= -1)
			{
				return false;
			}

			packageDiscountedPrice_ = starterPackModelMap.getFloatValueForKey(Constants.STARTER_PACK_DISCOUNTED_PRICE, -1f);
			if(packageDiscountedPrice_ <= -1f)
			{
				return false;
			}

			// The start time uses -99 as its sentinel, so any value from -98 upward, 0 included,
			// is accepted.
			packageStartAt_ = starterPackModelMap.getLongValueForKey(Constants.STARTER_PACK_START_AT, -99);
			if(packageStartAt_ <= -99)
			{
				return false;
			}

			packageExpireAfter_ = starterPackModelMap.getLongValueForKey(Constants.STARTER_PACK_EXPIRE_AFTER, -1);
			if(packageExpireAfter_ <= -1)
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

	public string getDecoItemKey()
	{
		return decoItemKey_;
	}

	public float getPackagePrice()
	{
		return packagePrice_;
	}

	public string getPackageBundleId()
	{
		return packageBundleId_;
	}

	public int getPackageDiscountRate()
	{
		return packageDiscountRate_;
	}

	public float getGackageDiscountedPrice()
	{
		return packageDiscountedPrice_;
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
	/// Writes exactly the keys populate reads, cid included, so the result can be passed back to
	/// populate to rebuild the model.
	/// </summary>
	public ELMap getMapR()
	{
		ELMap l_starterPackModelMap = new ELMap();

		l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_GEMS, new ELInt(gems_));
		l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_COINS, new ELInt(coins_));
		l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_DECO_KEY, new ELString(decoItemKey_));
		l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_PRICE, new ELFloat(packagePrice_));
		l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_BUNDLE_ID, new ELString(packageBundleId_));
		l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_DISCOUNT_RATE, new ELInt(packageDiscountRate_));
		l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_DISCOUNTED_PRICE, new ELFloat(packageDiscountedPrice_));
		l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_START_AT, new ELLong(packageStartAt_));
		l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_EXPIRE_AFTER, new ELLong(packageExpireAfter_));
		l_starterPackModelMap.setKeyValue("cid", new ELString(cid_));

		return l_starterPackModelMap;
		
	}
    /// <summary>
    /// pTime is not validated. Setting it to the current server time restarts the full expireAfter
    /// window in getPackageRemainingTime.
    /// </summary>
    public void UpdateOfferStartTime(long pTime)
    {
        packageStartAt_ = pTime;
    }

}
