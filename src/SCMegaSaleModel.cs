/*
 * Holds one mega-sale offer that can be loaded from an ELMap and written back to one. populate
 * fills the gem and coin amounts, price, offer type, level requirement, eleven item keys, bundle
 * id, start time and duration, and reports whether the required values were present. getMapR
 * builds a fresh map under the same keys, and the getters return the fields.
 */
using System;
using UnityEngine;

public class SCMegaSaleModel : ELObject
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
	private long packageStartsAt_;
	private string packageBundleId_;

	private long packageExpireAfter_;


	/// <summary>
	/// Returns true for a null or empty map without touching any field. Otherwise it returns false
	/// at the first missing required value (price, bundle id, start time or duration), and fields
	/// read before that point keep their new values. Example: a map with a price of 4.99 but no
	/// start time fills everything up to the bundle id and returns false.
	/// </summary>
	public bool populate (ELMap pMap)
	{
		if (pMap != null && pMap.count()>0)
		{
			numberOfGems_ = pMap.getIntValueForKey(Constants.KEY_GEMS, -1);
			numberOfCoins_ = pMap.getIntValueForKey(Constants.KEY_COINS, -1);
			packagePrice_ = pMap.getFloatValueForKey(Constants.KEY_PRICE, -1);
			//if the package price is -1, than packagePrice_ is an error since required field
			if(packagePrice_ == -1){return false;}
			// An absent offer type defaults to 2 and passes; only a stored -1 fails.
			offerType_ = pMap.getIntValueForKey(Constants.KEY_OFFER_TYPE, 2);
			if(offerType_ == -1){return false;}

			// The level requirement is optional and defaults to 4.
			levelRequired_ = pMap.getIntValueForKey(Constants.OFFER_PACK_KEY_LEVEL_REQUIRED, 4);
			//getting the items
			keyItemOne_ = pMap.getStringValueForKey(Constants.ITEM_KEY1, "");
			keyItemTwo_ = pMap.getStringValueForKey(Constants.ITEM_KEY2, "");
			// Each slot is read into the field of the same number, matching the keys getMapR
			// writes back, so a read then a write keeps every value in its slot.
			keyItemTen_ = pMap.getStringValueForKey(Constants.ITEM_KEY10, "");
			keyItemSix_ = pMap.getStringValueForKey(Constants.ITEM_KEY6, "");
			keyItemNine_ = pMap.getStringValueForKey(Constants.ITEM_KEY9, "");
			keyItemFour_ = pMap.getStringValueForKey(Constants.ITEM_KEY4, "");
			keyItemFive_ = pMap.getStringValueForKey(Constants.ITEM_KEY5, "");
			keyItemSeven_ = pMap.getStringValueForKey(Constants.ITEM_KEY7, "");
			keyItemEight_ = pMap.getStringValueForKey(Constants.ITEM_KEY8, "");
			keyItemThree_ = pMap.getStringValueForKey(Constants.ITEM_KEY3, "");
			keyItemEleven_ = pMap.getStringValueForKey(Constants.ITEM_KEY11, "");

			packageBundleId_ = pMap.getStringValueForKey(Constants.BUNDLE_ID, "");

			// An empty bundle id counts as missing.
			if(packageBundleId_.CompareTo("") == 0){return false;}

			packageStartsAt_ = pMap.getLongValueForKey(Constants.KEY_OFFER_STARTS, -1);
			if(packageStartsAt_ == -1){return false;}
			packageExpireAfter_ = pMap.getLongValueForKey(Constants.OFFER_DURATION, -1);

			if(packageExpireAfter_ == -1){return false;}
		}
		return true;
	}

	/// <summary>
	/// Builds a new map on each call; it holds every key populate reads except the level
	/// requirement.
	/// </summary>
	public ELMap getMapR()
	{
		ELMap objectMap = new ELMap();
		// Each value is wrapped as ELLong, ELInt, ELFloat or ELString to match the getter populate
		// uses for that key.
		objectMap.setKeyValue(Constants.KEY_OFFER_STARTS, new ELLong(packageStartsAt_));
		objectMap.setKeyValue(Constants.KEY_GEMS, new ELInt(numberOfGems_));
		objectMap.setKeyValue(Constants.ITEM_KEY6, new ELString(keyItemSix_));
		objectMap.setKeyValue(Constants.KEY_COINS, new ELInt(numberOfCoins_));
		objectMap.setKeyValue(Constants.ITEM_KEY1, new ELString(keyItemOne_));
		objectMap.setKeyValue(Constants.ITEM_KEY2, new ELString(keyItemTwo_));
		objectMap.setKeyValue(Constants.KEY_OFFER_TYPE, new ELInt(offerType_));
		objectMap.setKeyValue(Constants.ITEM_KEY4, new ELString(keyItemFour_));
		objectMap.setKeyValue(Constants.ITEM_KEY5, new ELString(keyItemFive_));
		objectMap.setKeyValue(Constants.ITEM_KEY9, new ELString(keyItemNine_));
		objectMap.setKeyValue(Constants.ITEM_KEY10, new ELString(keyItemTen_));
		objectMap.setKeyValue(Constants.KEY_PRICE, new ELFloat(packagePrice_));
		objectMap.setKeyValue(Constants.ITEM_KEY3, new ELString(keyItemThree_));
		objectMap.setKeyValue(Constants.ITEM_KEY7, new ELString(keyItemSeven_));
		objectMap.setKeyValue(Constants.ITEM_KEY8, new ELString(keyItemEight_));
		objectMap.setKeyValue(Constants.ITEM_KEY11, new ELString(keyItemEleven_));
		objectMap.setKeyValue(Constants.BUNDLE_ID, new ELString(packageBundleId_));
		objectMap.setKeyValue(Constants.OFFER_DURATION, new ELLong(packageExpireAfter_));
		return objectMap;
	}

	//getters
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
	/// <summary>
	/// Start time from KEY_OFFER_STARTS; populate rejects the map when it is missing.
	/// </summary>
	public long getPackageStartTime() { return packageStartsAt_; }
}
