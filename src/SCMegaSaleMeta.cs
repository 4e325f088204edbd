/*
 * Holds one mega-sale offer read from a config map: gem and coin amounts, eleven item keys, an
 * enabled flag, offer type, level requirement, price, bundle id and duration. populate copies each
 * value from its key with a fallback, and the getters return the fields unchanged.
 */
using UnityEngine;
public class SCMegaSaleMeta : ELObject
{
	private int numberOfGems_;
	private int numberOfCoins_;
	private string keyItemOne_;
	private string keyItemTwo_;
	private string keyItemTen_;
	private string keyItemSix_;
	private string keyItemNine_;
	private string keyItemFour_;
	private string keyItemFive_;
	private string keyItemSeven_;
	private string keyItemEight_;
	private string keyItemThree_;
	private string keyItemEleven_;
	private bool isEnable_;
	private int offerType_;
	private int levelRequired_;
	private float packagePrice_;
	private string packageBundleId_;

	/// <summary>
	/// Offer duration read from OFFER_DURATION, or -1 when the map lacks it.
	/// </summary>
	private long packageExpireAfter_;

	/// <summary>
	/// A null or empty map leaves every field at its prior value. Missing numbers fall back to -1,
	/// except the level requirement, which falls back to 4, and missing strings become empty.
	/// Unlike SCMegaSaleModel.populate, nothing is checked or returned and no start time is read.
	/// </summary>
	public void populate (ELMap pMap)
	{
		if (pMap != null && pMap.count ()>0)
		{
			numberOfGems_ = pMap.getIntValueForKey (Constants.KEY_GEMS, -1);
			numberOfCoins_ = pMap.getIntValueForKey(Constants.KEY_COINS, -1);
			offerType_ = pMap.getIntValueForKey(Constants.KEY_OFFER_TYPE, -1);
			isEnable_ = pMap.getBoolValueForKey(Constants.KEY_IS_ENABLED);
			packagePrice_ = pMap.getFloatValueForKey(Constants.KEY_PRICE, -1f);
			levelRequired_ = pMap.getIntValueForKey(Constants.OFFER_PACK_KEY_LEVEL_REQUIRED, 4);
			//getting the items
			keyItemOne_ = pMap.getStringValueForKey(Constants.ITEM_KEY1, "");
			keyItemTwo_ = pMap.getStringValueForKey(Constants.ITEM_KEY2, "");
			// Each map key slot fills the field of the same number,
			// and the getters go by field name, so getItem3key returns ITEM_KEY3.
			keyItemTen_ = pMap.getStringValueForKey(Constants.ITEM_KEY10, "");
			keyItemSix_ = pMap.getStringValueForKey(Constants.ITEM_KEY6, "");
			keyItemNine_ = pMap.getStringValueForKey(Constants.ITEM_KEY9, "");
			keyItemFour_ = pMap.getStringValueForKey(Constants.ITEM_KEY4, "");
			keyItemFive_ = pMap.getStringValueForKey(Constants.ITEM_KEY5, "");
			keyItemSeven_ = pMap.getStringValueForKey(Constants.ITEM_KEY7, "");
			keyItemEight_ = pMap.getStringValueForKey(Constants.ITEM_KEY8, "");
			keyItemThree_ = pMap.getStringValueForKey(Constants.ITEM_KEY3, "");
			keyItemEleven_ = pMap.getStringValueForKey(Constants.ITEM_KEY11, "");

			// The bundle id is stored as read, with no check that it is present.
			packageBundleId_ = pMap.getStringValueForKey(Constants.BUNDLE_ID, "");

			packageExpireAfter_ = pMap.getLongValueForKey(Constants.OFFER_DURATION, -1);
		}
	}
	
	public int getOfferType(){return offerType_;}
	public int getNumberGems(){return numberOfGems_;}
	public int getNumberCoins(){return numberOfCoins_;}
	public string getItem1key() { return keyItemOne_; }
	public string getItem2key() { return keyItemTwo_; }
	public string getItem3key() { return keyItemThree_; }
	public string getItem4key() { return keyItemFour_; }
	public string getItem5key() { return keyItemFive_; }
	public string getItem6key() { return keyItemSix_; }
	public string getItem7key() { return keyItemSeven_; }
	public string getItem8key() { return keyItemEight_; }
	public string getItem9key() { return keyItemNine_; }
	public string getItem10key() { return keyItemTen_; }
	public string getItem11key() { return keyItemEleven_; }
	public string getPackageBundleId() { return packageBundleId_; }
	public bool isEnable(){ return isEnable_; }
	public float getPackagePrice()
	{
		return packagePrice_;
	}
	public int getLevelRequired()
	{
		return levelRequired_;
	}
		
	public long getPackageExpireAfter() { return packageExpireAfter_; }
}
