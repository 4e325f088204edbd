using System;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up listing a barn's or silo's stored items three per row, with a fill bar of used against
/// total capacity and an upgrade entry point; it also acts as the scroller's data source.
/// </summary>
public class SCStoragePopUp : SCBasePopUp, IEnhancedScrollerDelegate, SCItemSaleDelegate {
    public static SCStoragePopUp Instance;

    [SerializeField]
    private Image timerBar;
    [SerializeField]
    private Image statusBar;
    [SerializeField]
    private Text titleLabel;
    [SerializeField]
    private Text statusLabel;
    [SerializeField]
    private Text noItemLabel;
    [SerializeField]
    private Text upgradeLabel;
    [SerializeField]
    private Text storageLabel;
    [SerializeField]
    private Button upgradeButton;
    [SerializeField]
    private Text noUpgradeLabel;
    [SerializeField]
    private Text statusLeftLabel;
    [SerializeField]
    private Image backgroundSprite_;
    [SerializeField]
    private Image statusBarMid;
    public SCStorageCell cellViewPrefab;

    SCStoragePopUpInfo info;
    ELArray storageItems;
    kGStorageType storageType_;
    public EnhancedScroller scroller;
    SCStorageCell selectedCell;
    SCItemSaleLayer saleLayer;

    void Awake() {
        // First instance wins; later copies keep running but are never reachable through Instance.
        if (SCStoragePopUp.Instance == null) {
            SCStoragePopUp.Instance = this;
        }
        // The scroller asks this object for row count, row size and row views, so the delegate
        // must be set before it first reloads.
        scroller.Delegate = this;
    }

    /// <summary>
    /// Rebuilds the item list before storing the new storage type, so initViewFor gets the type as
    /// a parameter rather than reading storageType_.
    /// </summary>
    public SCStoragePopUp getInstance(kGStorageType storageType, bool playeSound) {
        initViewFor(storageType);
        this.storageType_ = storageType;
        if (playeSound) {
            SoundManager.sharedSoundManager().playButtonTapMusic();
        }
        // Runs after storageType_ is set, since updatePanel looks the storage object up by that
        // field.
        this.updatePanel();
        return this;
    }

    void initViewFor(kGStorageType storageType) {
        // Clears the previous list only when it has entries; a null or empty list is left alone
        // and then replaced below.
        int size = storageItems != null ? storageItems.count() : 0;
        if (size > 0) {
            storageItems.emptyVector();
        }
        upgradeLabel.text = ELLocaleManager.EL_LOCAL_VALUE("UPGRADE_LABEL");
        storageLabel.text = ELLocaleManager.EL_LOCAL_VALUE("STORAGE_LABEL");
        noItemLabel.text = ELLocaleManager.EL_LOCAL_VALUE("NO_ITEM_AVAILABLE");
        noUpgradeLabel.text = ELLocaleManager.EL_LOCAL_VALUE("NO_MORE_UPGARDE_AVAILABLE");

        // Any type other than kStorageBarn is treated as the silo.
        if (storageType == kGStorageType.kStorageBarn) {
            titleLabel.text = ELLocaleManager.EL_LOCAL_VALUE("BARN_UI_TITLE");
            storageItems = SCBarnManager.sharedBarnManager().getAllStorageItemsForStorageIdR("3");
        } else {
            titleLabel.text = ELLocaleManager.EL_LOCAL_VALUE("SILO_UI_TITLE");
            storageItems = SCStorageManager.sharedStorageManager().getAllStorageItemsForStorageIdR("2");
        }

        createTableView();
    }

    void createTableView() {
        bool enable = false;
        int size = storageItems != null ? storageItems.count() : 0;
        // The "no item" label shows only when the list is null or empty.
        if (size <= 0) {
            enable = true;
        }

        // turn on or off indicator
        noItemLabel.enabled = enable;
    }

    /// <summary>
    /// Only the Button component and label are disabled, so the button's image stays visible.
    /// </summary>
    void hideUpgradeButton() {
        upgradeButton.enabled = false;
        upgradeLabel.enabled = false;
    }

