/*
 * Runs the multiplier offer's lifecycle. The constructor loads the meta from the game constants.
 * checkAndPersistMultiPackModel turns an enabled meta into a timed model once its gating checks
 * pass, and queues that model with the delta manager. The stored MULTIPLIER_KEY_STATUS drives the
 * flow: 1 is written on purchase, restore or removal and 2 on expiry, and either stops the offer
 * showing. As the in-app overlay delegate, the class receives purchase callbacks; on success it
 * grants the factor, logs the conversion and hides the offer UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class SCMultiplierPkgManager : ELObject, SCInAppOverlayDelegate
{
	private SCMultiplierMeta multiPackMeta_;

	private SCMultiplierModel multiPackModel_;

	public SCMultiplierPkgManager()
	{
		loadMetaModelFromServerJson();
	}

	public void loadMetaModelFromServerJson()
	{
		ELMap multiplierOfferMap = SCGameConstants.sharedGameConstants(true).getMultiplierOfferMap();
		multiPackMeta_ = new SCMultiplierMeta();
		multiPackMeta_.populate(multiplierOfferMap);
	}

	public void loadMultiPackModelFromServer(ELMap multiPackMap)
	{
		// The populate result is not checked, so a map that fails validation still replaces the
		// model with a partly filled one; a null or empty map keeps the current model.
		if (multiPackMap != null && multiPackMap.count() > 0)
		{
			multiPackModel_ = new SCMultiplierModel();
			multiPackModel_.populate(multiPackMap);
		}
	}

	public bool shoulShowdMultiOfferPack()
	{
		// A missing status reads as 0 here, unlike the -1 default used by the persisting checks,
		// so a device with no stored status can still show an existing model.
		int status = ELUserDefaults.sharedInstance().getIntValue(Constants.MULTIPLIER_KEY_STATUS, 0);
		if (status == 1 || status == 2)
		{
			return false;
		}
		if (multiPackModel_ != null)
		{
			// Once the offer has run out, getPackageRemainingTime also stores status 2, so later
			// calls stop at the status check above.
			int remainingTime = (int)getPackageRemainingTime();
			if (remainingTime > 0 && status == 0)
			{
				return true;
			}
		}
		return false;
	}

	public bool CheckIfMultiplierExist()
	{
		if (PlayerPrefs.GetInt("MultiPlierPackShowed", 0) == 1)
		{
			return false;
		}
		if (ELUserDefaults.sharedInstance().getIntValue(Constants.MULTIPLIER_KEY_STATUS, -1) != -1)
		{
			return false;
		}
		if (multiPackModel_ != null)
		{
			return true;
		}
		return false;
	}

	public bool checkAndPersistMultiPackModel()
	{
		if (PlayerPrefs.GetInt("MultiPlierPackShowed", 0) == 1)
		{
			return false;
		}
		// The multiplier offer is only created after a starter pack status has been stored and
		// while the game mode is 0.
		if (ELUserDefaults.sharedInstance().getIntValue(Constants.STARTER_PACK_KEY_STATUS, -1) == -1)
		{
			return false;
		}
		if (ELUserDefaults.sharedInstance().getIntValue(Constants.MULTIPLIER_KEY_STATUS, -1) != -1)
		{
			return false;
		}
		if (SCGameState.sharedGameState(true).getGameMode() != 0)
		{
			return false;
		}
		if (multiPackModel_ != null)
		{
			return false;
		}
		if (multiPackMeta_ != null && multiPackMeta_.isEnable())
		{
			multiPackModel_ = new SCMultiplierModel();
			// The start is stamped with the current server time. The meta's end value is copied as
			// a duration, because getPackageRemainingTime compares it with the time elapsed since
			// the start.
			long serverTime = VGGameLoader.sharedInstance().getServerTime();
			ELMap packMap = new ELMap();
			packMap.setKeyValue(Constants.MULTIPLIER_OFFER_STARTS, new ELLong(serverTime));
			packMap.setKeyValue(Constants.KEY_PRICE, new ELFloat(multiPackMeta_.getPackagePrice()));
			packMap.setKeyValue(Constants.KEY_BUNDLE_ID, new ELString(multiPackMeta_.getPackageBundleId()));
			packMap.setKeyValue(Constants.MULTIPLIER_FACTOR, new ELInt(multiPackMeta_.getMulitpierFactor()));
			packMap.setKeyValue(Constants.MULTIPLIER_OFFER_ENDS, new ELLong(multiPackMeta_.getPackageExpireAfter()));
			bool populated = multiPackModel_.populate(packMap);
			if (populated)
			{
				putMutlitplierPackInDelta();
			}
			return populated;
		}
		return false;
	}

	public void putMutlitplierPackInDelta()
	{
		if (multiPackModel_ != null)
		{
			SCDeltaManager.sharedDeltaManager(true).addObject(multiPackModel_, sc_kObjectType.sc_kObjectTypeMultiplierPackModel);
		}
	}

	public void restoreMultiplierPack()
	{
		addItemToUserState();
		SCControlLayer.sharedControlLayer(true).checkAndshowMultiplierStar();
		SCControlLayer.sharedControlLayer(true).hideMultiplierOffer();
		ELUserDefaults.sharedInstance().setIntValue(Constants.MULTIPLIER_KEY_STATUS, 1);
	}

	/// <summary>
	/// Example: start 1000, server time 1600 and duration 3600 give elapsed 600 and a result of
	/// 3000. Once elapsed passes the duration, it returns 0 and stores status 2. With no model, it
	/// returns 0 and leaves the status alone.
	/// </summary>
	public long getPackageRemainingTime()
	{
		if (multiPackModel_ != null)
		{
			long serverTime = VGGameLoader.sharedInstance().getServerTime();
			long packageStartAt = multiPackModel_.getPackageStartAt();
			long elapsed = serverTime - packageStartAt;
			long packageExpireAfter = multiPackModel_.getPackageExpireAfter();
			if (elapsed <= packageExpireAfter)
			{
				return packageExpireAfter - elapsed;
			}
			ELUserDefaults.sharedInstance().setIntValue(Constants.MULTIPLIER_KEY_STATUS, 2);
		}
		return 0L;
	}

	/// <summary>
	/// The meta's bundle id wins over the model's, so the model's id is used only when no meta
	/// exists.
	/// </summary>
	public string getPackageBunddleIdentifier()
	{
		if (multiPackMeta_ != null)
		{
			return multiPackMeta_.getPackageBundleId();
		}
		if (multiPackModel_ != null)
		{
			return multiPackModel_.getPackageBundleId();
		}
		return string.Empty;
	}

	public SCMultiplierModel getMultiplierPackModel()
	{
		return multiPackModel_;
	}

	private void deleteMultiplierPackFromUserState()
	{
		if (multiPackModel_ != null)
		{
			ELUserDefaults.sharedInstance().setIntValue(Constants.MULTIPLIER_KEY_STATUS, 1);
			SCDeltaManager.sharedDeltaManager(true).removeObject(multiPackModel_, sc_kObjectType.sc_kObjectTypeMultiplierPackModel);
		}
	}

	public void purchaseMutlitplierPack()
	{
		if (multiPackModel_ != null)
		{
			string packageBundleId = multiPackModel_.getPackageBundleId();
			SCInAppOverlay.sharedInstance().buyItem("lbf_multiplier_01", this, false);
		}
	}

	/// <summary>
	/// Sets the user's multiplication factor to the fixed value 2, counts an in-app purchase, sets
	/// the MultiPlyPurchased and Ads preference flags, and shows the XP multiplier icon.
	/// </summary>
	public void addItemToUserState()
	{
		SCGameState.sharedGameState(true).getUser().setMulitplicatinFactor(2);
		SCGameState.sharedGameState(true).getUserStats().incrementInappCount();
		PlayerPrefs.SetInt("MultiPlyPurchased", 1);
		SCControlLayer.sharedControlLayer(true).XpMultiPlyIcon.SetActive(true);
		PlayerPrefs.SetInt("Ads", 1);
	}

	public void inAppSuccessForIdentifier()
	{
		inAppPurchaseSuccessForIdentifier();
	}

	public void inAppFailedForIdentifier()
	{
	}

	public void inAppSuccessForIdentifierBeforeForcePost()
	{
	}

	public void inAppPurchaseSuccessForIdentifier()
	{
		if (Constants.IsAndroidDevice())
		{
			GameOfWhales.Converting(new Dictionary<string, long>
			{
				{ "Multiply Factor", 2L },
				{ "lbf_multiplier_01", -1L }
			}, "MultiPack PopUp");
		}
		CustomLogs.instance.logEvent(new Dictionary<string, long>
		{
			{ "Multiply Factor", 2L },
			{ "lbf_multiplier_01", -1L }
		}, "MultiPack PopUp");
		// Status 1 is stored before the grant, so every show and persist check returns false from
		// here on; the popup on top is closed last.
		ELUserDefaults.sharedInstance().setIntValue(Constants.MULTIPLIER_KEY_STATUS, 1);
		addItemToUserState();
		SCControlLayer.sharedControlLayer(true).checkAndshowMultiplierStar();
		SCControlLayer.sharedControlLayer(true).hideMultiplierOffer();
		SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
	}

	public void inAppRestoreFailed()
	{
	}

	public void inAppRestoreSuccess()
	{
	}

	public void checkAndShowUdatePopUp()
	{
	}
}
