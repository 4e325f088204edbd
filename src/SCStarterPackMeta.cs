/// <summary>
/// Holds the configured starter pack offer settings, read once from a map and exposed through
/// getters. SCStarterPackManager uses isEnable and getLevelRequired to decide whether to issue an
/// offer, and copies the other values into the new model's map.
/// </summary>
public class SCStarterPackMeta : ELObject 
{
	private int gems_;
	private int coins_;
	private string decoItemKey_;
	private string packageBundleId_;
	private float packagePrice_;
	private int packageDiscountRate_;
	private float packageDiscountedPrice_;
	private long packageExpireAfter_;
	private bool isEnable_ = true;
	private int levelRequired_;
	
	public void populate(ELMap starterPackMetaMap)
	{
		// A null or empty map leaves every field at its field default, so isEnable stays true and
		// levelRequired stays 0.
		if(starterPackMetaMap != null && starterPackMetaMap.count() > 0)
		{
			// Missing counts and prices fall to -1, which SCStarterPackModel.populate rejects, so
			// an incomplete config produces no valid offer.
			gems_ = starterPackMetaMap.getIntValueForKey(Constants.STARTER_PACK_GEMS, -1);
			coins_ = starterPackMetaMap.getIntValueForKey(Constants.STARTER_PACK_COINS, -1);
			// A missing flag defaults to 1L, so the offer stays enabled unless the map turns it
			// off.
			isEnable_ = starterPackMetaMap.getBoolValueForKey(Constants.STARTER_PACK_IS_ENABLE, 1L);
			decoItemKey_ = starterPackMetaMap.getStringValueForKey(Constants.STARTER_PACK_DECO_KEY, "");
			packagePrice_ = starterPackMetaMap.getFloatValueForKey(Constants.STARTER_PACK_PRICE, -1);
			packageBundleId_ = starterPackMetaMap.getStringValueForKey(Constants.STARTER_PACK_BUNDLE_ID, "");
			packageDiscountRate_ = starterPackMetaMap.getIntValueForKey(Constants.STARTER_PACK_DISCOUNT_RATE, -1);
			packageDiscountedPrice_ = starterPackMetaMap.getFloatValueForKey(Constants.STARTER_PACK_DISCOUNTED_PRICE, -1);
			packageExpireAfter_ = starterPackMetaMap.getLongValueForKey(Constants.STARTER_PACK_EXPIRE_AFTER, -1);
			// Unlike the other fields, a missing level requirement falls back to 4 rather than -1.
			levelRequired_ = starterPackMetaMap.getIntValueForKey(Constants.STARTER_PACK_KEY_LEVEL_REQUIRED, 4);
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

	public float getPackageDiscountedPrice()
	{
		return packageDiscountedPrice_;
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