    void showNoUpgradeAvailable() {
        string msg = ELLocaleManager.EL_LOCAL_VALUE(Constants.LOCALIZE_KEY_NO_MORE_UPGRADE_AVAILABLE);
        noUpgradeLabel.text = msg;
        noUpgradeLabel.enabled = true;
    }

    /// <summary>
    /// Fill amount is currentCapacity / totalCapacity, e.g. 30 of 50 gives 0.6. A total of 0 makes
    /// the ratio infinite in float, without an exception. When current exceeds total, no branch
    /// matches and the previous fill amount stays.
    /// </summary>
    void updateProgressBar(int currentCapacity, int totalCapacity) {
        float displayRatio = 1.0f / totalCapacity;
        if (currentCapacity < 1) {
            statusBarMid.fillAmount = 0;
        } else if (currentCapacity > 0 && currentCapacity < totalCapacity) {
            statusBarMid.fillAmount = currentCapacity * displayRatio;

        } else if (currentCapacity == totalCapacity) {
            statusBarMid.fillAmount = currentCapacity * displayRatio;
        }
    }

    /// <summary>
    /// Split over two labels, e.g. 30 and 50 show as "30" and "/50".
    /// </summary>
    public void updateProgressBarText(int currentCapacity, int totalCapacity) {
        string currentText = currentCapacity.ToString();
        string totalText = "/" + totalCapacity.ToString();

        statusLeftLabel.text = currentText;
        statusLabel.text = totalText;
    }

    public void updatePanel() {
        SCStorageController controller = SCStorageController.sharedSCStorageController();
        SCUIObject storage = controller.getStorageUIObject(storageType_);
        // With no storage object for the current type, bar, text and upgrade state keep their
        // previous values.
        if (storage == null) {
            return;
        }

        // One info object is reused and refilled on every refresh.
        if (info == null) {
            info = new SCStoragePopUpInfo();
        }
        controller.populateStorageInfo(info, storage, false);
        // used cap
        int used = info.getUsedCap();
        // max used cap (storage capacity)
        int total = info.getStorageCap();
        bool nextLevelExist = info.isNextLevelExist();

        updateProgressBar(used, total);
        updateProgressBarText(used, total);

        // The button is hidden at the top level and shown again when a next level exists.
        if (nextLevelExist == false) {
            showNoUpgradeAvailable();
            hideUpgradeButton();
        } else {
            noUpgradeLabel.enabled = false;
            upgradeButton.enabled = true;
            upgradeLabel.enabled = true;
        }
    }

    /// <summary>
    /// Releases the highlighted cell before closing so its icon is not left scaled up.
    /// </summary>
    public void closeButtonPressed() {
        if (selectedCell) {
            selectedCell.cellIconScaleUp(false);
            selectedCell = null;
        }
        SCControlLayer.sharedControlLayer().hideInformationBox(false);
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
        SCMainController.sharedMainController().removeAttributeWindow(false);
        SCMainController.sharedMainController().selectedObject_ = null;
        SoundManager.sharedSoundManager().playCancelEffect();
    }

    public void upgradeButtonPressed() {
        SCStorageController controller = SCStorageController.sharedSCStorageController();
        SCUIObject storage = controller.getStorageUIObject(storageType_);
        if (storage == null) {
            return;
        }

        // A fresh info object is used here so the upgrade pop-up gets its own upgrade item map,
        // separate from the cached info.
        SCStoragePopUpInfo info_ = new SCStoragePopUpInfo();
        controller.populateStorageInfo(info_, storage, false);

        // The current pop-up is removed before the upgrade one is added; if canAdd is false,
        // neither pop-up is left showing.
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
        SCStorageUpgradePopUp upgradePopUp = SCStorageUpgradePopUp.instance. getInstance();
        upgradePopUp.updateUiForStorageType(storage, info_.getUpgradeItemsMap());
        SCPopUpManager pm = SCGameState.sharedGameState().getPopUpManager();
        if (pm.canAdd()) {
            pm.addAndShowPopUp(upgradePopUp);
        }
        SCMainController.sharedMainController().selectedObject_ = null;
    }

