/*
 * Keeps the state for in-app offers: a list of custom offer models received from the server, and a
 * single mega sale package built from meta configuration. populateOffersData fills offerModels_
 * and the parallel inAppIDS list and records the offer version. The version is compared with the
 * "offerV" value in user defaults to decide whether to show a notification. A cell tap stores
 * buyingModel_ and either starts a purchase through SCInAppOverlay, with this object as the
 * callback, or opens the mega sale flow. The purchase success callbacks then award buyingModel_'s
 * items and close all pop-ups. The mega sale model is created once from meta, added to the delta
 * manager, timed against server time and awarded through megaSalePurchased.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class SCCustomOfferManager : ELObject, SCInAppOverlayDelegate
{
    private SCInAppOverlayDelegate SCInAppOverlayDelegate_;
    /// <summary>
    /// Quantity granted for each of the eleven item keys in a purchased mega sale pack.
    /// </summary>
    private static int MEGA_OFFER_ITEM_COUNT = 10;
    /// <summary>
    /// Offer list version from the last populateOffersData call, compared with the stored "offerV"
    /// value.
    /// </summary>
    private int version;
    private ELArray offerModels_;
    /// <summary>
    /// Bundle ids in the same order as offerModels_; the two lists are built together.
    /// </summary>
    private List<string> inAppIDS = new List<string>();
    private bool showNotification;
    /// <summary>
    /// Blocks further cell taps while the mega sale pop-up is open, until setPopUpRemoved clears
    /// it.
    /// </summary>
    private bool isShowingPackage_;
    private kSCOfferType offerPopUpType_;
    private SCMegaSaleMeta megaSaleMeta_;
    private SCMegaSaleModel megaSaleModel_;
    /// <summary>
    /// Set by handleCellTap and read by awardCustomPkgItemToUser, which clears it after awarding.
    /// </summary>
    private SCCustomOfferModel buyingModel_;

    public void loadMetaModelFromServerJson()
    {
        ELMap pMap = SCGameConstants.sharedGameConstants().getMegaSalePackMap();
        megaSaleMeta_ = new SCMegaSaleMeta();
        megaSaleMeta_.populate(pMap);
    }

    /// <summary>
    /// A null or empty map keeps the existing mega sale model.
    /// </summary>
    public void loadModelFromServer(ELMap pMap)
    {
        if (pMap != null && pMap.count() > 0)
        {
            megaSaleModel_ = new SCMegaSaleModel();
            megaSaleModel_.populate(pMap);
        }
    }

    public void populateOffersData(ELArray pMap, int pVer)
    {
        // The version is stored, and the notification flag is computed from it, even when the list
        // turns out to be null or empty.
        version = pVer;
        setNotificationStatus();

        // A null or empty list leaves the previous models and ids in place.
        if (pMap != null && pMap.count() > 0)
        {
            if (offerModels_ == null)
            {
                offerModels_ = new ELArray();
            }

            int i = 0;
            int count = pMap.count();
            // Both lists are cleared in place, so callers that hold the list from getAllInAppIDs
            // see the new contents.
            inAppIDS.Clear();
            offerModels_.emptyVector();
            for (; i < count; i++)
            {
                ELMap model = (ELMap)pMap.getValueAtIndex(i);
                SCCustomOfferModel offerModel = new SCCustomOfferModel();
                // Entries that fail to populate are left out of both lists, which keeps them
                // index-aligned. For example, with three entries where the second has price -1,
                // the lists hold the first and third.
                if (offerModel.populate(model))
                {
                    inAppIDS.Add(offerModel.getPackageBundleId());
                    offerModels_.addValue(offerModel);
                }
            }
        }
    }

    public void setPopUpRemoved()
    {
        isShowingPackage_ = false;
    }

    /// <summary>
    /// Ignores the tap while a package is already showing, or when the model is null. The
    /// double-dollar type goes straight to a purchase with this object as the callback. Any other
    /// type marks the package as showing and takes the mega sale path.
    /// </summary>
    public void handleCellTap(SCCustomOfferModel pModel)
    {
        if (!isShowingPackage_ && pModel != null)
        {
            buyingModel_ = pModel;
            if (buyingModel_.getOfferType() == (int)kcSaleOfferType.kcDoucbleDollar)
            {
                SCInAppOverlay.sharedInstance().buyItem(buyingModel_.getPackageBundleId(), this, false);
            }
            else
            {
                isShowingPackage_ = true;
                showMegaSalePopUp();
            }
        }
    }

    public void showMegaSalePopUp()
    {
        offerPopUpType_ = (kSCOfferType)megaSaleModel_.getOfferType();
    }


    /// <summary>
    /// Saves the current version as seen, so the next setNotificationStatus returns no notification
    /// until the server sends a different version.
    /// </summary>
    public void updateNotificationStatus()
    {
        updateVersionNumber();
        showNotification = false;
        SCControlLayer.sharedControlLayer().showNotificationIcons();
    }

    public bool shouldShowOfferNotification()
    {
        return showNotification;
    }

    /// <summary>
    /// Creates the mega sale package only in normal game mode, only when no model exists yet, and
    /// only when the meta is enabled. It returns true only when a new, valid model was built.
    /// </summary>
    public bool checkAndPersistSalePackModel()
    {
        if (SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeNormal)
        {
            return false;
        }

        // An existing model, even one whose populate failed earlier, makes every later call return
        // false, because megaSaleModel_ is assigned before validation.
        if (megaSaleModel_ != null)
        {
            return false;
        }

        if (megaSaleMeta_ != null && megaSaleMeta_.isEnable())
        {
            ELMap packageMap = new ELMap();
            // The package start time is the current server time. getPackageRemainingTime measures
            // elapsed time from this value.
            long _gameDateWithServer = VGGameLoader.sharedInstance().getServerTime();
            packageMap.setKeyValue(Constants.KEY_OFFER_STARTS, new ELLong(_gameDateWithServer));
            packageMap.setKeyValue(Constants.KEY_GEMS, new ELInt(megaSaleMeta_.getNumberGems()));
            packageMap.setKeyValue(Constants.KEY_COINS, new ELInt(megaSaleMeta_.getNumberCoins()));
            packageMap.setKeyValue(Constants.ITEM_KEY1, new ELString(megaSaleMeta_.getItem1key()));
            packageMap.setKeyValue(Constants.ITEM_KEY2, new ELString(megaSaleMeta_.getItem2key()));
            packageMap.setKeyValue(Constants.ITEM_KEY3, new ELString(megaSaleMeta_.getItem3key()));
            packageMap.setKeyValue(Constants.ITEM_KEY4, new ELString(megaSaleMeta_.getItem4key()));
            packageMap.setKeyValue(Constants.ITEM_KEY5, new ELString(megaSaleMeta_.getItem5key()));
            packageMap.setKeyValue(Constants.ITEM_KEY6, new ELString(megaSaleMeta_.getItem6key()));
            packageMap.setKeyValue(Constants.ITEM_KEY7, new ELString(megaSaleMeta_.getItem7key()));
            packageMap.setKeyValue(Constants.ITEM_KEY8, new ELString(megaSaleMeta_.getItem8key()));
            packageMap.setKeyValue(Constants.ITEM_KEY9, new ELString(megaSaleMeta_.getItem9key()));
            packageMap.setKeyValue(Constants.KEY_IS_ENABLED, new ELBool(megaSaleMeta_.isEnable()));
            packageMap.setKeyValue(Constants.ITEM_KEY10, new ELString(megaSaleMeta_.getItem10key()));
            packageMap.setKeyValue(Constants.ITEM_KEY11, new ELString(megaSaleMeta_.getItem11key()));
            packageMap.setKeyValue(Constants.KEY_PRICE, new ELFloat(megaSaleMeta_.getPackagePrice()));
            packageMap.setKeyValue(Constants.KEY_OFFER_TYPE, new ELInt(megaSaleMeta_.getOfferType()));
            packageMap.setKeyValue(Constants.BUNDLE_ID, new ELString(megaSaleMeta_.getPackageBundleId()));
            packageMap.setKeyValue(Constants.OFFER_DURATION, new ELLong(megaSaleMeta_.getPackageExpireAfter()));

            megaSaleModel_ = new SCMegaSaleModel();
            bool isModelValid = megaSaleModel_.populate(packageMap);

            if (isModelValid)
            {
                // Only a valid model is added to the delta manager.
                putMegaSalePackInDelta();
            }
            return isModelValid;
        }
        return false;
    }

    public void purchaseMegaSalePack()
    {
    }

    public void megaSalePurchased()
    {
        addMegaSaleItemToUserState();
        // The status key defaults to the winter sale key; only the mega sale offer type switches
        // it. The stored value is the enum name of the Purchased status.
        String key = Constants.KEY_WINTER_SALE_STATUS;
        if (megaSaleModel_.getOfferType() == (int)kSCOfferType.kSCOfferTypeMegaSale)
        {
            key = Constants.KEY_MEGA_SALE_STATUS;
        }
        ELUserDefaults.sharedInstance().setStringVale(key, kcOfferPackStatus.kcOfferPackStatusPurchased.ToString());
        SCGameState.sharedGameState().getPopUpManager().removeAllPopUps();
    }

    public void updateOfferModels()
    {
    }

    /// <summary>
    /// Coins and gems are each recorded three ways: as a max purchase in user stats, as a logged
    /// currency change, and as purchased currency on the user. Then every one of the eleven item
    /// keys is granted MEGA_OFFER_ITEM_COUNT.
    /// </summary>
    public void addMegaSaleItemToUserState()
    {
        if (megaSaleModel_ != null)
        {
            int numberOfGems = megaSaleModel_.getNumberGems();
            int numberOfCoins = megaSaleModel_.getNumberCoins();
            String item1Key = megaSaleModel_.getItem1key();
            String item2Key = megaSaleModel_.getItem2key();
            String item3Key = megaSaleModel_.getItem3key();
            String item4Key = megaSaleModel_.getItem4key();
            String item5Key = megaSaleModel_.getItem5key();
            String item6Key = megaSaleModel_.getItem6key();
            String item7Key = megaSaleModel_.getItem7key();
            String item8Key = megaSaleModel_.getItem8key();
            String item9Key = megaSaleModel_.getItem9key();
            String item10Key = megaSaleModel_.getItem10key();
            String item11Key = megaSaleModel_.getItem11key();
            SCUser user = SCGameState.sharedGameState().getUser();
            SCUserState userState = SCGameState.sharedGameState().getUserStats();
            userState.updateMaxPurchasedCoins(numberOfCoins);
            SCMainController.sharedMainController().updateAndLogCurrency("", numberOfCoins, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "INAPPCOINS", "");
            user.updatePurchasedCoins(kGArithmaticOperationType.kGArithmaticAdd, numberOfCoins);
            userState.updateMaxPurchasedGems(numberOfGems);
            SCMainController.sharedMainController().updateAndLogCurrency("", numberOfGems, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "INAPPGEMS", "");
            user.updatePurchasedBucks(kGArithmaticOperationType.kGArithmaticAdd, numberOfGems);
            SCGameState.sharedGameState().getUserStats().incrementInappCount();
            // stopPosting and resumePosting bracket the item grants, so these storage updates
            // happen between the two calls.
            SCGameState.sharedGameState().stopPosting();
            SCControlLayer.sharedControlLayer().updatePlayerHud();
            SCCentralStorageWrapper.sharedStorageWrapper().addItem(item1Key, MEGA_OFFER_ITEM_COUNT);
            SCCentralStorageWrapper.sharedStorageWrapper().addItem(item2Key, MEGA_OFFER_ITEM_COUNT);
            SCCentralStorageWrapper.sharedStorageWrapper().addItem(item3Key, MEGA_OFFER_ITEM_COUNT);
            SCCentralStorageWrapper.sharedStorageWrapper().addItem(item4Key, MEGA_OFFER_ITEM_COUNT);
            SCCentralStorageWrapper.sharedStorageWrapper().addItem(item5Key, MEGA_OFFER_ITEM_COUNT);
            SCCentralStorageWrapper.sharedStorageWrapper().addItem(item6Key, MEGA_OFFER_ITEM_COUNT);
            SCCentralStorageWrapper.sharedStorageWrapper().addItem(item7Key, MEGA_OFFER_ITEM_COUNT);
            SCCentralStorageWrapper.sharedStorageWrapper().addItem(item8Key, MEGA_OFFER_ITEM_COUNT);
            SCCentralStorageWrapper.sharedStorageWrapper().addItem(item9Key, MEGA_OFFER_ITEM_COUNT);
            SCCentralStorageWrapper.sharedStorageWrapper().addItem(item10Key, MEGA_OFFER_ITEM_COUNT);
            SCCentralStorageWrapper.sharedStorageWrapper().addItem(item11Key, MEGA_OFFER_ITEM_COUNT);
            SCGameState.sharedGameState().resumePosting();
        }
    }


    public ELArray getOffersData()
    {
        // Runs updateOfferModels before returning the list that populateOffersData filled.
        updateOfferModels();
        return offerModels_;
    }

    /// <summary>
    /// Returns the field itself, not a copy.
    /// </summary>
    public List<string> getAllInAppIDs()
    {
        return inAppIDS;
    }

    public void putMegaSalePackInDelta()
    {
        if (megaSaleModel_ != null)
        {
            SCDeltaManager.sharedDeltaManager().addObject(megaSaleModel_, sc_kObjectType.sc_kObjectTypeMegaSalePackModel);
        }
    }

    /// <summary>
    /// Remaining time = expiry duration - (server now - start). For example, start 1000, now 1600
    /// and duration 3600 give 600 active and 3000 remaining. Past the duration, or with no model,
    /// the result is 0.
    /// </summary>
    public long getPackageRemainingTime()
    {
        if (megaSaleModel_ != null)
        {
            long _gameDateWithServer = VGGameLoader.sharedInstance().getServerTime();
            long packageStartTime = megaSaleModel_.getPackageStartTime();
            long activeTime = _gameDateWithServer - packageStartTime;
            long validPackTime = megaSaleModel_.getPackageExpireAfter();
            if (activeTime <= validPackTime)
            {
                return (validPackTime - activeTime);
            }
        }
        return 0;
    }

    public void deleteMegaSalePackFromUserState()
    {
        if (megaSaleModel_ != null)
        {
            SCDeltaManager.sharedDeltaManager().removeObject(megaSaleModel_, sc_kObjectType.sc_kObjectTypeMegaSalePackModel);
        }
    }

    /// <summary>
    /// The item key "large_gem_icon" grants the offer's gem count and "2_2_1" grants its coin
    /// count. Any other key adds getItemsCount() of that item to storage.
    /// </summary>
    public void awardCustomPkgItemToUser()
    {
        if (buyingModel_ != null)
        {
            ELArray itemKeys = buyingModel_.getGetItemKeys();
            int keyCount = itemKeys.count();
            SCGameState.sharedGameState().stopPosting();
            for (int i = 0; i < keyCount; i++)
            {
                string itemKey = itemKeys.getStringValueAtIndex(i);

                if (itemKey == "large_gem_icon")
                {
                    SCMainController.sharedMainController().updateAndLogCurrency("", buyingModel_.getNumberOfGems(), kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "DAILYLOGIN", "");
                }
                else if (itemKey == "2_2_1")
                {
                    SCMainController.sharedMainController().updateAndLogCurrency("", buyingModel_.getNumberOfCoins(), kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "DAILYLOGIN", "");
                }
                else
                {
                    SCCentralStorageWrapper.sharedStorageWrapper().addItem(itemKey, buyingModel_.getItemsCount());
                }
            }
            SCControlLayer.sharedControlLayer().updatePlayerHud();
        }
        // Cleared even when there was no model, so each purchase awards at most once.
        buyingModel_ = null;
    }

    public void customItemPurchased()
    {
        awardCustomPkgItemToUser();
        SCGameState.sharedGameState().getPopUpManager().removeAllPopUps();
    }

    public void updateVersionNumber()
    {
        int versionNumber = ELUserDefaults.sharedInstance().getIntValue("offerV", 0);
        // Writes to user defaults only when the value actually changes.
        if (version != versionNumber)
        {
            ELUserDefaults.sharedInstance().setIntValue("offerV", version);
        }
    }

    public void setNotificationStatus()
    {
        int versionNumber = ELUserDefaults.sharedInstance().getIntValue("offerV", 0);
        // Shows the notification whenever the stored version differs from the server's. A missing
        // value reads as 0, so server version 3 shows it and server version 0 does not.
        showNotification = (version == versionNumber) ? false : true;
    }

    public void btnBuyOfferPressed()
    {
        // Starts the mega sale purchase only when a model exists.
        if (megaSaleModel_ != null)
        {
            purchaseMegaSalePack();
        }
    }

    /// <summary>
    /// Both success callbacks lead to customItemPurchased, which awards buyingModel_ and closes all
    /// pop-ups.
    /// </summary>
    public void inAppSuccessForIdentifier()
    {
        inAppPurchaseSuccessForIdentifier();
    }

    public void inAppFailedForIdentifier()
    {
    }

    public void inAppSuccessForIdentifierBeforeForcePost()
    {
        inAppPurchaseSuccessForIdentifier();
    }

    public void inAppPurchaseSuccessForIdentifier()
    {
        customItemPurchased();

    }

    public void inAppRestoreFailed()
    {
    }

    public void inAppRestoreSuccess()
    {
    }

}
