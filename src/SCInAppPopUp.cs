/*
 * Shows a pop-up that lists purchasable coin or gem items three per row, shows the player's
 * balance of that currency, and starts purchases and rewarded videos. getInstance and the
 * Coins/Gems click handlers load the store category for the chosen currency into inAppItems. Only
 * items flagged for display that fit the running bundle version are kept, and they are
 * bubble-sorted by display order. The EnhancedScroller then pulls rows through GetNumberOfCells
 * and GetCellView. Releasing a selected cell sends its bundle identifier, with a sale suffix when
 * on offer, to SCInAppOverlay.buyItem with this pop-up as delegate. Success callbacks and each
 * rewarded-video response refresh the balance label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class SCInAppPopUp : SCBasePopUp, IEnhancedScrollerDelegate, SCInAppOverlayDelegate
{
	public SCInAppCell cellViewPrefab;
	public EnhancedScroller scroller;

	[SerializeField] private  Text titleLabel;
	/// <summary>
	/// Items of the current currency shown in the scroller, in display order once sortInappItems
	/// has run; every three items make one scroller row.
	/// </summary>
	private ELArray inAppItems = new ELArray();
	private string bundleIdentifier;
	/// <summary>
	/// Cell being pressed between InAppCell_PointerDown and InAppCell_PointerUp; it is cleared on
	/// release and on close so a later tap starts fresh.
	/// </summary>
	[HideInInspector] public SCInAppCell  selectedCell;
	private kGPremiumItemType itemType_;

	[SerializeField]private Image currencyImageIcon_;
	[SerializeField]private Text currencyStatLabel_;

	[SerializeField]private Button offerWallBtn_;

	[SerializeField]private Text earnCurrencyLabel_;

	public static SCInAppPopUp instance_;
	/// <summary>
	/// Only the first instance registers as instance_, which getInstance then configures. The
	/// rewarded-video handler added here is removed in OnDestroy so a destroyed pop-up gets no
	/// further callbacks.
	/// </summary>
	void Awake()
	{
		if (instance_ == null)
		{
			instance_ = this;
		}
		scroller.Delegate = this;
		SCAdsManager.sharedInstance().RewardedVideoRespnce +=SCAdsManager_OnRewardedVideoResponce;
	}

	private void SCAdsManager_OnRewardedVideoResponce(RewardedVideoResult responce){
		refreshCurrencyTab ();
	}

	void OnDestroy()
	{
		SCAdsManager.sharedInstance().RewardedVideoRespnce -=SCAdsManager_OnRewardedVideoResponce;
	}

	private bool init()
	{
		return true;
	}

	private VideoRewards videoRewardType;
	/// <summary>
	/// Though an instance method, it configures and returns instance_: it reloads the items and
	/// title, sets the free-currency label, stores the item type and refreshes the balance. Only
	/// coin and gem get a label text; videoRewardType is set on this object, with every type other
	/// than coin treated as gems.
	/// </summary>
	public SCInAppPopUp getInstance(kGPremiumItemType premiumItemType)
	{
		if (premiumItemType == kGPremiumItemType.kItemCoin)
		{
			videoRewardType = VideoRewards.COINS;
		}
		else
		{
			videoRewardType = VideoRewards.GEMS;
		}
		instance_.initViewFor(premiumItemType);

		instance_.earnCurrencyLabel_.enabled = true;

		if (premiumItemType == kGPremiumItemType.kItemGem)
		{
			instance_.earnCurrencyLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_FREE_GEMS);
		}
		else if (premiumItemType == kGPremiumItemType.kItemCoin)
		{
			instance_.earnCurrencyLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_FREE_COINS);
		}
			
		// itemType_ must be stored before refreshCurrencyTab, which picks the icon and the balance
		// from it.
		instance_.itemType_ = premiumItemType;

		instance_.refreshCurrencyTab();

		return instance_;
	}

	private void createTableView()
	{
		if (inAppItems != null) 
		{
			inAppItems.count();
		}
	}
	//Instance Methods....
	private void initViewFor(kGPremiumItemType premiumItemType)
	{
		//emptying the fields
		if (inAppItems.count() > 0)
			inAppItems.emptyVector();

		//getting the data in tableview datasource
		VGStore vgStore = (VGStore)VGObject.getObjectForKey ("" + 2);
		// Without the store object the list stays empty, but the title is still set below.
		if (vgStore != null)
		{
			ELMapI dictCategory = vgStore.getCategories ();

			if (dictCategory.count () > 0)
			{
				ELArray allCategories = dictCategory.getAllValuesN ();
				// More than one category is required; the category is chosen by the item type's
				// enum value minus one, so the enum numbering decides which category is read.
				if (allCategories.count () > 1)
				{
					ELArray categoryItems = ((VGCategory)allCategories.getValueAtIndex ((int)premiumItemType - 1)).getItems ().getAllValuesN ();
					for (int i  = 0; i < categoryItems.count (); i++)
					{
						SCVGInAppItem item = (SCVGInAppItem)(categoryItems.getValueAtIndex (i));
						float bundleVersion = ELUtil.getBundledVersion ();

						// An item is kept only if it is flagged for display and the running bundle
						// version falls between its minimum and maximum versions as judged by
						// SCUtil.doVersionExistsBetween.
						if (item.getShouldDisplay() && SCUtil.doVersionExistsBetween(bundleVersion, item.getMinmumVersion (), item.getMaximumVersion ()))
						{
							inAppItems.addValue (item);
						}
					}
				}
			}
		}

		//set title of the form
		if (premiumItemType == kGPremiumItemType.kItemCoin)
		{
			titleLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_GET_COINS);
		}
		else
		{
			titleLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_GET_GEMS);
		}
	
		// Sorting runs after filtering, so only shown items are ordered before the scroller reads
		// the list.
		sortInappItems ();
		createTableView ();	
	}

	/// <summary>
	/// Bubble sort by ascending getDisplayOrder: each pass swaps adjacent out-of-order pairs and
	/// the loop ends after a pass with no swap, since isSorted is true only when a swap happened. A
	/// null entry sorts as FLAG_COUNT_MIN_UNLOCKLEVEL. Example with orders 3,1,2: pass one swaps
	/// twice to give 1,2,3, pass two finds no swap and ends.
	/// </summary>
	private void sortInappItems()
	{
		int iteration = 0;
		bool isSorted = true;
		int count=inAppItems.count ();
		while (isSorted)
		{
			iteration++;
			isSorted = false;
			// Each pass carries the largest remaining order to the end, so the last iteration
			// entries are already settled and are skipped.
			for( int i = 0; i < count - iteration; i++)
			{
				SCVGInAppItem first = (SCVGInAppItem)(inAppItems.getValueAtIndex (i));

				int firstDisp = Constants.FLAG_COUNT_MIN_UNLOCKLEVEL;

				if (first != null)
					firstDisp = first.getDisplayOrder ();

				SCVGInAppItem second = (SCVGInAppItem)(inAppItems.getValueAtIndex (i + 1));
				int secondDisp = Constants.FLAG_COUNT_MIN_UNLOCKLEVEL;

				if (second != null)
					secondDisp = second.getDisplayOrder ();
				
				if (firstDisp > secondDisp) 
				{					
					inAppItems.replaceValueAtIndex ( i, second);
					inAppItems.replaceValueAtIndex ((i + 1), first);
					isSorted = true;
				}
			}
		}

	}

	private void reloadTableView(float dt)
	{
	}
	/// <summary> 
	/// Updates the currency tab accroding to select item type
	/// </summary>
	private void refreshCurrencyTab()
	{
		int count = 0;
		string imagePath = "";
		// A type other than coin or gem leaves the count at 0 and no icon path.
		if (itemType_ == kGPremiumItemType.kItemCoin) 
		{
			imagePath = "Common/coin_icon";
			count = (int)SCGameState.sharedGameState (true).getUser ().getCoins ();
		} else if (itemType_ == kGPremiumItemType.kItemGem) 
		{
			imagePath = "Common/gem_icon";
			count = (int)SCGameState.sharedGameState (true).getUser ().getBucks ();
		}

		string updatedString = count.ToString();
		currencyStatLabel_.text = updatedString;
		currencyImageIcon_.sprite = SCUtil.LoadSprite(imagePath);
	}

	//IN-APP delegates
	private void restoreInAppPressed()
	{
	}
	/// <summary>
	/// Restores the pressed cell's icon scale and clears selectedCell before the pop-up is removed.
	/// </summary>
	public void closeButtonPressed()
	{
		SoundManager.sharedSoundManager(true).playCancelEffect();
		if (selectedCell) 
		{
			selectedCell.cellIconScaleDown (false);
			selectedCell = null;
		}
		SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
	}
	/// <summary>
	/// Sets the coin reward type, gets the configured pop-up, shows it and reloads the scroller so
	/// the rows match the new list.
	/// </summary>
	public void Coins_InappsClicked()
	{
		SCAnimalOperationController.CurrentHabitant = "";
		videoRewardType = VideoRewards.COINS;
		SCInAppPopUp popUp_ = getInstance(kGPremiumItemType.kItemCoin);
		if (popUp_)
		{
			SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(popUp_);
			scroller.ReloadData ();
		}
	}
	/// <summary>
	/// Same steps as Coins_InappsClicked, for gems.
	/// </summary>
	public void Gems_InappsClicked()
	{
		SCAnimalOperationController.CurrentHabitant = "";
		videoRewardType = VideoRewards.GEMS;
		SCInAppPopUp popUp_ = getInstance(kGPremiumItemType.kItemGem);
		if (popUp_)
		{
			SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(popUp_);
			scroller.ReloadData ();
		}
	}
	/// <summary>
	/// Plays a rewarded video for the currency held in videoRewardType, set when the pop-up was
	/// opened.
	/// </summary>
	public void showOfferWallPressed()
	{
		showRewardedVideo ((int)videoRewardType);
	}

	/// <summary>
	/// The int is a VideoRewards value: 2 takes the branch that flags a coin reward click and logs
	/// an analytics screen, 1 the branch that flags a gem reward click. The flags are set only when
	/// a video is available, but the video is requested in every case.
	/// </summary>
	public void showRewardedVideo(int itemType_)
	{
		if (itemType_ == 2) {
			if (SCAdsManager.sharedInstance ().checkIfRewardedVideoAvailable ()) {
				Constants.CoinRewardClicked = true;
			}
			SCAnalyticsManager.sharedSCAnalyticsManager (true).LogScreen ("RewardVideos_CoinsClicked");
		} else if (itemType_ == 1) {
			if (SCAdsManager.sharedInstance ().checkIfRewardedVideoAvailable ()) {
				Constants.GemRewardClicked = true;
			}
		}

		SCAdsManager.sharedInstance ().showRewardedVideo ((VideoRewards)itemType_);
	}
	/// <summary>
	/// selectedCell must already be set; unlike InAppCell_PointerUp there is no null check here.
	/// </summary>
	public void InAppCell_PointerDown(){
		selectedCell.cellIconScaleDown (true);
	}
	/// <summary>
	/// A purchase starts only when a cell is selected, its icon is visible and it holds an item;
	/// the selection is cleared either way.
	/// </summary>
	public void InAppCell_PointerUp()
	{
		if(selectedCell)
		{
			selectedCell.cellIconScaleDown (false);
			if (selectedCell.isCellIconVisible ()) 
			{
				SCVGInAppItem pItem = selectedCell.getSelectedInAppItem ();
				if (pItem != null) 
				{
					// canRemove stays false while the purchase is pending; the success and failure
					// callbacks below set it back to true.
					canRemove = false;
					bundleIdentifier = pItem.getBundleIdentifier ();
					SCInAppOfferModel offerModel = SCInAppOffersManager.sharedInstance ().getOfferDataForInAppItemR (pItem);
					if (offerModel.getOfferType () == kInAppOfferType.kOfferTypeSale)
					{
						// Sale offers buy a separate identifier: with an offer rate of 30, the
						// item's identifier gains the suffix _sale_30.
						string saleSuffix = "_sale_" + offerModel.getOfferRate ().ToString ();
						bundleIdentifier += saleSuffix;
					}
					// Passes this pop-up as the overlay's delegate, then logs the click with the
					// same identifier.
					SCInAppOverlay.sharedInstance ().buyItem (bundleIdentifier, this, false);
					SCInAppAndAdsLog.instance.LogInAppClicked (bundleIdentifier);
				}
			}
			selectedCell = null;
		}
	}

	private void removePopUp()
	{
		SCInAppOverlay.sharedInstance().removeDelegate();
	}
	private void onSponsorPayActivityResponse(kSCSponsorPayRequest activityName, int response)
	{
		SCGameState.sharedGameState(true).getSponsorPayManager().awardPendingGems();
	}
		
	public void inAppRestoreFailed()
	{
		canRemove=true;
		Debug.Log ("Native Dialog here! ----- CCMessageBox");
	}
	public void inAppRestoreSuccess()
	{
		canRemove=true;
		// Clears the overlay's delegate so it no longer refers to this pop-up.
		SCInAppOverlay.sharedInstance().setDelegateNil();
		Debug.Log ("Native Dialog here! ----- CCMessageBox");
	}

	public void inAppFailedForIdentifier(){
		canRemove = true;
	}
		
	/// <summary>
	/// Re-reads the balance and clears the overlay's delegate;
	/// inAppSuccessForIdentifierBeforeForcePost and inAppPurchaseSuccessForIdentifier run the same
	/// steps.
	/// </summary>
	public void inAppSuccessForIdentifier()
	{
		canRemove=true;
		refreshCurrencyTab();
		SCInAppOverlay.sharedInstance().setDelegateNil();
	}
	public void inAppSuccessForIdentifierBeforeForcePost()
	{
		inAppSuccessForIdentifier ();
	}

	private void onMunerisProcessEnded()
	{
	}
		
	private void munerisProcessStarted()
	{
		
	}

	private void munerisProcessEnded()
	{
		onMunerisProcessEnded();
	}

	private void onVideoAdResponse(int response)
		{
		Debug.Log ("Native Dialog here! ----- CCMessageBox");
		}
	private void onOfferWallAdResponse(int credit, int type)
		{
		Debug.Log ("Native Dialog here! ----- CCMessageBox");
		}
	/// <summary>
	/// Reads the stored offer-wall gem count, 0 when none is saved; updateOfferWallRewardedGemCount
	/// writes under the same key.
	/// </summary>
	private int getOfferWallRewardedGemCount()
	{
		return ELUserDefaults.sharedInstance().getIntValue(Constants.KEY_OFFER_WALL_GEM_COUNT, 0);
	}	
	private void updateOfferWallRewardedGemCount(int pCount)
	{
		ELUserDefaults.sharedInstance().setIntValue(Constants.KEY_OFFER_WALL_GEM_COUNT, pCount);
	}	

	public void inAppPurchaseSuccessForIdentifier()
	{
		canRemove=true;
		refreshCurrencyTab();
		SCInAppOverlay.sharedInstance().setDelegateNil();
	}

	#region EnhancedScroller Handlers

	/// <summary>
	/// This tells the scroller the number of cells that should have room allocated. Each cell holds up to three items.
	/// </summary>
	/// <param name="scroller">The scroller that is requesting the data size</param>
	/// <returns>The number of cells</returns>
	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		// Rounds up: 7 items give ceil(7/3) = 3 rows, and an empty or null list gives 0.
		return Mathf.CeilToInt((inAppItems != null ? inAppItems.count() : 0) / 3f);
	}

	/// <summary>
	/// This tells the scroller what the size of a given cell will be. Cells can be any size and do not have
	/// to be uniform. For vertical scrollers the cell size will be the height. For horizontal scrollers the
	/// cell size will be the width.
	/// </summary>
	/// <param name="scroller">The scroller requesting the cell size</param>
	/// <param name="dataIndex">The index of the data that the scroller is requesting</param>
	/// <returns>The size of the cell</returns>
	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		// Every row has the same fixed size of 389.
		return 389f;
	}

	/// <summary>
	/// Gets the cell to be displayed. You can have numerous cell types, allowing variety in your list.
	/// Some examples of this would be headers, footers, and other grouping cells.
	/// </summary>
	/// <param name="scroller">The scroller requesting the cell</param>
	/// <param name="dataIndex">The index of the data that the scroller is requesting</param>
	/// <param name="cellIndex">The index of the list. This will likely be different from the dataIndex if the scroller is looping</param>
	/// <returns>The cell for the scroller to use</returns>
	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		// dataIndex is a row number, so that row's first item sits at dataIndex*3.
		int itemStartIndex = dataIndex;
		SCInAppCell cellView = scroller.GetCellView(cellViewPrefab) as SCInAppCell;
		int itemCount = inAppItems.count();
		int cellCount = Mathf.CeilToInt(itemCount / 3f);
		// num counts the empty slots in the last row. With 7 items, cellCount is 3, remainder 1
		// and num 2, so row 2 shows only item 6; with 8 items num is 1 and row 2 shows items 6 and
		// 7.
		int remainder = itemCount%3;
		int num = 0;
		if (remainder != 0) {
			num = 3 - remainder;

		}

		SCVGInAppItem itemOne = (SCVGInAppItem)inAppItems.getValueAtIndex (itemStartIndex*3);
		SCVGInAppItem itemTwo,itemThree;
		// Only the last row can be short; every other row reads three items.
		if ( num == 1 && itemStartIndex == cellCount - 1){
			itemTwo = (SCVGInAppItem)inAppItems.getValueAtIndex (itemStartIndex*3 + 1);
			itemThree = null;
		}else if ( num== 2 && itemStartIndex == cellCount- 1){
			itemThree = null;
			itemTwo = null;
		}else {
			itemTwo = (SCVGInAppItem)inAppItems.getValueAtIndex (itemStartIndex*3 + 1);
			itemThree = (SCVGInAppItem)inAppItems.getValueAtIndex ((itemStartIndex*3 + 2));

		}


		// Empty slots in the row are passed as null.
		cellView.updateCell(itemOne, itemTwo, itemThree);

		return cellView;
	}

	#endregion
}
