/*
 * Runs the offer pack's lifecycle, with OFFER_PACK_KEY_STATUS as its stored state: 3 (the default
 * read by shouldShowOfferPack) lets the pack show, 4 marks expiry and 5 marks removal.
 * checkAndPersistOfferPackModel builds a timed model from the meta with a unique cid and queues it
 * with the delta manager. Expiry or purchase then calls populateNextOffer, which hands over to the
 * multiplier manager so its offer can start. A successful purchase grants the pack's coins, gems
 * and five item keys.
 */
using UnityEngine;

public class SCOfferPackManager : ELObject
{
	public SCInAppOverlayDelegate SCInAppOverlayDelegate_;

	private SCOfferPackMeta offerPackMeta_;

	private SCOfferPackModel offerPackModel_;

	/// <summary>
	/// The result is discarded; the multiplier manager applies its own gating, so this call may
	/// create no offer.
	/// </summary>
	private void populateNextOffer()
	{
		SCGameState.sharedGameState(true).getMultiplicationOfferManager().checkAndPersistMultiPackModel();
	}

	private void loadMetaModelFromServerJson()
	{
		ELMap offerPackMap = SCGameConstants.sharedGameConstants(true).getOfferPackMap();
		offerPackMeta_ = new SCOfferPackMeta();
		offerPackMeta_.populate(offerPackMap);
	}

	private void loadOfferPackModelFromServer(ELMap offerPackMap)
	{
		if (offerPackMap != null && offerPackMap.count() > 0)
		{
			offerPackModel_ = new SCOfferPackModel();
			offerPackModel_.populate(offerPackMap);
		}
	}

	public bool shouldShowOfferPack()
	{
		// A missing status reads as 3, so only a stored 4 or 5 blocks the pack outright.
		int status = ELUserDefaults.sharedInstance().getIntValue(Constants.OFFER_PACK_KEY_STATUS, 3);
		if (status == 5 || status == 4)
		{
			return false;
		}
		if (offerPackModel_ != null)
		{
			int remainingTime = (int)getPackageRemainingTime();
			if (remainingTime > 0 && status == 3)
			{
				return true;
			}
		}
		return false;
	}

	public bool checkAndPersistOfferPackModel()
	{
		// The pack is created only when no status has been stored at all and the game mode is 0.
		if (ELUserDefaults.sharedInstance().getIntValue(Constants.OFFER_PACK_KEY_STATUS, -1) != -1)
		{
			return false;
		}
		if (SCGameState.sharedGameState(true).getGameMode() != 0)
		{
			return false;
		}
		if (offerPackModel_ != null)
		{
			return false;
		}
		if (offerPackMeta_ != null && offerPackMeta_.isEnable())
		{
			offerPackModel_ = new SCOfferPackModel();
			long serverTime = VGGameLoader.sharedInstance().getServerTime();
			// The cid joins a fixed prefix with the server time; for example, time 1700 gives
			// offer_pack_1700. SCOfferPackModel.populate rejects a map without a cid.
			string cid = "offer_pack_" + serverTime;
			ELMap packMap = new ELMap();
			packMap.setKeyValue("cid", new ELString(cid));
			packMap.setKeyValue(Constants.OFFER_PACK_GEMS, new ELInt(offerPackMeta_.getGems()));
			packMap.setKeyValue(Constants.OFFER_PACK_COINS, new ELInt(offerPackMeta_.getCoins()));
			packMap.setKeyValue(Constants.OFFER_PACK_ITEM_1_KEY, new ELString(offerPackMeta_.getItem1key()));
			packMap.setKeyValue(Constants.OFFER_PACK_ITEM_2_KEY, new ELString(offerPackMeta_.getItem2key()));
			packMap.setKeyValue(Constants.OFFER_PACK_ITEM_3_KEY, new ELString(offerPackMeta_.getItem3key()));
			packMap.setKeyValue(Constants.OFFER_PACK_ITEM_4_KEY, new ELString(offerPackMeta_.getItem4key()));
			packMap.setKeyValue(Constants.OFFER_PACK_ITEM_5_KEY, new ELString(offerPackMeta_.getItem5key()));
			packMap.setKeyValue(Constants.OFFER_PACK_PRICE, new ELFloat(offerPackMeta_.getPackagePrice()));
			packMap.setKeyValue(Constants.OFFER_PACK_BUNDLE_ID, new ELString(offerPackMeta_.getPackageBundleId()));
			// The start is the current server time, and the meta's expire value is stored as a
			// duration counted from it.
			packMap.setKeyValue(Constants.OFFER_PACK_START_AT, new ELLong(serverTime));
			packMap.setKeyValue(Constants.OFFER_PACK_EXPIRE_AFTER, new ELLong(offerPackMeta_.getPackageExpireAfter()));
			bool populated = offerPackModel_.populate(packMap);
			if (populated)
			{
				putOfferPackInDelta();
			}
			return populated;
		}
		return false;
	}

	public void putOfferPackInDelta()
	{
		if (offerPackModel_ != null)
		{
			SCDeltaManager.sharedDeltaManager(true).addObject(offerPackModel_, sc_kObjectType.sc_kObjectTypeOfferPackModel);
		}
	}

