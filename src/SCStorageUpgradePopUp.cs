/*
 * Shows what a barn, silo or land expansion needs before it can be upgraded, and lets the player
 * buy missing items with gems. updateUiForStorageType keeps the object and its required-item map,
 * sets the title and, for barns and silos, the capacity bar; updateItems then works out each
 * required item's shortfall and price and fills up to three rows, enabling confirm only when
 * nothing is short. The three buy handlers each buy the shortfall of one row's item and rerun
 * updateItems, and confirmButtonPressed upgrades the storage or removes the expansion. getInstance
 * turns every row back on, so it has to run before updateUiForStorageType, whose rows hide
 * themselves once satisfied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SCStorageUpgradePopUp : SCBasePopUp {
    /// <summary>
    /// Set by the first instance to wake; later copies leave it pointing at the first.
    /// </summary>
    public static SCStorageUpgradePopUp instance;
    /// <summary>
    /// Key of the required-item image being touched; the touch handlers reset that image's scale
    /// and clear this.
    /// </summary>
    string selectImgKey;
    /// <summary>
    /// Required item key to count; row and buy-button positions follow the order of its keys.
    /// </summary>
    ELMap itemsInfo_;
    /// <summary>
    /// The object being upgraded; confirmButtonPressed reads its type to choose between a storage
    /// upgrade and removing an expansion.
    /// </summary>
    SCUIObject uiObj_;
    [SerializeField]
    Image ticke1_;
    [SerializeField]
    Image ticke2_;
    [SerializeField]
    Image ticke3_;
    [SerializeField]
    Image arrowIcon_;

    [SerializeField]
    Image item1Bar;
    [SerializeField]
    Image item2Bar;
    [SerializeField]
    Image item3Bar;
    [SerializeField]
    Button button1;
    [SerializeField]
    Button button2;
    [SerializeField]
    Button button3;

    [SerializeField]
    Button confirmButton;

    [SerializeField]
    Text pricelbl1_;
    [SerializeField]
    Text pricelbl2_;
    [SerializeField]
    Text pricelbl3_;

    [SerializeField]
    Text titleLabel_;

    [SerializeField]
    Image statusBar;
    [SerializeField]
    Text storageVal;
    [SerializeField]
    Text upgradeVal;
    [SerializeField]
    Image statusBarMid;
    [SerializeField]
    Text statusLabel;
    [SerializeField]
    Text storageLabel;
    [SerializeField]
    Text statusLeftLabel;

    [SerializeField]
    Image requiredItemImage1_;
    [SerializeField]
    Image requiredItemImage2_;
    [SerializeField]
    Image requiredItemImage3_;

    [SerializeField]
    Text requiredItemsCountLabel1_;
    [SerializeField]
    Text requiredItemsCountLabel2_;
    [SerializeField]
    Text requiredItemsCountLabel3_;

    [SerializeField]
    Text requiredItemsAvailableCountLabel1_;
    [SerializeField]
    Text requiredItemsAvailableCountLabel2_;
    [SerializeField]
    Text requiredItemsAvailableCountLabel3_;

    void Awake () {
        if (instance == null) {
            instance = this;
        }
    }

    /// <summary>
    /// Resets the labels, bars and buy buttons of the object it is called on, then returns the
    /// shared instance.
    /// </summary>
    public SCStorageUpgradePopUp getInstance () {
        storageLabel.text = ELLocaleManager.EL_LOCAL_VALUE ("STORAGE_LABEL");

        item1Bar.gameObject.SetActive (true);
        item2Bar.gameObject.SetActive (true);
        item3Bar.gameObject.SetActive (true);

        button1.gameObject.SetActive (true);
        button2.gameObject.SetActive (true);
        button3.gameObject.SetActive (true);

        return instance;
    }

    /// <summary>
    /// Updates the UI for storage type.
    /// </summary>
    /// <param name="uiObj">UI object.</param>
    /// <param name="itemsInfo">Items info.</param>
    public void updateUiForStorageType (SCUIObject uiObj, ELMap itemsInfo) {
        // A null object returns early, leaving the popup showing whatever it held before.
        if (uiObj == null)
            return;

        uiObj_ = uiObj;                    

        // A barn and a silo get their own titles; any other type, expansions included, gets the
        // expand-land title.
        switch (uiObj_.getObjectType ()) {
        case sc_kObjectType.sc_kObjectTypeDecorationBarn:
            titleLabel_.text = ELLocaleManager.EL_LOCAL_VALUE ("BARN_UPGRADE_UI_TITLE");
            break;
        case sc_kObjectType.sc_kObjectTypeDecorationStorage:
            titleLabel_.text = ELLocaleManager.EL_LOCAL_VALUE ("SILO_UPGRADE_UI_TITLE");
            break;
        default:
            titleLabel_.text = ELLocaleManager.EL_LOCAL_VALUE ("EXPAND_LAND_TITLE");
            break;
        }

        // Only barns and silos have a capacity to show. Expansions hide the capacity bar, its
        // values and the arrow, and a barn or silo shown later turns them on again.
        if (uiObj_.getObjectType () != sc_kObjectType.sc_kObjectTypeExpansion) {
            this.storageVal.enabled = true;
            this.upgradeVal.enabled = true;
            this.statusBar.gameObject.SetActive (true);
            this.arrowIcon_.enabled = true;
            SCStorageController storageCon = SCStorageController.sharedSCStorageController ();
            SCStoragePopUpInfo storagepopup = new SCStoragePopUpInfo ();
            // The info object is filled by the storage controller, then read for used, current and
            // upgraded capacity.
            storageCon.populateStorageInfo (storagepopup, uiObj_, true);

            int usedCap = storagepopup.getUsedCap ();
            int storageCap = storagepopup.getStorageCap ();
            int upgradeCap = storagepopup.getUpgradedCap ();

            updateProgressBar (usedCap, storageCap);
            updateProgressBarText (usedCap, storageCap);

            // storageVal shows the localized label with the current capacity, and upgradeVal the
            // capacity after the upgrade.
            storageVal.text = ELLocaleManager.EL_LOCAL_VALUE ("STORAGE_LABEL") + " : " + storageCap;
            upgradeVal.text = upgradeCap.ToString ();
        }
        else {
            this.storageVal.enabled = false;
            this.upgradeVal.enabled = false;
            this.statusBar.gameObject.SetActive (false);
            this.arrowIcon_.enabled = false;
        }
        // A null map keeps the map from an earlier call, so rows are rebuilt from that older data.
        if (itemsInfo != null) {
            itemsInfo_ = itemsInfo;
        }

        SoundManager.sharedSoundManager ().playButtonTapMusic ();
        updateItems ();
    }

    /// <summary>
    /// Updates the items.
    /// </summary>
    void updateItems () {
        // With no map or no keys nothing is touched, and the confirm button keeps its previous
        // state.
        if (itemsInfo_ == null)
            return;

        ELArray keysInfoInfo = itemsInfo_.getAllKeysN ();
        if (keysInfoInfo == null)
            return;

        SCCentralStorageWrapper wrapperInfo = SCCentralStorageWrapper.sharedStorageWrapper ();
        bool skipUpdateButton = true;
        // The loop index is also the row number, so a skipped key still takes its row; rows past
        // the third are not drawn but still count towards enabling confirm.
        for (int index = 0; index < keysInfoInfo.count (); index++) {
            string key = keysInfoInfo.getStringValueAtIndex (index);
            // The "expansion_key" entry is not an item and gets no row.
            if (key == "" || key.Equals ("expansion_key"))
                continue;

            int requiredCount = itemsInfo_.getIntValueForKey (key);
            if (requiredCount <= 0)
                continue;

            int availableCount = wrapperInfo.getCountForKey (key);
            // Negative when the player holds more than needed; for example 5 required and 7 held
            // gives -2, which updateItemsForIndex treats as satisfied.
            int itemMissingCount = requiredCount - availableCount;
            // Confirm is enabled only if no counted key is short; a map with no counted keys
            // leaves it enabled.
            if (itemMissingCount > 0 && skipUpdateButton)
                skipUpdateButton = false;

            // The key must name an SCVGObstacleProduct, as the cast here requires.
            SCVGObstacleProduct objInfo = (SCVGObstacleProduct)VGObject.getObjectForKey (key);
            string imgPath = SCUtil.getThumnailImagePath (key);

            kGPremiumItemType currencyType = SCUtil.getBuyCurrencyType (objInfo);
            // Price is shortfall times the unit price of the item's buy currency, for example 3
            // missing at 4 each gives 12.
            int itemCost = itemMissingCount * objInfo.getBuyBucketForCurrency ((int)currencyType).getValue ();

            updateItemsForIndex (index, itemMissingCount, itemCost, requiredCount, availableCount, imgPath);
        }
        // Enables confirm when nothing is short and disables it otherwise.
        if (skipUpdateButton)
            confirmButton.interactable = true;
        else
            confirmButton.interactable = false;
    }

    /// <summary>
    /// Updates the items for index.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <param name="missItmCount">Miss itm count.</param>
    /// <param name="itmCost">Itm cost.</param>
    /// <param name="reqItmCount">Req itm count.</param>
    /// <param name="availableItmCount">Available itm count.</param>
    /// <param name="imgPath">Image path.</param>
    void updateItemsForIndex (int index, int missItmCount, int itmCost, int reqItmCount, int availableItmCount, string imgPath) {
        // Indexes 0 to 2 fill the three rows; any other index changes nothing.
        switch (index) {
        case 0:
            // A short item shows its price in place of the tick and turns its held count red.
            if (missItmCount > 0) {
                this.pricelbl1_.enabled = true;
                this.ticke1_.enabled = false;
                this.pricelbl1_.text = itmCost.ToString ();
                this.requiredItemsAvailableCountLabel1_.color = Color.red;
            }
            else {
                // A satisfied row hides its buy button and bar, shows the tick and paints the held
                // count in a fixed non-red colour; only getInstance turns the button and bar back
                // on.
                button1.gameObject.SetActive (false);
                item1Bar.gameObject.SetActive (false);
                this.ticke1_.enabled = true;
                this.requiredItemsAvailableCountLabel1_.color = new Color (149f / 255f, 108f / 255f, 4f / 255f, 255f / 255f);
            }
            this.requiredItemImage1_.sprite = SCUtil.LoadSprite (imgPath);
            // The row reads as held count followed by "/required", for example "2" then "/5".
            this.requiredItemsCountLabel1_.text = "/" + reqItmCount;
            this.requiredItemsAvailableCountLabel1_.text = availableItmCount.ToString ();
            break;
        case 1:
            if (missItmCount > 0) {
                this.pricelbl2_.enabled = true;
                this.ticke2_.enabled = false;
                this.pricelbl2_.text = itmCost.ToString ();
                this.requiredItemsAvailableCountLabel2_.color = Color.red;
            }
            else {
                button2.gameObject.SetActive (false);
                item2Bar.gameObject.SetActive (false);
                this.ticke2_.enabled = true;
                this.requiredItemsAvailableCountLabel2_.color = new Color (149f / 255f, 108f / 255f, 4f / 255f, 255f / 255f);
            }
            this.requiredItemImage2_.sprite = SCUtil.LoadSprite (imgPath);
            this.requiredItemsCountLabel2_.text = "/" + reqItmCount;
            this.requiredItemsAvailableCountLabel2_.text = availableItmCount.ToString ();
            break;
        case 2:
            if (missItmCount > 0) {
                this.pricelbl3_.enabled = true;
                this.ticke3_.enabled = false;
                this.pricelbl3_.text = itmCost.ToString ();
                this.requiredItemsAvailableCountLabel3_.color = Color.red;
            }
            else {
                button3.gameObject.SetActive (false);
                item3Bar.gameObject.SetActive (false);
                this.ticke3_.enabled = true;
                this.requiredItemsAvailableCountLabel3_.color = new Color (149f / 255f, 108f / 255f, 4f / 255f, 255f / 255f);
            }
            this.requiredItemImage3_.sprite = SCUtil.LoadSprite (imgPath);
            this.requiredItemsCountLabel3_.text = "/" + reqItmCount;
            this.requiredItemsAvailableCountLabel3_.text = availableItmCount.ToString ();
            break;
        }
    }

    #region Button Events
    /// <summary>
    /// Closes the button pressed.
    /// </summary>
    public void closeButtonPressed () {
        SoundManager.sharedSoundManager ().playCancelEffect ();
        SCGameState.sharedGameState ().getPopUpManager ().removeCurrentPopUp ();
    }

    /// <summary>
    /// Confirms the button pressed.
    /// </summary>
    public void confirmButtonPressed () {
        // Stays false for expansions, so the tap sound always plays for them.
        bool isStorageUpgrade = false;
        if (uiObj_.getObjectType () != sc_kObjectType.sc_kObjectTypeExpansion) {
            // The storage type is taken from the object type: a silo maps to storage, anything
            // else here to barn.
            kGStorageType storageType = uiObj_.getObjectType () == sc_kObjectType.sc_kObjectTypeDecorationStorage ?
                    kGStorageType.kGStorageTypeStorage : kGStorageType.kGStorageTypeBarn;

            // The upgrade runs before this popup is removed, and the confirm popup is added only
            // if the manager allows another popup.
            isStorageUpgrade = SCMainController.sharedMainController ().upgradeStorage (uiObj_);

            SCGameState.sharedGameState ().getPopUpManager ().removeCurrentPopUp ();
            SCUpgradeStorageConfirm confrmStoragePopup = SCUpgradeStorageConfirm.Instance.getInstance (storageType);
            if (SCGameState.sharedGameState ().getPopUpManager ().canAdd ())
                SCGameState.sharedGameState ().getPopUpManager ().addAndShowPopUp (confrmStoragePopup);               
        }
        else {
            ((SCUIExpansion)uiObj_).removeExpansion ();
            SCGameState.sharedGameState ().getPopUpManager ().removeCurrentPopUp ();
        }
        // The tap sound plays only when the upgrade call did not report an upgrade.
        if (!isStorageUpgrade)
            SoundManager.sharedSoundManager ().playButtonTapMusic ();
    }

    /// <summary>
    /// Increases the price button 1pressed.
    /// </summary>
    public void increasePriceButton1pressed () {
        // Row one buys the key at index 0, the same index updateItems used to draw that row.
        if (itemsInfo_ == null)
            return;
        ELArray keysInfoInfo = itemsInfo_.getAllKeysN ();
        if (keysInfoInfo == null)
            return;
        string keyInfo = keysInfoInfo.getStringValueAtIndex (0);
        if (keyInfo == "")
            return;

        int reqVal = itemsInfo_.getIntValueForKey (keyInfo);
        if (reqVal <= 0)
            return;

        // Shortfall is worked out again from the current storage count, not taken from what the
        // row shows.
        int available = SCCentralStorageWrapper.sharedStorageWrapper ().getCountForKey (keyInfo);
        int itemMissingCount = reqVal - available;

        if (itemMissingCount > 0) {
            SCVGObstacleProduct objInfo = (SCVGObstacleProduct)VGObject.getObjectForKey (keyInfo);
            kGPremiumItemType currencyType = SCUtil.getBuyCurrencyType (objInfo);
            // Same price formula as updateItems, so the charge matches the price shown in the row.
            int itemCost = itemMissingCount * objInfo.getBuyBucketForCurrency ((int)currencyType).getValue ();

            SCResourceChecker resChk = new SCResourceChecker (null);
            // Affordability is checked in gems, and when it fails nothing is bought or charged.
            if (resChk.canPurchaseItemWithPrice (itemCost, kGPremiumItemType.kItemGem)) {
                // Posting is stopped around the item grant and the gem charge and resumed after
                // the logs are written.
                SCGameState.sharedGameState ().stopPosting ();
                // The missing items are added first, then the gems are charged under a name built
                // from the item name.
                SCCentralStorageWrapper.sharedStorageWrapper ().addItem (keyInfo, itemMissingCount);
                string itemName = "STORAGEUPGRADE-" + VGObject.getObjectForKey (keyInfo).getName () + "-BUY";
                resChk.performPurchaseActionWithPrice ("", itemCost, kGPremiumItemType.kItemGem, itemName);
                // Android devices also send the bought count and the negative gem amount to
                // GameOfWhales; CustomLogs gets the same data on every platform.
                if(Constants.IsAndroidDevice()){
                    Dictionary<string,long> data = new Dictionary<string, long> (){
                        { itemName , itemMissingCount },
                        { kGPremiumItemType.kItemGem.ToString() , -(itemCost) }
                    };
                    GameOfWhales.Converting(data,"Storage Upgrade");
                }
                CustomLogs.instance.logEvent(new Dictionary<string,long> (){
                    { itemName , itemMissingCount },
                    { kGPremiumItemType.kItemGem.ToString() , -(itemCost) }
                },"Storage Upgrade");
                SCGameState.sharedGameState ().resumePosting ();
                // Rows are redrawn, so a row that is now covered hides its button and confirm may
                // become enabled.
                updateItems ();
            }
            // This sound plays whether or not the purchase went through.
            SoundManager.sharedSoundManager ().playSpeedUpEffect ();
        }
        else {
            // Nothing is short for this item, so its buy button and bar are hidden.
            this.button1.gameObject.SetActive (false);
            this.item1Bar.gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// Increases the price button2pressed.
    /// </summary>
    public void increasePriceButton2pressed () {
        if (itemsInfo_ == null)
            return;
        ELArray keysInfoInfo = itemsInfo_.getAllKeysN ();
        if (keysInfoInfo == null)
            return;
        // Needs at least two keys before reading index 1; otherwise the same flow as the first
        // button for the second row.
        if (keysInfoInfo.count () < 2)
            return;
        string keyInfo = keysInfoInfo.getStringValueAtIndex (1);
        if (keyInfo == "")
            return;

        int reqVal = itemsInfo_.getIntValueForKey (keyInfo);
        if (reqVal <= 0)
            return;

        int available = SCCentralStorageWrapper.sharedStorageWrapper ().getCountForKey (keyInfo);
        int itemMissingCount = reqVal - available;

        if (itemMissingCount > 0) {
            SCVGObstacleProduct objInfo = (SCVGObstacleProduct)VGObject.getObjectForKey (keyInfo);
            kGPremiumItemType currencyType = SCUtil.getBuyCurrencyType (objInfo);
            int itemCost = itemMissingCount * objInfo.getBuyBucketForCurrency ((int)currencyType).getValue ();

            SCResourceChecker resChk = new SCResourceChecker (null);
            if (resChk.canPurchaseItemWithPrice (itemCost, kGPremiumItemType.kItemGem)) {
                SCGameState.sharedGameState ().stopPosting ();
                SCCentralStorageWrapper.sharedStorageWrapper ().addItem (keyInfo, itemMissingCount);
                string itemName = "STORAGEUPGRADE-" + VGObject.getObjectForKey (keyInfo).getName () + "-BUY";
                resChk.performPurchaseActionWithPrice ("", itemCost, kGPremiumItemType.kItemGem, itemName);
                if(Constants.IsAndroidDevice()){
                    Dictionary<string,long> data = new Dictionary<string, long> (){
                        { itemName , itemMissingCount },
                        { kGPremiumItemType.kItemGem.ToString() , -(itemCost) }
                    };
                    GameOfWhales.Converting(data,"Storage Upgrade");
                }
                CustomLogs.instance.logEvent(new Dictionary<string,long> (){
                    { itemName , itemMissingCount },
                    { kGPremiumItemType.kItemGem.ToString() , -(itemCost) }
                },"Storage Upgrade");
                SCGameState.sharedGameState ().resumePosting ();
                updateItems ();
            }
            SoundManager.sharedSoundManager ().playSpeedUpEffect ();
        }
        else {
            this.button2.gameObject.SetActive (false);
            this.item2Bar.gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// Increases the price button3pressed.
    /// </summary>
    public void increasePriceButton3pressed () {
        {
            if (itemsInfo_ == null)
                return;
            ELArray keysInfoInfo = itemsInfo_.getAllKeysN ();
            if (keysInfoInfo == null)
                return;
            // Needs at least three keys before reading index 2; otherwise the same flow for the
            // third row.
            if (keysInfoInfo.count () < 3)
                return;
            string keyInfo = keysInfoInfo.getStringValueAtIndex (2);
            if (keyInfo == "")
                return;

            int reqVal = itemsInfo_.getIntValueForKey (keyInfo);
            if (reqVal <= 0)
                return;

            int available = SCCentralStorageWrapper.sharedStorageWrapper ().getCountForKey (keyInfo);
            int itemMissingCount = reqVal - available;

            if (itemMissingCount > 0) {
                SCVGObstacleProduct objInfo = (SCVGObstacleProduct)VGObject.getObjectForKey (keyInfo);
                kGPremiumItemType currencyType = SCUtil.getBuyCurrencyType (objInfo);
                int itemCost = itemMissingCount * objInfo.getBuyBucketForCurrency ((int)currencyType).getValue ();

                SCResourceChecker resChk = new SCResourceChecker (null);
                if (resChk.canPurchaseItemWithPrice (itemCost, kGPremiumItemType.kItemGem)) {
                    SCGameState.sharedGameState ().stopPosting ();
                    SCCentralStorageWrapper.sharedStorageWrapper ().addItem (keyInfo, itemMissingCount);
                    string itemName = "STORAGEUPGRADE-" + VGObject.getObjectForKey (keyInfo).getName () + "-BUY";
                    resChk.performPurchaseActionWithPrice ("", itemCost, kGPremiumItemType.kItemGem, itemName);
                    if(Constants.IsAndroidDevice()){
                        Dictionary<string,long> data = new Dictionary<string, long> (){
                            { itemName , itemMissingCount },
                            { kGPremiumItemType.kItemGem.ToString() , -(itemCost) }
                        };
                        GameOfWhales.Converting(data,"Storage Upgrade");
                    }
                    CustomLogs.instance.logEvent(new Dictionary<string,long> (){
                        { itemName , itemMissingCount },
                        { kGPremiumItemType.kItemGem.ToString() , -(itemCost) }
                    },"Storage Upgrade");
                    SCGameState.sharedGameState ().resumePosting ();
                    updateItems ();
                }
                SoundManager.sharedSoundManager ().playSpeedUpEffect ();
            }
            else {
                this.button3.gameObject.SetActive (false);
                this.item3Bar.gameObject.SetActive (false);
            }
        }
    }
    #endregion

    #region Query
    /// <summary>
    /// Updates the progress bar.
    /// </summary>
    /// <param name="currentCapacity">Current capacity.</param>
    /// <param name="totalCapacity">Total capacity.</param>
    void updateProgressBar (int currentCapacity, int totalCapacity) {
        // Fill is used divided by total; for example 30 of 50 gives a unit of 0.02 and a fill of
        // 0.6.
        float unit = 1.0f / totalCapacity;
        // Fill is 0 below 1 used; if used is above total no branch runs and the bar keeps its old
        // fill.
        if (currentCapacity < 1) {
            statusBarMid.fillAmount = 0;
        }
        else if (currentCapacity > 0 && currentCapacity < totalCapacity) {
            statusBarMid.fillAmount = currentCapacity * unit;
        }
        else if (currentCapacity == totalCapacity) {
            statusBarMid.fillAmount = currentCapacity * unit;
        }
    }

    /// <summary>
    /// Updates the progress bar text.
    /// </summary>
    /// <param name="currentCapacity">Current capacity.</param>
    /// <param name="totalCapacity">Total capacity.</param>
    void updateProgressBarText (int currentCapacity, int totalCapacity) {
        string currentCapacityStr = currentCapacity.ToString ();
        string totalCapacityStr = "/" + totalCapacity.ToString ();
        statusLeftLabel.text = currentCapacityStr;
        // The used count turns red within two of capacity: with a total of 50, 48 gives 50, which
        // is at least 50, so red; 47 gives 49 and takes statusLabel's colour.
        if (currentCapacity + 2 >= totalCapacity)
            statusLeftLabel.color = new Color (255, 0, 0);
        else
            statusLeftLabel.color = statusLabel.color;
        // statusLabel shows "/total" to the right of the used count in statusLeftLabel.
        statusLabel.text = totalCapacityStr;
    }
    #endregion

    #region Touch Event Handler
    /// <summary>
    /// Always claims the touch.
    /// </summary>
    bool ccTouchBegan () {
        return true;
    }

    void ccTouchEnded () {
        // Finds the row whose key matches selectImgKey, resets that image to normal scale and
        // clears the key; the scan stops at the first empty key.
        if (itemsInfo_ == null)
            return;
        ELArray keysInfoInfo = itemsInfo_.getAllKeysN ();
        if (keysInfoInfo == null)
            return;
        for (int index = 0; index < keysInfoInfo.count (); index++) {
            string keyImgInfo = keysInfoInfo.getStringValueAtIndex (index);
            if (keyImgInfo == "")
                break;
            else if (selectImgKey == keyImgInfo) {
                switch (index) {
                case 0:
                    requiredItemImage1_.transform.localScale = Vector3.one;
                    break;
                case 1:
                    requiredItemImage2_.transform.localScale = Vector3.one;
                    break;
                case 2:
                    requiredItemImage3_.transform.localScale = Vector3.one;
                    break;
                }
                selectImgKey = "";
                break; // items image found.
            }
        }
        // The information box is hidden even when no row matched.
        SCControlLayer.sharedControlLayer (true).hideInformationBox ();
    }

    /// <summary>
    /// Same as touch end: resets the touched image's scale, clears the key and hides the
    /// information box.
    /// </summary>
    void ccTouchCancelled () {
        if (itemsInfo_ == null)
            return;
        ELArray keysInfoInfo = itemsInfo_.getAllKeysN ();
        if (keysInfoInfo == null)
            return;
        for (int index = 0; index < keysInfoInfo.count (); index++) {
            string keyImgInfo = keysInfoInfo.getStringValueAtIndex (index);
            if (keyImgInfo == "")
                break;
            else if (selectImgKey == keyImgInfo) {
                switch (index) {
                case 0:
                    requiredItemImage1_.transform.localScale = Vector3.one;
                    break;
                case 1:
                    requiredItemImage2_.transform.localScale = Vector3.one;
                    break;
                case 2:
                    requiredItemImage3_.transform.localScale = Vector3.one;
                    break;
                }
                selectImgKey = "";
                break; // items image found.
            }
        }
        SCControlLayer.sharedControlLayer (true).hideInformationBox ();
    }
    #endregion
}
