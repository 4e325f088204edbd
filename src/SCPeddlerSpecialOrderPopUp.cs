/*
 * Presents the peddler's special-order popup. It shows a two-column scrolling list of barn or silo
 * storage items. The player picks one item and pays for it, either with a free special order or
 * with gems. SCPeddlerSpecialOrderPopUp loads the items for the selected tab and serves them to
 * the EnhancedScroller as rows of two. Each SCPeddlerSpecialOrderCell shows its pair and, when
 * tapped, reports the chosen item to setSelectedItemIcon through the main controller's popup
 * reference. A purchase hides the background and stops posting; removePopUp later sees that hidden
 * background and a stored meta id, completes the trade with the peddler and resumes posting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// One scroller row holding up to two items; it keeps the models it was last given so the press
/// handlers can report their meta ids.
/// </summary>
public class  SCPeddlerSpecialOrderCell : EnhancedScrollerCellView
{
    [SerializeField]
    private Image rightMenuItem_;
    [SerializeField]
    private Image leftMenuItem_;
    [SerializeField]
    private Text leftItemCountLbl_;
    private SCStorageItemModel leftItem_;
    private SCStorageItemModel rightItem_;
    [SerializeField]
    private Text rightItemCountLbl_;

    public  void updateCell(SCStorageItemModel leftItem, SCStorageItemModel rightItem)
    {
        leftItem_ = leftItem;
        // Counts are shown as plain numbers; an empty thumbnail path leaves the left image with
        // whatever sprite it already had.
        leftItemCountLbl_.text = "" + leftItem_.getCount();
        string filePath = SCUtil.getThumnailImagePath(leftItem_.getMetaId());
        if (filePath != "")
        {
            leftMenuItem_.sprite = SCUtil.LoadSprite(filePath);
        }
        // A null right item comes from the last row when the list has an odd count; the right
        // image and count are then hidden, not cleared.
        if (rightItem != null)
        {
            rightItem_ = rightItem;
            rightItemCountLbl_.text = "" + rightItem_.getCount();
		    filePath = "";
		    filePath = SCUtil.getThumnailImagePath(rightItem_.getMetaId());
		    if (filePath != "")
		    {
			    rightMenuItem_.sprite = SCUtil.LoadSprite(filePath);
			    // The right side is re-enabled here because a recycled cell may have hidden it on
			    // an earlier odd last row; with an empty path it keeps its previous state.
			    rightMenuItem_.enabled = true;
			    rightItemCountLbl_.enabled = true;
		    }
        }
        else
        {
            rightMenuItem_.enabled = false;
            rightItemCountLbl_.enabled = false;
        }
    }

    public void setParentRef(SCPeddlerSpecialOrderPopUp parentRef)
    {
    }

    #region local delegate methods

    /// <summary>
    /// Sends the left item's thumbnail path and meta id to the popup, which shows the item in its
    /// speech bubbles and enables the purchase button.
    /// </summary>
    public void leftItemPressed()
    {
		string filePath = SCUtil.getThumnailImagePath(leftItem_.getMetaId());
		SCMainController.sharedMainController(true).sCPeddlerSpecialOrderPopUp.setSelectedItemIcon(filePath, leftItem_.getMetaId());
    }
    public void rightItemPressed()
    {
		string filePath = SCUtil.getThumnailImagePath(rightItem_.getMetaId());
		SCMainController.sharedMainController(true).sCPeddlerSpecialOrderPopUp.setSelectedItemIcon(filePath, rightItem_.getMetaId());
    }
    #endregion
}


/// <summary>
/// Holds the selected tab, the loaded item list and the chosen meta id, and acts as the scroller's
/// data source; the last awakened object is kept as a static instance for lookups.
/// </summary>
public class SCPeddlerSpecialOrderPopUp : SCBasePopUp, IEnhancedScrollerDelegate
{
    private const string BARN_CATEGORIES = "[{\"store_key\":3,\"category_key\":1},{\"store_key\":3,\"category_key\":4},{\"store_key\":3,\"category_key\":5},{\"store_key\":3,\"category_key\":6}]";
    private const string SILO_CATEGORIES = "[{\"store_key\":3,\"category_key\":2},{\"store_key\":3,\"category_key\":3}]";
    
    private static SCPeddlerSpecialOrderPopUp instance;
    private SCSpecialPeddlerDelegate delegate_;
    private string metaId_;
    private int itemsArrayCount_ = 0;


    private kGStorageType selectedTab_;

    [SerializeField]
    private Text descriptionLbl_;
    [SerializeField]
    private Text buttonTextLbl_;
    [SerializeField]
    private Text priceLabel_;
    [SerializeField]
    private Text popUpTitleLbl_;
    [SerializeField]
    private Text dialoglbl_;
    [SerializeField]
    private Image priceIcon_;
    [SerializeField]
    private Image bubblesIcon_;
    [SerializeField]
    private Image bubbleItem_;
    [SerializeField]
    private Image bubbleItemToBuy_;
    [SerializeField]
    private Image itemReqToBuy_;
    [SerializeField]
    private Image freeIcon_;
    [SerializeField]
    private Text freeTextLable_;
    [SerializeField]
    private Image bgSprite_;
    [SerializeField]
    private Text selctFromlistTxt_;
    

    [SerializeField]
    private SCPeddlerSpecialOrderCell cellViewPrefab;
    [SerializeField]
    private EnhancedScroller scroller;
    private ELArray itemsArray_;

    [SerializeField]
    private GameObject siloMenuItem_;
    [SerializeField]
    private GameObject barnMenuItem_;
    [SerializeField]
    private GameObject closeMenuItem_;
    [SerializeField]
    private GameObject purchaseMenuItem_;

    [SerializeField]
    private GameObject racoon_;
    [SerializeField]
    private GameObject racoonDiag_;

    protected SCWalkAnimationUI walkAnimation = null;

    #region Methods

    /// <summary>
    /// Registers this object as both the static instance and the scroller's delegate, so the
    /// scroller's row queries reach GetNumberOfCells, GetCellViewSize and GetCellView below.
    /// </summary>
    void Awake()
    {
        instance = this;
        scroller.Delegate = instance;
    }

    public static SCPeddlerSpecialOrderPopUp getInstance()
    {
        return instance;
    }


    /// <summary>
    /// Sets the localized texts, builds the initial barn view, then puts the peddler character into
    /// its idle animation with random idle playback enabled.
    /// </summary>
    public  void init()
    {
        popUpTitleLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDLER_SPECIAL_ORDER);
        buttonTextLbl_.text =  ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDLER_PURCHASE_BUTTON_TEXT);
        descriptionLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDLER_DESCRIPTION_TEXT);
        dialoglbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDLER_BACK_TEXT);
        freeTextLable_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDLER_FREE_TEXT);
        instance.createView();
		SCPeddlerUI peddlerUI_ = SCPeddlerManager.getInstance().getPeddler();
		walkAnimation = peddlerUI_.GetComponent<SCWalkAnimationUI>();
		walkAnimation.changeState("Idle1");
		walkAnimation.addIdleAnimation("Idle1");
		walkAnimation.enableRandomIdleAnimPlay(true);
    }

    public void callSetDone()
    {
		SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
    }

    #region delegate methods

    /// <summary>
    /// Switching tab clears the shown selection and the purchase button, reloads the items and
    /// scrolls back to the top. The scroller reload must come after loadDataSources so that
    /// GetNumberOfCells reads the new row count.
    /// </summary>
    public void barnTabPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        selctFromlistTxt_.enabled = true;
        setSelectedTab(kGStorageType.kStorageBarn);
        setMenuOrder(selectedTab_);
        loadDataSources(selectedTab_);
        bubbleItem_.enabled = false;
        purchaseMenuItem_.SetActive(false);
        scroller.ReloadData(0);
    }
    public void siloTabPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        selctFromlistTxt_.enabled = true;
        setSelectedTab(kGStorageType.kStorageSilo);
        setMenuOrder(selectedTab_);
        loadDataSources(selectedTab_);
        bubbleItem_.enabled = false;
        purchaseMenuItem_.SetActive(false);
        scroller.ReloadData(0);
    }

    public void closePressed()
    {
        if (canBeRemoved())
        {
            SoundManager.sharedSoundManager(true).playCancelEffect();
			SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
        }
    }

    /// <summary>
    /// At most one payment path runs. A remaining free special order is used first; otherwise gems
    /// are charged when a price is configured and affordable; if neither applies, nothing changes.
    /// </summary>
    public void purchaseButtonPressed()
    {
        if (canBeRemoved())
        {
            SoundManager.sharedSoundManager(true).playButtonTapMusic();
			SCResourceChecker resourceChecker = new SCResourceChecker(null); 
            // The cost falls back to -1 when the constant is missing, which blocks the paid branch
            // through the price > 0 check.
            int price = SCUtil.getGameConstants().getPeddlerConstants().getIntValueForKey(Constants.STRING_KEY_SPECIAL_ORDER_COST, -1);
            kGPremiumItemType type = kGPremiumItemType.kItemGem; 
			SCPeddlerManager peddlerMgr_ = SCPeddlerManager.getInstance();
            if (peddlerMgr_.getFreeSpecialOrderAvailable() > 0)
            {
                // Both branches stop posting and hide the background; removePopUp treats the
                // hidden background as the sign that a purchase happened, and resumes posting
                // after trading.
                SCGameState.sharedGameState(true).stopPosting();
                bgSprite_.gameObject.SetActive(false);
                racoonDiag_.SetActive(true);
                itemReqToBuy_.enabled = true;
                itemReqToBuy_.sprite = bubbleItemToBuy_.sprite;
                // Only the free branch consumes an order; the paid branch instead subtracts the
                // gems and refreshes the HUD.
                peddlerMgr_.getPeddlerModel().specialOrderConsumed();
            }
            else if (price > 0 && resourceChecker.canPurchaseItemWithPrice(price, type, true, false))
            {
                SCGameState.sharedGameState(true).stopPosting();
                SCMainController.sharedMainController(true).updateAndLogCurrency("", 
                                                                                    price, 
                                                                                    kGArithmaticOperationType.kGArithmaticSubtract, 
                                                                                    kGPremiumItemType.kItemGem, 
                                                                                    "SPECIALITEMBUY",
                                                                                        "");
                SCControlLayer.sharedControlLayer(true).updatePlayerHud();
                bgSprite_.gameObject.SetActive(false);
                itemReqToBuy_.enabled = true;
                itemReqToBuy_.sprite = bubbleItemToBuy_.sprite;
                racoonDiag_.SetActive(true);
            }
        }
    }
    #endregion

    #region DataSource

    /// <summary>
    /// Barn and silo pass different storage keys and flags to the unlocked-items lookup at the
    /// user's level. The row count is half the item count rounded up, e.g. 5 items give Ceil(2.5) =
    /// 3 rows.
    /// </summary>
    public  void loadDataSources(kGStorageType selectedTab) 
	{
		int levelKey = SCGameState.sharedGameState(true).getUser().getLevel();

        if (selectedTab == kGStorageType.kStorageBarn)
        {
            itemsArray_ = SCCentralStorageWrapper.sharedStorageWrapper(true).getUnlockedStorageItemModelsTillLevelR(levelKey, "3", false);
        }
        else
        {
            itemsArray_ = SCCentralStorageWrapper.sharedStorageWrapper(true).getUnlockedStorageItemModelsTillLevelR(levelKey, "2", true);
        }

        itemsArrayCount_ = (int)Mathf.Ceil(itemsArray_.count() / 2f);
    }
    #endregion
    #region HUDView

    public  void setSelectedTab(kGStorageType selectedTab)
    {
        selectedTab_ = selectedTab;
    }

    public  void setMenuOrder(kGStorageType selectedTab) 
	{
    }
    #endregion Menu
    #region Other UI Methods
    /// <summary>
    /// The trade with the chosen item runs only after a purchase has hidden the background and an
    /// item is selected. Then, unless the peddler is already leaving, a trade call of type None
    /// follows before the popup closes.
    /// </summary>
    public void removePopUp()
    {
        SCPeddlerUI peddlerUI_ = SCPeddlerManager.getInstance().getPeddler();
        if (!bgSprite_.gameObject.activeSelf && metaId_ != "")
        {
            peddlerUI_.doTradeWithPeddler(sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeSpecial, metaId_);
            SCGameState.sharedGameState(true).resumePosting();
        }
        if (!peddlerUI_.getIsPeddlerGoing())
        {
            peddlerUI_.doTradeWithPeddler(sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeNone);
        }

        // closePressed removes the popup only when canBeRemoved allows it.
        closePressed();
    }

    /// <summary>
    /// Resets to the barn tab with no selection; the price label shows the raw configured cost, so
    /// a missing constant shows -1.
    /// </summary>
    public  void createView()
    {
        setSelectedTab(kGStorageType.kStorageBarn);
        setMenuOrder(selectedTab_);
        loadDataSources(kGStorageType.kStorageBarn);
        bubbleItem_.enabled = false;
        purchaseMenuItem_.SetActive(false);
        itemReqToBuy_.enabled = false;
        
        int cost = SCUtil.getGameConstants().getPeddlerConstants().getIntValueForKey(Constants.STRING_KEY_SPECIAL_ORDER_COST, -1);
        priceLabel_.text = "" + cost;

        if (itemsArrayCount_ != 0)
        {
            createTableView();
        }

        // The free badge reflects whether a free special order remains, matching the first branch
        // of purchaseButtonPressed.
        if (SCPeddlerManager.getInstance().getFreeSpecialOrderAvailable() > 0)
        {
            freeIcon_.enabled = true;
            freeTextLable_.enabled = true;
        }
        else
        {
            freeIcon_.enabled = false;
            freeTextLable_.enabled = false;
        }
    }

    public void createTableView()
    {

    }


    /// <summary>
    /// Called by cells on tap. metaId_ changes only when a thumbnail path exists, so an item
    /// without one hides the bubble and purchase button but leaves the earlier id in place.
    /// </summary>
    public void setSelectedItemIcon(string filePath, string metaId)
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        selctFromlistTxt_.enabled = false;
        if (filePath != "")
        {
            bubbleItem_.sprite = SCUtil.LoadSprite(filePath);
            bubbleItem_.enabled = true;
            bubbleItemToBuy_.sprite = SCUtil.LoadSprite(filePath);
            bubbleItemToBuy_.enabled = true;
            purchaseMenuItem_.SetActive(true);
            metaId_ = metaId;
        }
        else
        {
            bubbleItem_.enabled = false;
            purchaseMenuItem_.SetActive(false);
        }
    }
    #endregion UI
    #endregion	
    #region Cocos2d-x standard functions

    public void setDelegate(SCSpecialPeddlerDelegate peddlerDelegate)
    {
        delegate_ = peddlerDelegate;
    }

    #endregion

    #region Cell methods
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return itemsArrayCount_;
    }

    /// <summary>
    /// Every row has the same fixed height of 192.
    /// </summary>
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 192;
    }

    /// <summary>
    /// Row r shows items 2r and 2r+1. With 5 items, row 2 gets index 4 on the left and, since 5 is
    /// not below the count, null on the right.
    /// </summary>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        SCPeddlerSpecialOrderCell cell = scroller.GetCellView(cellViewPrefab) as SCPeddlerSpecialOrderCell;

        int leftIndex = cellIndex * 2;
        int rightIndex = leftIndex + 1;

		if (rightIndex < itemsArray_.count()) {
			
			cell.updateCell ((SCStorageItemModel)(object)itemsArray_.getValueAtIndex (leftIndex),
					(SCStorageItemModel)(object)itemsArray_.getValueAtIndex (rightIndex));
		} 
		else 
		{

            cell.updateCell((SCStorageItemModel)(object)itemsArray_.getValueAtIndex(leftIndex),
					null);
		}

        return cell;
    }

	#endregion
}