	/// <summary>
	/// Example: start 500, server time 900 and duration 300 give elapsed 400, which is past the
	/// duration. It therefore stores status 4, calls populateNextOffer and returns 0; at server
	/// time 700 it would return 100. shouldShowOfferPack calls this method, so the handover runs
	/// during a show check and again on each call after expiry.
	/// </summary>
	public long getPackageRemainingTime()
	{
		if (offerPackModel_ != null)
		{
			long serverTime = VGGameLoader.sharedInstance().getServerTime();
			long packageStartAt = offerPackModel_.getPackageStartAt();
			long elapsed = serverTime - packageStartAt;
			long packageExpireAfter = offerPackModel_.getPackageExpireAfter();
			if (elapsed <= packageExpireAfter)
			{
				return packageExpireAfter - elapsed;
			}
			ELUserDefaults.sharedInstance().setIntValue(Constants.OFFER_PACK_KEY_STATUS, 4);
			populateNextOffer();
		}
		return 0L;
	}

	public SCOfferPackModel getOfferPackModel()
	{
		return offerPackModel_;
	}

	public void deleteOfferPAckFromUserState()
	{
		if (offerPackModel_ != null)
		{
			// Status 5 is stored before the model leaves the delta, so shouldShowOfferPack stays
			// false even though the model field is still set.
			ELUserDefaults.sharedInstance().setIntValue(Constants.OFFER_PACK_KEY_STATUS, 5);
			SCDeltaManager.sharedDeltaManager(true).removeObject(offerPackModel_, sc_kObjectType.sc_kObjectTypeOfferPackModel);
		}
	}

	public void purchaseOfferPack()
	{
		if (offerPackModel_ != null)
		{
			offerPackModel_.getPackageBundleId();
		}
	}

	/// <summary>
	/// Requires offerPackModel_ to be set. For both coins and gems, it updates the max-purchased
	/// stat, the logged currency and then the user's balance; gems go through updatePurchasedBucks.
	/// </summary>
	public void addItemToUserState()
	{
		int coins = offerPackModel_.getCoins();
		int gems = offerPackModel_.getGems();
		string item1Key = offerPackModel_.getItem1Key();
		string item2Key = offerPackModel_.getItem2Key();
		string item3Key = offerPackModel_.getItem3Key();
		string item4Key = offerPackModel_.getItem4Key();
		string item5Key = offerPackModel_.getItem5Key();
		SCUser user = SCGameState.sharedGameState(true).getUser();
		SCUserState userStats = SCGameState.sharedGameState(true).getUserStats();
		userStats.updateMaxPurchasedCoins(coins);
		SCMainController.sharedMainController(true).updateAndLogCurrency(string.Empty, coins, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "INAPPCOINS", string.Empty);
		user.updatePurchasedCoins(kGArithmaticOperationType.kGArithmaticAdd, coins);
		userStats.updateMaxPurchasedGems(gems);
		SCMainController.sharedMainController(true).updateAndLogCurrency(string.Empty, gems, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "INAPPGEMS", string.Empty);
		user.updatePurchasedBucks(kGArithmaticOperationType.kGArithmaticAdd, gems);
		SCGameState.sharedGameState(true).getUserStats().incrementInappCount();
		// Posting is stopped before the five item keys are added to central storage and resumed
		// after them.
		SCGameState.sharedGameState(true).stopPosting();
		SCControlLayer.sharedControlLayer(true).updatePlayerHud(0f);
		SCCentralStorageWrapper.sharedStorageWrapper(true).addItem(item1Key, 5, new Vector2(0f, 0f), false, 1f);
		SCCentralStorageWrapper.sharedStorageWrapper(true).addItem(item2Key, 5, new Vector2(0f, 0f), false, 1f);
		SCCentralStorageWrapper.sharedStorageWrapper(true).addItem(item3Key, 5, new Vector2(0f, 0f), false, 1f);
		SCCentralStorageWrapper.sharedStorageWrapper(true).addItem(item4Key, 5, new Vector2(0f, 0f), false, 1f);
		SCCentralStorageWrapper.sharedStorageWrapper(true).addItem(item5Key, 5, new Vector2(0f, 0f), false, 1f);
		SCGameState.sharedGameState(true).resumePosting();
	}

	public void inAppSuccessForIdentifier()
	{
		inAppPurchaseSuccessForIdentifier();
	}

	public void inAppFailedForIdentifier()
	{
	}

	/// <summary>
	/// Runs the same grant as inAppSuccessForIdentifier.
	/// </summary>
	public void inAppSuccessForIdentifierBeforeForcePost()
	{
		inAppPurchaseSuccessForIdentifier();
	}

	public void inAppPurchaseSuccessForIdentifier()
	{
		// Grants first, then hands over to the multiplier offer, then closes the popup and hides
		// the pack offer.
		addItemToUserState();
		populateNextOffer();
		SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
		SCControlLayer.sharedControlLayer(true).hidePackOffer();
	}
}
