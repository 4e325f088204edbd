/*
 * Holds the multiplier offer's settings as read from a server map. populate copies price, factor,
 * bundle id, start, end and required level, uses a default for each missing key, and marks the
 * meta enabled. No value is checked here; SCMultiplierModel.populate rejects the defaults when the
 * manager builds a model from this meta.
 */
using UnityEngine;

public class SCMultiplierMeta : ELObject
{
	private bool isEnable_;

	private int multiFactor;

	private int levelRequired_;

	private float packagePrice_;

	private long packageStartAt_;

	private string packageBundleId_;

	private long packageExpireAfter_;

	public void populate(ELMap mutiplierPackMetaMap)
	{
		// A null or empty map leaves every field at its default, so isEnable stays false and the
		// manager builds no model from it.
		if (mutiplierPackMetaMap != null && mutiplierPackMetaMap.count() > 0)
		{
			packagePrice_ = mutiplierPackMetaMap.getFloatValueForKey(Constants.KEY_PRICE, -1f);
			multiFactor = mutiplierPackMetaMap.getIntValueForKey(Constants.MULTIPLIER_FACTOR, 1);
			packageBundleId_ = mutiplierPackMetaMap.getStringValueForKey(Constants.KEY_BUNDLE_ID, string.Empty);
			packageStartAt_ = mutiplierPackMetaMap.getLongValueForKey(Constants.MULTIPLIER_OFFER_STARTS, 0L);
			levelRequired_ = mutiplierPackMetaMap.getIntValueForKey(Constants.OFFER_PACK_KEY_LEVEL_REQUIRED, 4);
			packageExpireAfter_ = mutiplierPackMetaMap.getLongValueForKey(Constants.MULTIPLIER_OFFER_ENDS, -1L);
			isEnable_ = true;
		}
	}

	public int getMulitpierFactor()
	{
		return multiFactor;
	}

	public long getPackageStartAt()
	{
		return packageStartAt_;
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
