/*
 * Lists the resources the player lacks for an action and offers to buy them all at once.
 * getInstance stores the requesting layer, adds up the price per currency from
 * SCResourceNeededInfo entries and fills the scroller through the delegate methods. On purchase,
 * if either total can be paid, the popup closes without its cancel callback. It then adds the
 * items to storage, charges for each entry and calls the layer back with true and the gem total.
 * removePopUp reports false and 0 when no purchase cleared the flag.
 */
using System;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class SCResourceNeedPopUpLayer : SCBasePopUp, IEnhancedScrollerDelegate
{
    /// <summary>
    /// Start assigns only the first instance that starts, and getInstance returns this static
    /// rather than this.
    /// </summary>
    public static SCResourceNeedPopUpLayer Instance;
    public SCResourceNeededCell cellViewPrefab;
    public EnhancedScroller scroller;

    [SerializeField] private Image priceIcon1;
    [SerializeField] private Text titleLbl_;
    [SerializeField] private Text messageLbl_;
    [SerializeField] private Text priceLabel1;
    [SerializeField] private Text buttonTextLbl_;
    [SerializeField] private Image backgroundSprite_;
    private int touchCount;
   
	private SCLayer refObj_;
	
	private int totalBuckNeeded_;
	private int totalCoinsNeeded_;
	
	private ELArray neededItems = new ELArray();
	
	/// <summary>
	/// A successful purchase clears this so that closing skips the cancel callback; removePopUp
	/// sets it back for the next opening.
	/// </summary>
	private bool callBackOnClose = true;
	
	public void Start () {
		
		if(Instance == null) {
			Instance = this;
		}
        scroller.Delegate = this;
    }
	
	public SCResourceNeedPopUpLayer getInstance (ELArray resources, SCLayer obj) {
		
		this.refObj_ = obj;
		this.initView (resources);
		this.messageLbl_.text = string.Format (ELLocaleManager.EL_LOCAL_VALUE ("NOT_ENOUGH_RESOURCES"), 1);
		this.titleLbl_.text = ELLocaleManager.EL_LOCAL_VALUE ("OOPS_TEXT");
		this.setLabelsText ();
		SoundManager.sharedSoundManager(true).playOrderItemsMissingEffect ();
		return Instance;
	}
	
	
	private void setLabelsText () {
		this.buttonTextLbl_.text = ELLocaleManager.EL_LOCAL_VALUE (Constants.LOCALIZE_KEY_START_THE_ACTION);
	}
	
	/// <summary>
	/// Clears the old list and totals on every call, so a reused popup does not keep earlier
	/// entries.
	/// </summary>
	private void initView (ELArray resources) {
		if ( this.neededItems.count () > 0) {
			this.neededItems.emptyVector ();
		}
		this.totalBuckNeeded_ = 0;
		this.totalCoinsNeeded_ = 0;
		if (resources == null) {
			return;
		}
		for (int i = 0, totalValues = resources.count (); i < totalValues; i++) {
			SCResourceNeededInfo info = (SCResourceNeededInfo)resources.getValueAtIndex (i);
			if (info != null) {
                if (info.getBuyType() == kGPremiumItemType.kItemCoin) {
                    // Coin, gem and ticket entries cost unit currency times count: a gem entry
                    // priced 5 with count 3 adds 15. Tickets go into the gem total.
                    this.totalCoinsNeeded_ += (info.getCurrency() * info.getRequireItemCount());
                } else if (info.getBuyType() == kGPremiumItemType.kItemGem) {
                    this.totalBuckNeeded_ += (info.getCurrency() * info.getRequireItemCount());
                } else if(info.getBuyType() == kGPremiumItemType.kItemTickets) {
                    this.totalBuckNeeded_ += (info.getCurrency() * info.getRequireItemCount());
                } else {
                    // Entries of any other buy type add their currency once, not per item.
                    this.totalBuckNeeded_ += info.getCurrency();
                }
                this.neededItems.addValue(info);
            }
		}
		// When both currencies are needed only the gem total is shown. Otherwise the non-zero
		// total is shown, or coins with 0 when nothing is needed.
		if (this.totalBuckNeeded_ > 0 && this.totalCoinsNeeded_ > 0) {
			this.priceIcon1.sprite = SCUtil.LoadSprite("Common/gem_icon_medium");
            this.priceLabel1.text = this.totalBuckNeeded_.ToString();
        } else {
			int price = 0;
            if (this.totalBuckNeeded_ > 0) {
                price = this.totalBuckNeeded_;
                this.priceIcon1.sprite = SCUtil.LoadSprite("Common/gem_icon_medium");
            } else {
                price = this.totalCoinsNeeded_;
                this.priceIcon1.sprite = SCUtil.LoadSprite("Common/coin_icon_medium");
            }
            this.priceLabel1.text = price.ToString();
        }
        // ReloadData is called only once the scroller's container exists.
        if (this.scroller._container != null) {
            this.scroller.ReloadData ();
        }
    }
	
	public void setMessage (string msg) {
		this.messageLbl_.text = msg;
	}


    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return Mathf.CeilToInt(this.neededItems.count());
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 355;
    }

    /// <summary>
    /// Reuses a pooled cell view and fills it with the entry at cellIndex.
    /// </summary>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        var cellView = scroller.GetCellView(cellViewPrefab) as SCResourceNeededCell;
        int index = cellIndex;
        SCResourceNeededInfo info = (SCResourceNeededInfo)neededItems.getValueAtIndex(index);
        cellView.updateCell(info);
        return cellView;
    }


    /// <summary>
    /// Reports a cancel (false, 0) to the requesting layer unless a purchase cleared
    /// callBackOnClose, then resets the flag.
    /// </summary>
    public override void removePopUp () {
		if (this.callBackOnClose && this.refObj_) {
			this.refObj_.resourceNeededCallback(false, 0);
		}
		this.callBackOnClose = true;

	}

    /// <summary>
    /// Hides the popup object when the popup stack is already empty, then removes the current
    /// popup.
    /// </summary>
    public void crossButtonPressed() {
        if (SCGameState.sharedGameState(true).getPopUpManager().popUpStack.getCount() == 0) {
            this.PopupGUI.SetActive(false);
        }
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
        SoundManager.sharedSoundManager(true).playCancelEffect();
    }

    /// <summary>
    /// Only non-zero totals are checked, and the purchase goes ahead if either currency can be
    /// paid. callBackOnClose is cleared before closing so removePopUp sends no cancel. The
    /// inventory update runs between stopPosting and resumePosting.
    /// </summary>
    public void purchaseButtonPressed() {
		int totalPriceBucks = this.getTotalBucksPrice();
		int totalPriceCoins = this.getTotalCoinsPrice();
		SCResourceChecker checker = new SCResourceChecker(this.refObj_);
		bool canPayGems = false;
		bool canPayCoins = false;
		if (totalPriceBucks > 0) {
			canPayGems = checker.canPurchaseItemWithPrice(totalPriceBucks, kGPremiumItemType.kItemGem, true, false);
		}
		if (totalPriceCoins > 0) {
			canPayCoins = checker.canPurchaseItemWithPrice(totalPriceCoins, kGPremiumItemType.kItemCoin, true, false);
		}
		if (canPayGems || canPayCoins) {
			this.callBackOnClose = false;
			this.crossButtonPressed ();
			SCGameState sharedState = SCGameState.sharedGameState(true);
			sharedState.stopPosting();
			this.updateUserInventory ();
			sharedState.resumePosting();
			SoundManager.sharedSoundManager(true).playSpeedUpEffect ();
		}
    }
	
	private int getTotalBucksPrice () {
		return this.totalBuckNeeded_;
	}
	private int getTotalCoinsPrice () {
		return this.totalCoinsNeeded_;
	}
	
	/// <summary>
	/// For each entry, adds the required count to central storage unless the key is one of three
	/// fixed keys or the entry is bought with tickets. Skipped entries are charged 1 per item and
	/// added entries their currency per item: currency 4 with count 5 charges 20. A failed addition
	/// returns at once, keeping earlier charges and skipping the success callback.
	/// </summary>
	private void updateUserInventory ()	{
		ELArray elements = this.neededItems;
		for (int i = 0, totalElements = elements.count(); i < totalElements; i++) {
			SCResourceNeededInfo info = (SCResourceNeededInfo)elements.getValueAtIndex (i);
			if (info != null) {
				bool success = true;
				string key = info.getRequireItemKey ();
				bool check0 = key.Equals("large_gem_icon");
				bool check1 = key.Equals("2_2_1");
				bool check2 = key.Equals(Constants.STRING_VOUCHER_STORE_KEY);
				bool check3 = info.getBuyType () == kGPremiumItemType.kItemTickets;
				bool shouldSkipAddition = check0 || check1 || check2 || check3;
				if (!shouldSkipAddition) {
					success = SCCentralStorageWrapper.sharedStorageWrapper(true).addItem(key ,info.getRequireItemCount());
				}
				if (success) {
					SCResourceChecker checker = new SCResourceChecker(this.refObj_);
					string eventValue = "RESOURCESHORTCUT-" + VGObject.getObjectForKey (key).getName () + "-BUY";
					int count = info.getRequireItemCount();
					int priceInCurrency = shouldSkipAddition ? 1 : info.getCurrency();
					// A voucher shortcut takes the full price: the shortfall plus the vouchers held.
					int heldVouchers = (info.getBuyType () == kGPremiumItemType.kItemVoucher) ? (int)SCGameState.sharedGameState(true).getUser().getVouchers() : 0;
					checker.performPurchaseActionWithPrice("",priceInCurrency * count + heldVouchers, info.getBuyType (), eventValue, true);
				} else {
					return;
				}
			}
		}
		if (this.refObj_) {
			this.refObj_.resourceNeededCallback(true, this.getTotalBucksPrice());
		}
	}
}