    void ccTouchEnded() {
        if (selectedCell != null) {
            selectedCell.cellIconScaleUp(false);
            selectedCell = null;
        }
        SCControlLayer.sharedControlLayer().hideInformationBox(false);
    }

    void ccTouchCancelled() {
        if (selectedCell != null) {
            selectedCell.cellIconScaleUp(false);
            selectedCell = null;
        }
        SCControlLayer.sharedControlLayer().hideInformationBox(false);
    }

    public void onHideAlert() {
        if (saleLayer) {
            saleLayer = null;
        }
    }

    /// <summary>
    /// Refreshes counts first, then rebuilds the list, since a sale changes both.
    /// </summary>
    public void onSellButtonPressed() {
        updatePanel();
        initViewFor(storageType_);
        onHideAlert();
    }

#region EnhancedScroller Handlers
    /// <summary>
    /// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
    /// </summary>
    /// <param name="scroller">The scroller that is requesting the data size</param>
    /// <returns>The number of cells</returns>
    public int GetNumberOfCells(EnhancedScroller scroller) {
        int size = storageItems != null ? storageItems.count() : 0;

        // One row per three items, rounded up: 7 items give 3 rows, 0 items give 0 rows.
        return (int)Mathf.Ceil(size / 3f);

    }

    /// <summary>
    /// This tells the scroller what the size of a given cell will be. Cells can be any size and do not need
    /// to all be uniform. It uses this data when scrolling and calculating what cell view to display for a given
    /// scroll position.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell size</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <returns>The size of the cell</returns>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
        // Every row has the same fixed height.
        return 360f;
    }

    /// <summary>
    /// Gets a reference to the cell that the scroller will use.
    /// </summary>
    /// <param name="scroller">The scroller requesting the cell</param>
    /// <param name="dataIndex">The index of the data that the scroller is requesting</param>
    /// <param name="cellIndex">The index of the list. This will likely be different from the dataIndex if the scroller is looping</param>
    /// <returns>The cell for the scroller to use</returns>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
        // Row index is cellIndex, not dataIndex, so both must match, which holds while the
        // scroller is not looping.
        int idx = cellIndex;
        SCStorageCell cell = scroller.GetCellView(cellViewPrefab) as SCStorageCell;

        cell.name = "Cell " + dataIndex.ToString();
        const int COLUMN_COUNT = 3;
        int size = storageItems.count();
        int rows_toal_count = Mathf.CeilToInt((float)size / COLUMN_COUNT);
        // Pad is how many slots the last row is short: 7 items leave remainder 1, so pad 2 and the
        // last row holds one item; 8 items give pad 1 and two items.
        int remainder = size % COLUMN_COUNT;
        int pad = 0;
        if (remainder != 0) {
            pad = 3-remainder;
        }

        // check which column it is

        SCStorageItemModel storageItem1 = (SCStorageItemModel)storageItems.getValueAtIndex((idx * COLUMN_COUNT) + 0);

        SCStorageItemModel storageItem2 ;
        SCStorageItemModel storageItem3 ;

        // TWO COLUMN
        if (pad == 1 && idx == rows_toal_count - 1) {
            storageItem2 = (SCStorageItemModel)storageItems.getValueAtIndex((idx * COLUMN_COUNT) + 1);
            storageItem3 = null;
        }
            // ONE COLUMN
        else if (pad == 2 && idx == rows_toal_count - 1) {
            storageItem2 = null;
            storageItem3 = null;
        }
        else {
            storageItem2 = (SCStorageItemModel)storageItems.getValueAtIndex((idx * COLUMN_COUNT) + 1);
            storageItem3 = (SCStorageItemModel)storageItems.getValueAtIndex((idx * COLUMN_COUNT) + 2);
        }
        cell.updateCell(storageItem1, storageItem2, storageItem3);

        return cell;
    }

#endregion
}
