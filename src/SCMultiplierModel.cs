/*
 * Holds one live multiplier offer and checks it. populate reads the factor, price, bundle id,
 * start and end from a map and reports whether they form a usable offer; getMapR writes the same
 * five keys back so the model can be stored and read again. The manager builds it either from a
 * stored map or from the meta plus the current server time, and updateOfferStartTime can move its
 * start.
 */
using System;
using UnityEngine;

public class SCMultiplierModel : ELObject
{
	private bool isEnable_;

	private int multiFactor;

	private int levelRequired_;

	private float packagePrice_;

	private long packageStartAt_;

	private string packageBundleId_;

	private long packageExpireAfter_;

	/// <summary>
	/// A null or empty map returns true without setting anything. Checks stop at the first failure,
	/// and fields set before it keep their new values: a factor of 3 with a missing price leaves
	/// multiFactor at 3 and returns false.
	/// </summary>
	public bool populate(ELMap mutiplierPackModelMap)
	{
		if (mutiplierPackModelMap != null && mutiplierPackModelMap.count() > 0)
		{
			multiFactor = mutiplierPackModelMap.getIntValueForKey(Constants.MULTIPLIER_FACTOR, 1);
			// The default of 1 for a missing key fails here, so a map must carry a factor of at
			// least 2.
			if (multiFactor <= 1)
			{
				return false;
			}
			packagePrice_ = mutiplierPackModelMap.getFloatValueForKey(Constants.KEY_PRICE, -1f);
			if (packagePrice_ <= -1f)
			{
				return false;
			}
			packageBundleId_ = mutiplierPackModelMap.getStringValueForKey(Constants.KEY_BUNDLE_ID, string.Empty);
			if (packageBundleId_.CompareTo(string.Empty) == 0)
			{
				return false;
			}
			packageStartAt_ = mutiplierPackModelMap.getLongValueForKey(Constants.MULTIPLIER_OFFER_STARTS, 0L);
			packageExpireAfter_ = mutiplierPackModelMap.getLongValueForKey(Constants.MULTIPLIER_OFFER_ENDS, -1L);
			if (packageExpireAfter_ <= -1L)
			{
				return false;
			}
		}
		return true;
	}

	public int getMulitpierFactor()
	{
		return multiFactor;
	}

	public float getPackagePrice()
	{
		return packagePrice_;
	}

	public long getPackageStartAt()
	{
		return packageStartAt_;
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

	private int getLevelRequired()
	{
		return levelRequired_;
	}

	public ELMap getMapR()
	{
		ELMap map = new ELMap();
		map.setKeyValue(Constants.KEY_PRICE, new ELFloat(packagePrice_));
		map.setKeyValue(Constants.MULTIPLIER_FACTOR, new ELInt(multiFactor));
		map.setKeyValue(Constants.KEY_BUNDLE_ID, new ELString(packageBundleId_));
		map.setKeyValue(Constants.MULTIPLIER_OFFER_STARTS, new ELLong(packageStartAt_));
		map.setKeyValue(Constants.MULTIPLIER_OFFER_ENDS, new ELLong(packageExpireAfter_));
		return map;
	}

	public void updateOfferStartTime(long pTime)
	{
		packageStartAt_ = pTime;
	}
}
