/// <summary>
/// Decides when a starter pack offer is created, shown, expired and bought. The constructor loads
/// offer settings from the game constants into an SCStarterPackMeta. An SCStarterPackModel then
/// either comes from server data through loadStarterPackModelFromServer, or is built by
/// checkAndPersistStarterPackModel when a level-up reaches the required level and is then queued in
/// the delta manager. An integer status in user defaults records the outcome: it is unset while
/// pending, 1 after purchase or deletion, and 2 after expiry.
/// </summary>
public class SCStarterPackManager : ELObject 
{
	private SCStarterPackMeta starterPackMeta_ = null;
	private SCStarterPackModel starterPackModel_ = null;

	public SCStarterPackManager()
	{
		loadMetaModelFromServerJson();
    }

    private void populateNextOffer()
    {
    }

	private void loadMetaModelFromServerJson()
	{
		var offerPopupData = SCGameConstants.sharedGameConstants(true).getStarterPackMap();

		starterPackMeta_ = new SCStarterPackMeta();
		starterPackMeta_.populate(offerPopupData);
	}

	public void loadStarterPackModelFromServer(ELMap starterPackMap)
	{
		// A null or empty server map leaves any existing model untouched.
		if(starterPackMap != null && starterPackMap.count() > 0)
		{
			starterPackModel_ = new SCStarterPackModel();
			starterPackModel_.populate(starterPackMap);
		}
	}

	public bool shouldShowStarterPack()
	{
		if(starterPackModel_ != null)
		{
			// An unset status reads as 0 here, so a freshly created offer counts as showable.
			var l_status = ELUserDefaults.sharedInstance().getIntValue(Constants.STARTER_PACK_KEY_STATUS, 0);
			var l_packageRemainingTime = (int) getPackageRemainingTime();
			// The remaining-time call runs before the status test and can itself flip the status
			// to 2 on expiry.
			if(l_packageRemainingTime > 0 && l_status == 0)
			{
				return true;
			}
        }

		
		return false;
	}

    public bool checkAndPersistStarterPackModel(int fromLevel, int toLevel)
    {
		// Here an unset status reads as -1, so any stored outcome (1 or 2) blocks creating a
		// second offer.
		if(ELUserDefaults.sharedInstance().getIntValue(Constants.STARTER_PACK_KEY_STATUS, -1) != -1)
		{
			return false;
		}
		
		if(SCGameState.sharedGameState(true).getGameMode() != sc_kGameMode.sc_kGameModeNormal)
		{
			return false;
		}

		if(starterPackModel_ != null)
		{
			return false;
		}

        if (starterPackMeta_ != null)
		{
			var l_isEnable = starterPackMeta_.isEnable();
			var l_levelRequired = starterPackMeta_.getLevelRequired();
			
			// Creation needs the offer enabled and toLevel at or above the required level. For
			// example, with a required level of 4, going from 3 to 4 creates it.
			if(l_isEnable && l_levelRequired <= toLevel)
			{
				starterPackModel_ = new SCStarterPackModel();
				long l_serverTime = VGGameLoader.sharedInstance().getServerTime();
				// The cid embeds the server time, which keeps offers issued at different times
				// distinct.
				string l_cid = "starter_pack_" + l_serverTime.ToString();

				ELMap l_starterPackModelMap = new ELMap();

				l_starterPackModelMap.setKeyValue("cid", new ELString(l_cid));
				l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_GEMS, new ELInt(starterPackMeta_.getGems()));
				l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_COINS, new ELInt(starterPackMeta_.getCoins()));
				l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_DECO_KEY, new ELString(starterPackMeta_.getDecoItemKey()));
				l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_PRICE, new ELFloat(starterPackMeta_.getPackagePrice()));
				l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_BUNDLE_ID, new ELString(starterPackMeta_.getPackageBundleId()));
				l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_DISCOUNT_RATE, new ELInt(starterPackMeta_.getPackageDiscountRate()));
				l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_DISCOUNTED_PRICE, new ELFloat(starterPackMeta_.getPackageDiscountedPrice()));
				l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_START_AT, new ELLong(l_serverTime));
				l_starterPackModelMap.setKeyValue(Constants.STARTER_PACK_EXPIRE_AFTER, new ELLong(starterPackMeta_.getPackageExpireAfter()));
				
				// populate rejects negative or empty fields, so an incomplete meta leaves a model
				// object assigned that was never queued in the delta manager.
				var l_isPopulated = starterPackModel_.populate(l_starterPackModelMap);

				if(l_isPopulated)
				{
						putStarterPackInDelta();
				}
							
				return l_isPopulated;
			}
		}
		
		return false;
    }

	private void putStarterPackInDelta()
	{
		if(starterPackModel_ != null)
			SCDeltaManager.sharedDeltaManager(true).addObject(starterPackModel_, sc_kObjectType.sc_kObjectTypeStarterPackModel);
	}

	public long getPackageRemainingTime()
	{
		if(starterPackModel_ != null)
		{
			long l_serverTimeNow = VGGameLoader.sharedInstance().getServerTime();
			long l_startAt = starterPackModel_.getPackageStartAt();
			// For example, with startAt 1000, now 1600 and expireAfter 3600, 600 has passed and
			// 3000 remains. With now 5000, 4000 exceeds 3600, so the status becomes 2 and 0 is
			// returned.
			long l_timePassed = l_serverTimeNow - l_startAt;

			long l_expireAfter = starterPackModel_.getPackageExpireAfter();
			if(l_timePassed <= l_expireAfter)
			{
				long l_remainingTime = l_expireAfter - l_timePassed;
				return l_remainingTime;
			}
			else
			{
				ELUserDefaults.sharedInstance().setIntValue(Constants.STARTER_PACK_KEY_STATUS, 2);
                populateNextOffer();
			}
		}
		return 0;
	}

	public SCStarterPackModel getStarterPackModel()
	{
		return starterPackModel_;
	}

	public void deleteStarterPAckFromUserState()
	{
		if(starterPackModel_ != null)
		{
			// Status 1 also blocks checkAndPersistStarterPackModel from creating a new offer
			// later.
			ELUserDefaults.sharedInstance().setIntValue(Constants.STARTER_PACK_KEY_STATUS, 1);
			SCDeltaManager.sharedDeltaManager(true).removeObject(starterPackModel_, sc_kObjectType.sc_kObjectTypeStarterPackModel);
		}	
	}

	public void purchaseStarterPack()
	{
		if(starterPackModel_ != null)
		{
			SCInAppOverlay.sharedInstance().buyItem("com.example.harvestapp.starter_gems_1", null ,false);
		}
	}

	public void inAppPurchaseSuccessForIdentifier()
	{
		inAppSuccessForIdentifier();
	}

	public void inAppSuccessForIdentifier()
	{
		// Marking the status first hides the offer through shouldShowStarterPack before the popup
		// and control-layer teardown run.
		ELUserDefaults.sharedInstance().setIntValue(Constants.STARTER_PACK_KEY_STATUS, 1);
		populateNextOffer();
		
		SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
		SCControlLayer.sharedControlLayer(true).hideStarterPackOffer();

		SCInAppOverlay.sharedInstance().setDelegateNil();
		SCInAppAndAdsLog.instance.LogInAppPurchased("com.example.harvestapp.Starter_pack");
		UnityEngine.PlayerPrefs.SetInt("Ads",1);
    }
}
