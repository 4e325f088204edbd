/*
 * Runs in-app purchases for a Unity game and credits what the player bought. It collects store
 * product ids from two category maps, hands them to ELInAppCWrapper, and starts purchases that
 * report back through the wrapper's callbacks. The callbacks credit coins, gems or a starter pack
 * through updatePurchasesOnSuccess or updateCurrency. The later game-state post callbacks show the
 * thank-you popup and log analytics. State is shared across calls in fields: pending
 * coins_/gems_/bonus_, currentProductIdentifier, the current transaction and two completion flags.
 * Any flow that sets purchaseConsumeCycleCompleted_ to false must reach a success or failure
 * callback that sets it back to true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SCInAppOverlay : SCAlertLayerDelegate, ELInAppCWrapperDelegate, SCGameStateDelegate, ELDialogDelegate
{

	/// <summary>
	/// Pending gem amount waiting to be credited or shown. showMessageDialogAlert and updateGems
	/// reset it to 0 once used.
	/// </summary>
	private int gems_ = 0;

	/// <summary>
	/// Pending coin amount. It is cleared the same way as gems_, and updateCoins also zeroes it
	/// after crediting.
	/// </summary>
	private int coins_ = 0;

	/// <summary>
	/// Inventory key of the starter pack's deco item. It is passed to the thank-you popup and
	/// cleared to "" after the popup is shown.
	/// </summary>
	private string bonus_;

	private bool isRestartGame_;

	private bool isCunsumeable_;

	/// <summary>
	/// Set from buyItem's optional argument on each purchase, so a call that leaves out the
	/// argument resets it to false.
	/// </summary>
	private bool isStarterPack_;
	/// <summary>
	/// dialogTitle and dialogMessage are filled by the failure paths and read by
	/// showErrorDialogAlert. scRequestSucess also writes dialogMessage.
	/// </summary>
	private string dialogTitle;
	private string dialogMessage;
	/// <summary>
	/// Text supplied by an award transaction. When it is empty, scRequestSucess builds its own
	/// credit message from the amounts instead.
	/// </summary>
	private string awardCurrencyMsg_ ;


	/// <summary>
	/// True when the current award comes from a paid transaction and not a free grant.
	/// updateCurrency uses it to choose between the store item lookup and the plain gems/coins
	/// branch. forcePostGameState uses it to choose the post variant.
	/// </summary>
	private bool isPurchasedCurrency_;

	/// <summary>
	/// Marks that the current buy or restore flow has reached an end state, whether success,
	/// failure or dialog. Every terminal callback sets it to true.
	/// </summary>
	private bool isPurchaseCycleCompleted_;

	/// <summary>
	/// True from the start of a buy or restore until a result arrives. vgRequestFailed reads it to
	/// decide whether to hide progress.
	/// </summary>
	private bool isNewBuyItem_;
	private int TOP_LAYER_Z_INDEX = 10010;
	/// <summary>
	/// Request tags that vgRequestSucess and vgRequestFailed compare against to tell verification
	/// replies from completion replies.
	/// </summary>
	private int INAPP_VERIFY_TAG = 100;
	private int INAPP_COMPLETE_TAG =  101;
	/// <summary>
	/// Prefix removed from product ids by getInAppItem. setBundleString replaces it; ids that do
	/// not contain it pass through unchanged.
	/// </summary>
	private string bundleID_ = "default";

	public void onAlertOkButtonPressed ()
	{
	}

	public void onAlertTickButtonPressed ()
	{
	}

	/// <summary>
	/// Setup order matters here. The maps must exist before populateInAppItems calls count() on
	/// them, and configureProducts must run after the maps are filled, or the wrapper would get an
	/// empty id list. The cycle flag starts true so that no purchase looks in progress.
	/// </summary>
	public SCInAppOverlay ()
	{
		gems_ = 0;
		coins_ = 0;
		inAppCoinsItems = new ELMap();
		inAppGemsItems = new ELMap();
		transactionIdArray_ = new ELArray();
		populateInAppItems();
		configureProducts();
		purchaseConsumeCycleCompleted_ = true;
		isStarterPack_ = false;
		isNewBuyItem_ = false;
	}

	/// <summary>
	/// Creates the single instance the first time it is called. The constructor then loads the
	/// store items and configures the products at that moment.
	/// </summary>
	public static SCInAppOverlay sharedInstance ()
	{
		if (sinstance_ == null)
			sinstance_ = new SCInAppOverlay ();
		return sinstance_;

	}

	public string getPendingItem ()
	{
		return null;
	}



	/// <summary>
	/// Returns null when no transaction is current, for example before any purchase or after
	/// consumeAllPendingPurchases cleared it.
	/// </summary>
	public string getReceiptData ()
	{
		if (currInAppTransaction_) {
			return currInAppTransaction_.getTransactionReceipt ();
		}
		return null;
	}



	public string getTransactionId ()
	{
		if (currInAppTransaction_) {
			return currInAppTransaction_.getTransactionIdentifier ();
		}
		return null;
	}

	private static SCInAppOverlay	 sinstance_;

	private SCInAppOverlayDelegate delegate_;


	private ELArray transactionIdArray_;

	private ELDialogView dialogAlert_;

	private ELInAppCTransaction   currInAppTransaction_;

	private VGRequestHandler requestHandler_;

	private VGRequestHandler inappRequestHandler_;

	private bool purchaseConsumeCycleCompleted_;

	/// <summary>
	/// Adds one store id for each positive sale SKU of the item, built as base id + "_sale_" + SKU.
	/// Example: base "pack1" with SKUs [10, 0, 25] adds "pack1_sale_10" and "pack1_sale_25"; the 0
	/// is skipped. A null SKU array adds nothing.
	/// </summary>
	public void appendSalesItemsInArray ( ELArray refArray ,  SCVGInAppItem refItem )
	{
		string  baseIdentifier =  refItem.getBundleIdentifier() ;

		ELArray avilableSaleSkus  =  refItem.getAvailableSaleSku() ;
		int avilableSaleSkusCount =  avilableSaleSkus!=null ? avilableSaleSkus.count() : 0;
		if( avilableSaleSkusCount > 0 )
		{
			for(int saleSkuIndex=0 ; saleSkuIndex < avilableSaleSkusCount ; saleSkuIndex++ )
			{
				// A value that cannot be read as an int comes back as 0, and the check below then
				// skips it.
				int saleSku = avilableSaleSkus.getIntValueAtIndex(saleSkuIndex , 0);
				if( saleSku > 0 )
				{
					string    providerIdentifier  =  baseIdentifier + "_sale_"+ saleSku.ToString();
					refArray.addValue( new ELString( providerIdentifier ) );
				}
			}
		}
	}

	/// <summary>
	/// Builds the full product id list: every coin item, then every gem item, each followed by its
	/// sale variants. Example: coins {pack1 with SKU 10} and gems {gem1} give ["pack1",
	/// "pack1_sale_10", "gem1"]. Empty keys are skipped. getInAppItem strips the "_sale_" suffix so
	/// that these variants resolve back to their base item.
	/// </summary>
	public void configureProducts ()
	{
		ELArray productIdentifiers = new ELArray();

		if ( inAppCoinsItems != null )
		{
			ELArray  itemKeys = inAppCoinsItems.getAllKeysN() ;
			int itemCount = itemKeys.count();
			for(int i=0 ; i<itemCount ; i++)
			{
				string itemKey =  itemKeys.getStringValueAtIndex( i , "" ) ;
				if(itemKey.CompareTo("") != 0)
				{
					productIdentifiers.addValue( new ELString( itemKey ) ) ;
					SCVGInAppItem  inAppItem =  ( SCVGInAppItem )  inAppCoinsItems.getValueForKey( itemKey );

					appendSalesItemsInArray( productIdentifiers, inAppItem );
				}
			}
		}

		if ( inAppGemsItems != null )
		{
			ELArray  itemKeys = inAppGemsItems.getAllKeysN() ;
			int itemCount = itemKeys.count();
			for(int i=0 ; i<itemCount ; i++)
			{
				string itemKey =  itemKeys.getStringValueAtIndex( i , "" ) ;
				if(itemKey.CompareTo("") != 0)
				{
					productIdentifiers.addValue( new ELString( itemKey ) ) ;
					SCVGInAppItem  inAppItem =  ( SCVGInAppItem )  inAppGemsItems.getValueForKey( itemKey );

					appendSalesItemsInArray( productIdentifiers, inAppItem );
				}
			}
		}


		SCGameConstants.sharedGameConstants(true).getOzDiscountMap() ;

		SCGameState.sharedGameState(true).getCustomOfferManager().getAllInAppIDs();

		// The wrapper receives the ids only here. Items added later need another call to
		// configureProducts before they can be bought.
		ELInAppCWrapper.sharedInstance().configureProducts( productIdentifiers ) ;
	}

	/// <summary>
	/// Opens a restore flow: it records the delegate and marks the cycle open. It sends no wrapper
	/// request itself; the restore callbacks below close the cycle.
	/// </summary>
	public void restorePurchases (SCInAppOverlayDelegate aDelegate)
	{
		isNewBuyItem_ = true;
		delegate_=aDelegate;
		purchaseConsumeCycleCompleted_ = false;
		isPurchaseCycleCompleted_ = false;
	}

	private string currentProductIdentifier;
	/// <summary>
	/// Starts a purchase. Per-purchase state is reset before the wrapper call, because the
	/// wrapper's callbacks read currentProductIdentifier, delegate_ and the flags. A new call
	/// replaces the delegate of any unfinished earlier purchase.
	/// </summary>
	public void buyItem(string bundleIdentifier , SCInAppOverlayDelegate aDelegate , bool isStarterPack = false)
	{
		logItems();
		SC.Log("buying items here");
		isNewBuyItem_ = true;
		purchaseConsumeCycleCompleted_ = false;
		isPurchaseCycleCompleted_ = false;
		isStarterPack_ = isStarterPack;
		delegate_ = aDelegate;
		currentProductIdentifier = bundleIdentifier;
		logItems();
		ELInAppCWrapper.sharedInstance().buyProductWithIdentifier(bundleIdentifier, this);
	}

	private ELMap inAppCoinsItems ;
	private ELMap inAppGemsItems ;
	/// <summary>
	/// Rebuilds both maps from the store object looked up under the key made from 2. The category
	/// at index 1 feeds the coin map and index 0 feeds the gem map, and both are keyed by bundle
	/// identifier. Fewer than two categories, or no store object, leaves both maps empty.
	/// </summary>
	public void populateInAppItems ()
	{
		if( inAppCoinsItems.count() > 0){
			inAppCoinsItems.emptyMap() ;
		}

		if( inAppGemsItems.count() > 0){
			inAppGemsItems.emptyMap() ;
		}

		VGStore storeInfo = ( VGStore ) VGObject.getObjectForKey(2.ToString());
		if( storeInfo != null )
		{
			ELMapI itemCategorysMap = storeInfo.getCategories() ;
			if(itemCategorysMap.count() > 0){
				ELArray itemCategories = itemCategorysMap.getAllValuesN() ;
				if(itemCategories.count() > 1){
					VGCategory itemCategory = ( VGCategory )itemCategories.getValueAtIndex(1);
					ELArray  itemsArray = itemCategory.getItems().getAllValuesN() ;

					int itemCondition ;

					itemCondition = itemsArray.count();

					for(int i = 0 ; i < itemCondition ; i++){
						SCVGInAppItem item = ( SCVGInAppItem )  itemsArray.getValueAtIndex(i) ;
						inAppCoinsItems.setKeyValue( item.getBundleIdentifier(), item ) ;
					}

					//Gems
					VGCategory gemsCategory = ( VGCategory )itemCategories.getValueAtIndex(0);
					ELArray  gemsArray = gemsCategory.getItems().getAllValuesN() ;

					int gemCondition = gemsArray.count();

					for(int i = 0 ; i < gemCondition ; i++){
						SCVGInAppItem item = ( SCVGInAppItem )  gemsArray.getValueAtIndex(i) ;
						inAppGemsItems.setKeyValue( item.getBundleIdentifier(), item ) ;
					}

				}
			}
		}
	}

	/// <summary>
	/// Scales the points of every store item whose bundle id equals productIdentifier, in both
	/// categories, then rebuilds the lookup maps. The result is truncated to int: 100 × 1.5 gives
	/// 150, and 99 × 1.25 = 123.75 gives 123. Each call scales again from the current value, so two
	/// calls with 2.0 multiply the points by 4.
	/// </summary>
	public void ApplyGowOffer( string productIdentifier ,  float count_factor  ){
		VGStore storeInfo = ( VGStore ) VGObject.getObjectForKey(2.ToString());
		if( storeInfo != null )
		{
			ELMapI itemCategorysMap = storeInfo.getCategories() ;
			if(itemCategorysMap.count() > 0){
				ELArray itemCategories = itemCategorysMap.getAllValuesN() ;
				if(itemCategories.count() > 1){
					VGCategory itemCategory = ( VGCategory )itemCategories.getValueAtIndex(1);
					ELArray  itemsArray = itemCategory.getItems().getAllValuesN() ;
					for(int i = 0 ; i < itemsArray.count() ; i++){
						SCVGInAppItem item = ( SCVGInAppItem )  itemsArray.getValueAtIndex(i) ;
						if(item.getBundleIdentifier() == productIdentifier){
							int updated_item_ = (int)(item.getPoints() * count_factor);
							item.SetPoints(updated_item_) ;
							itemsArray.replaceValueAtIndex(i,item);
						}
					}
					//Gems

					VGCategory gemsCategory = ( VGCategory )itemCategories.getValueAtIndex(0);
					ELArray  gemsArray = gemsCategory.getItems().getAllValuesN() ;
					for(int i = 0 ; i < gemsArray.count() ; i++){
						SCVGInAppItem item = ( SCVGInAppItem )  gemsArray.getValueAtIndex(i) ;
						if(item.getBundleIdentifier() == productIdentifier){
							int updated_item_ = (int)(item.getPoints() * count_factor);
							item.SetPoints(updated_item_) ;
							gemsArray.replaceValueAtIndex(i,item);
						}
					}

				}
			}
		}
		// Refreshes inAppCoinsItems/inAppGemsItems so that lookups see the store items as they are
		// after the update.
		populateInAppItems();
	}

	public void setBundleString (string bundleId){
		bundleID_ = bundleId;
	}

	/// <summary>
	/// Maps a store id back to its item. It cuts everything up to and including the last bundleID_
	/// match, then drops the last "_sale_..." suffix, then looks in the coin map and then the gem
	/// map. Example with bundleID_ "pre.": "pre.pack1_sale_20" becomes "pack1_sale_20" and then
	/// "pack1". Returns null when neither map has the key.
	/// </summary>
	public SCVGInAppItem getInAppItem ( string productIdentifier )
	{
		string protoBundleID = bundleID_;

		int loc  = 0 ;

		loc = productIdentifier.LastIndexOf(protoBundleID);
		if(loc != -1)
			productIdentifier = productIdentifier.Substring(loc + protoBundleID.Length); // remove the bundle prefix
		/* Get the "_sale_1" string length */
		int specialTokenLoc = productIdentifier.LastIndexOf("_sale_");

		/* Remove the substring "_sale_1"*/
		if(specialTokenLoc != -1)
			productIdentifier = productIdentifier.Substring(0, specialTokenLoc);

		/* Allocate a structure that would hold the result*/
		SCVGInAppItem inAppItem = null;

		/* Look for the item in the coins category*/
		inAppItem = ( SCVGInAppItem ) inAppCoinsItems.getValueForKey(productIdentifier);
		// If a coin item and a gem item share a key, the coin item wins, because the gem map is
		// only consulted on a miss.
		if ( inAppItem == null )
		{	/* Look for the item in the gems category*/
			inAppItem = ( SCVGInAppItem ) inAppGemsItems.getValueForKey(productIdentifier);
		}
		return inAppItem;
	}


	public void removeDelegate ()
	{

		if ( delegate_ != null )
		{
			delegate_ = null;
		}
	}

	/// <summary>
	/// Drops the current transaction only after a paid award. After a free award
	/// (isPurchasedCurrency_ false) the transaction stays referenced.
	/// </summary>
	public void consumeAllPendingPurchases ()
	{
		if (isPurchasedCurrency_) {
			currInAppTransaction_ = null;
			isPurchasedCurrency_ = false;
		}
	}

	/// <summary>
	/// Shows the thank-you popup with the pending amounts as text. An amount that is not positive
	/// is shown as "". Afterwards it closes both cycle flags and clears coins_, gems_ and bonus_,
	/// so any caller that needs the amounts must read them first.
	/// </summary>
	private void showMessageDialogAlert ()
	{
		string gems = "";
		string coins = "";
		if (gems_ > 0) {
			gems = gems_.ToString();
		}
		if (coins_ > 0) {
			coins = coins_.ToString();
		}
		SCAlertLayer layer;
		layer = SCAlertLayer.instance_.getInstance(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_THANK_YOU_TITLE), ELLocaleManager.EL_LOCAL_VALUE_CHAR("INAPP_CREDIT_POPUP_MSG"), gems, coins, bonus_, this);


		SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(layer);
		awardCurrencyMsg_ = "" ;

		isPurchaseCycleCompleted_ = true;
		purchaseConsumeCycleCompleted_ = true;
		coins_ =0;
		gems_ =0;
		bonus_ ="";
	}


	/// <summary>
	/// Shows dialogTitle/dialogMessage as a popup and closes the cycle. Callers must set both
	/// fields before calling it.
	/// </summary>
	private void showErrorDialogAlert ()
	{
		SCAlertLayer layer = SCAlertLayer.instance_.getInstance(dialogTitle, dialogMessage, this);

		SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(layer);
		awardCurrencyMsg_ = "" ;
		isPurchaseCycleCompleted_ = true;
		purchaseConsumeCycleCompleted_ = true;

	}

	private void hideDialogAlert ()
	{
		if ( dialogAlert_ != null )
		{
			dialogAlert_ = null;
		}
	}

	public void productsLoadedSuccessfully ()
	{
		Debug.Log ("  Products loaded successfully");
	}

	/// <summary>
	/// The delegate is told of the failure and cleared before the error popup is queued, so it sees
	/// no later callback for this attempt.
	/// </summary>
	public void failedToLoadProducts ()
	{
		isPurchaseCycleCompleted_ = true;
		purchaseConsumeCycleCompleted_ = true;
		isNewBuyItem_ = false;
		Debug.Log ("  Products loading failed");
		if ( delegate_ != null )
		{
			delegate_.inAppFailedForIdentifier() ;
			delegate_ = null;
		}

		dialogTitle = ELLocaleManager.EL_LOCAL_VALUE_CHAR( "Error !!!" );
		dialogMessage = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.KG_L_INAPP_PRODUCT_LOAD_FAILED) ;

		showErrorDialogAlert();
	}


	/// <summary>
	/// Accepts a completed store transaction. It records it as the current paid transaction and
	/// credits it immediately through updatePurchasesOnSuccess, which closes the cycle again.
	/// </summary>
	public void productConsumedSuccessfully (ELInAppCTransaction transaction)
	{
		isPurchasedCurrency_ = true;
		currInAppTransaction_ = transaction;
		currentProductIdentifier = transaction.getProductIdentifier();
		purchaseConsumeCycleCompleted_ = false;
		// authenticatePurchaseOnServer has an empty body, so nothing waits here and the credit
		// below runs at once.
		authenticatePurchaseOnServer();
		updatePurchasesOnSuccess();
	}

	public void authenticatePurchaseOnServer ()
	{
	}



	/// <summary>
	/// Closes the restore cycle and notifies the delegate once, then clears it so that a later
	/// callback cannot fire it again.
	/// </summary>
	public void failedToRestoreProduct ()
	{

		Debug.Log (" failedToRestoreProduct");

		isPurchaseCycleCompleted_ = true;
		purchaseConsumeCycleCompleted_ = true;
		isNewBuyItem_ = false;
		if ( delegate_ != null )
		{
			delegate_.inAppRestoreFailed();
			delegate_ = null;
		}
	}

	/// <summary>
	/// Restoring the product whose id equals the multiplier pack's id reapplies that pack. The
	/// delegate is notified and the cycle closed only when shouldRemove is true. Otherwise the flow
	/// stays open for further restored items.
	/// </summary>
	public void productRestoredSuccessfully (string transaction,bool shouldRemove)
	{

		Debug.Log (" productRestoredSuccessfully :  " + transaction);

		if(transaction.CompareTo(SCGameState.sharedGameState(true).getMultiplicationOfferManager().getPackageBunddleIdentifier()) == 0)
		{
			SCGameState.sharedGameState(true).getMultiplicationOfferManager().restoreMultiplierPack();
		}
		// product is restored successfully
		// do action acordingly
		if ( delegate_ != null &&  shouldRemove)
		{
			isPurchaseCycleCompleted_ = true;
			purchaseConsumeCycleCompleted_ = true;
			isNewBuyItem_ = false;
			delegate_.inAppRestoreSuccess();
			delegate_ = null;



		}

	}

	/// <summary>
	/// The transaction argument is not read. The failure only closes the cycle and notifies and
	/// clears the delegate.
	/// </summary>
	public void failedToConsumeProduct (ELInAppCTransaction transaction)
	{
		// failed to read the product
		// do action accordingly

		isPurchaseCycleCompleted_ = true;
		purchaseConsumeCycleCompleted_ = true;
		isNewBuyItem_ = false;
		if ( delegate_ != null )
		{
			delegate_.inAppFailedForIdentifier();
			delegate_ = null;
		}
	}
	/// <summary>
	/// Sets the pending amount and credits it straight away. updateCoins zeroes coins_ afterwards,
	/// so repeated calls credit each amount once.
	/// </summary>
	public void onAddCoins(int coins)
	{
		coins_ = coins;
		updateCoins();
	}
	public void onAddGems(int gems)
	{
		gems_ = gems;
		updateGems();
	}

	/// <summary>
	/// Records a paid award from a transaction without crediting it yet. A currency type containing
	/// "Gems" (for example "Gems" or "BonusGems") sets gems_; anything else sets coins_. The other
	/// amount is zeroed in both cases. The cycle stays open until a later callback credits the
	/// amounts and shows them.
	/// </summary>
	public void awardCurrency (ELInAppCTransaction transaction)
	{
		Debug.Log (" awardCurrency");

		logItems();

		currInAppTransaction_ = transaction;

		currentProductIdentifier = transaction.getProductIdentifier();

		if ( transaction.getCurrencyType().LastIndexOf("Gems") != - 1 )
		{
			gems_ = transaction.getCurrency() ;
			coins_ = 0;
			bonus_ = "";
		}
		else
		{
			gems_ = 0;
			bonus_ = "";
			coins_ = transaction.getCurrency();
		}

		isPurchasedCurrency_ = true;
		awardCurrencyMsg_ = transaction.getDisplayMsg() ;
		purchaseConsumeCycleCompleted_ = false ;

		authenticatePurchaseOnServer();
	}


	/// <summary>
	/// Free award from a transaction: the same gems-or-coins choice as awardCurrency, but
	/// isPurchasedCurrency_ is false. updateCurrency therefore credits from gems_/coins_ directly
	/// instead of looking up a store item.
	/// </summary>
	public void awardFreeCurrency (ELInAppCTransaction transaction)
	{
		Debug.Log (" awardFreeCurrency ");
		purchaseConsumeCycleCompleted_ = false ;
		currInAppTransaction_ = transaction;

		currentProductIdentifier = transaction.getProductIdentifier();

		// Here we no need to check auth. for Free
		//returns only coins or gems.
		if ( transaction.getCurrencyType().LastIndexOf("Gems") != - 1 )
		{
			gems_ = transaction.getCurrency() ;
			coins_ = 0;
			bonus_ = "";
		}
		else
		{
			gems_ = 0;
			coins_ = transaction.getCurrency();
			bonus_ = "";
		}
		isPurchasedCurrency_ = false;
		awardCurrencyMsg_ = transaction.getDisplayMsg();
		updateCurrency();
	}

	/// <summary>
	/// Free award with explicit amounts. If both coins and gems are positive, updateCurrency
	/// credits only the gems, because its gem branch comes first.
	/// </summary>
	public void awardFreeCurrency (int coins, int gems, string msg)
	{
		Debug.Log (" awardFreeCurrency ");
		gems_ =  gems;
		coins_ = coins;
		bonus_ = "";
		awardCurrencyMsg_ = msg;
		isPurchasedCurrency_ = false;

		updateCurrency();
	}

	/// <summary>
	/// Credits one amount of one currency. For a paid award it looks up the item for
	/// currentProductIdentifier and uses the item's type. Coins may be raised by a bonus offer
	/// there. If no item is found, amount stays 0 and a zero add is still logged. For a free award,
	/// gems take precedence over coins.
	/// </summary>
	public void updateCurrency ()
	{
		int amount = 0;
		kGPremiumItemType premiumItemType = kGPremiumItemType.kItemCoin;


		SCUser user = SCGameState.sharedGameState(true).getUser();
		SCUserState userState = SCGameState.sharedGameState(true).getUserStats();
		if ( isPurchasedCurrency_ )
		{
			SCVGInAppItem inAppItem = getInAppItem( currentProductIdentifier );
			if ( inAppItem != null )
			{
				premiumItemType = inAppItem.getPremiumItemType();
				string productIdentifier = inAppItem.getBundleIdentifier();

				SCInAppOfferModel offerData = SCInAppOffersManager.sharedInstance().getOfferDataForInAppItemR( inAppItem);

				// For coins, the pre-bonus amount feeds updateMaxPurchasedCoins, and coins_ is
				// overwritten with the bonus-adjusted amount so that later popups show what was
				// actually credited.
				if ( premiumItemType == kGPremiumItemType.kItemCoin && coins_ > 0 )
				{

					amount  =  coins_ ;
					userState.updateMaxPurchasedCoins( amount );

					if ( offerData.getOfferType() == kInAppOfferType.kOfferTypeBonus )
					{
						int offerRate = offerData.getOfferRate();
						amount = (int) SCUtil.getInAppBonusAmount( amount , offerRate ) ;
						coins_ = amount;
					}
				}
				else if ( premiumItemType == kGPremiumItemType.kItemGem  && gems_ > 0 )
				{
					amount = gems_ ;
				}
			}
		}
		else if ( gems_ > 0 )
		{
			amount  =  gems_;
			premiumItemType = kGPremiumItemType.kItemGem;
		}
		else if ( coins_ > 0 )
		{
			amount =  coins_;
			premiumItemType = kGPremiumItemType.kItemCoin;
		}
		SCMainController.sharedMainController(true).updateAndLogCurrency("", amount, kGArithmaticOperationType.kGArithmaticAdd, premiumItemType, "INAPPGEMS");

		if (delegate_ != null) {
			delegate_.inAppSuccessForIdentifierBeforeForcePost ();
		}
		SCControlLayer.sharedControlLayer (true).updatePlayerHud (0f);
		// Posting is resumed after the HUD refresh. This pairs with the stopPosting done in
		// updatePurchasesOnSuccess.
		SCGameState.sharedGameState (true).resumePosting ();
	}

	/// <summary>
	/// Credits pending coins to the currency log and the user's purchased total, refreshes the HUD
	/// and forces a game-state post. A zero or negative coins_ does nothing.
	/// </summary>
	public void updateCoins ()
	{
		if ( coins_ > 0 )
		{
			SCUser user = SCGameState.sharedGameState(true).getUser();
			SCUserState userState = SCGameState.sharedGameState(true).getUserStats();

			userState.updateMaxPurchasedCoins(coins_);

			SCMainController.sharedMainController(true).updateAndLogCurrency("", coins_, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "INAPPCOINS");
			user.updatePurchasedCoins(kGArithmaticOperationType.kGArithmaticAdd, coins_);
			SCControlLayer.sharedControlLayer (true).updatePlayerHud (0f);
			SCGameState.sharedGameState (true).resumePosting ();

			forcePostGameState ();
			coins_ = 0;
		}
	}

	/// <summary>
	/// Unlike updateCoins, this neither updates purchase maxima or user totals nor forces a post.
	/// It logs the currency, refreshes the HUD and clears gems_.
	/// </summary>
	public void updateGems ()
	{
		if ( gems_ > 0 )
		{
			SCUser user = SCGameState.sharedGameState(true).getUser();
			SCUserState userState = SCGameState.sharedGameState(true).getUserStats();

			SCMainController.sharedMainController(true).updateAndLogCurrency("", gems_, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "INAPPGEMS");

			SCControlLayer.sharedControlLayer (true).updatePlayerHud (0f);
			SCGameState.sharedGameState (true).resumePosting ();

			gems_ = 0;
		}
	}

	/// <summary>
	/// Entry point for a finished store purchase. It wraps the product id in an ELInAppCTransaction
	/// and credits it through productConsumedSuccessfully first. It then tells the starter pack
	/// manager, logs price and receipt to analytics, and finally notifies the delegate. Before
	/// that, the delegate has already received inAppSuccessForIdentifierBeforeForcePost from the
	/// credit step.
	/// </summary>
	public void productPurchasedSuccessfully(InAppTransactionProduct transaction)
	{
		currentProductIdentifier = transaction.Product.definition.id;
		ELInAppCTransaction elTransaction = new ELInAppCTransaction();
		elTransaction.setProductIdentifier(currentProductIdentifier);
		productConsumedSuccessfully(elTransaction);
		SCVGInAppItem inAppItem = getInAppItem(currentProductIdentifier);
		string tiltle = "";
		string itemType = "";
		if(inAppItem != null && inAppItem.getPremiumItemType() == kGPremiumItemType.kItemStarterPack)
		{
			SCGameState.sharedGameState(true).getStarterPackManager().inAppPurchaseSuccessForIdentifier() ;
			itemType = "Starter Pack";
		}
		else
		if(inAppItem != null && inAppItem.getPremiumItemType() == kGPremiumItemType.kItemCoin)
		{
			itemType = "Virtual Currency Coins";
		}
		else
		if(inAppItem != null && inAppItem.getPremiumItemType() == kGPremiumItemType.kItemGem)
		{
			itemType = "Virtual Currency Gems";
		}
		tiltle = transaction.Product.metadata.localizedTitle;
		
		string cur_productId=currentProductIdentifier;
		var product=transaction.Product;
		string Receipt=product.receipt;			
		string currency=product.metadata.isoCurrencyCode;
		// Price in minor units: a localized price of 4.99 becomes 499. Decimal.ToInt32 truncates
		// toward zero, so 4.995 × 100 = 499.5 also gives 499.
		int priceInCents=Decimal.ToInt32(product.metadata.localizedPrice*100);
		// The receipt JSON is parsed twice. The outer object's Payload string is itself JSON, and
		// its json and signature fields are forwarded to analytics.
		PayloadAndroid payload = JsonUtility.FromJson<PayloadAndroid>(JsonUtility.FromJson<Receipt>(Receipt).Payload);
		
		SCAnalyticsManager.sharedSCAnalyticsManager(true).LogInApps(currency, priceInCents, tiltle,cur_productId, itemType, payload.json, payload.signature);
		if ( delegate_ != null )
		{
			delegate_.inAppPurchaseSuccessForIdentifier();
		}
	}



	/// <summary>
	/// Credits the product named by currentProductIdentifier. Posting is stopped first so that no
	/// state post runs while the reward effects and popups are on screen. Coins and gems add the
	/// item's points; a starter pack adds its coins, gems and one deco item. The in-app count is
	/// incremented and posting resumed even when no item matches the id.
	/// </summary>
	public void updatePurchasesOnSuccess()
	{   
		// Unlock in-App Purchases. - No need for ads if user buys items in the store.
		PlayerPrefs.SetInt("Ads" , 1)	 ;

		//Log Entry for InApp Purchases event.
		SCInAppAndAdsLog.instance.LogInAppPurchased(currentProductIdentifier);


		// The cycle is marked complete before crediting, so getPurchaseConsumeCycleCompleted
		// already reports true while the grants below run.
		isPurchaseCycleCompleted_ = true;
		purchaseConsumeCycleCompleted_ = true;

		SCUser user = SCGameState.sharedGameState(true).getUser();
		SCUserState userState = SCGameState.sharedGameState(true).getUserStats();

		//don't post while the pop ups are on
		SCGameState.sharedGameState(true).stopPosting();
		/* Identifying the id that has been purchased*/
		SCVGInAppItem inAppItem = getInAppItem( currentProductIdentifier );
		/* The current in-apps is available for the purchase */
		if ( inAppItem != null )
		{
			int amount = inAppItem.getPoints() ;
			float defaultPrice = inAppItem.getDefaultPrice();
			string bundleIdentifier = inAppItem.getBundleIdentifier();

			SCInAppOfferModel offerData =  SCInAppOffersManager.sharedInstance().getOfferDataForInAppItemR( inAppItem);
			// The sale price is computed here but nothing below reads it. The amount credited is
			// always the item's points.
			if (inAppItem.getPremiumItemType() != kGPremiumItemType.kItemStarterPack  && offerData.getOfferType() == kInAppOfferType.kOfferTypeSale)
			{
				int offerRate = offerData.getOfferRate() ;

				float salePrice = inAppItem.getOfferValueForRate( offerRate );
			}

			if ( inAppItem.getPremiumItemType() == kGPremiumItemType.kItemCoin )
			{
				userState.updateMaxPurchasedCoins( amount );

				if ( offerData.getOfferType() == kInAppOfferType.kOfferTypeBonus  && ( ! currentProductIdentifier.Contains("_sale_") ) )
				{
					int offerRate =offerData.getOfferRate();
				}
				coins_ = amount;
				SCMainController.sharedMainController(true).updateAndLogCurrency("", amount, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "INAPPCOINS");
				// Each coin purchase creates a new GameObject to host the fly-in effect. The
				// effect starts at the offer bundle's position and shows one effect per credited
				// amount unit, as passed to createBezierStars.
				SCBezierEffectControlLayer bezierControl = new GameObject().AddComponent(typeof(SCBezierEffectControlLayer)) as SCBezierEffectControlLayer;
				bezierControl.createBezierStars(OfferBundleScript.getInstance().gameObject.transform.position, amount, kBezierEffectType.kBezierEffectTypeCoin, "Common/coin_icon", 0f);

				if(Constants.IsAndroidDevice()){
					// On Android the grant is also reported to the conversion SDK. The product id
					// entry carries -1, and the same dictionary shape is sent to CustomLogs on
					// every platform.
					GameOfWhales.Converting(new Dictionary<string, long>
						{
							{ inAppItem.getPremiumItemType().ToString(), amount }, 
							{ currentProductIdentifier, -1 }
						},"InAppPopUp");
				}
				CustomLogs.instance.logEvent(new Dictionary<string, long>
					{
						{ inAppItem.getPremiumItemType().ToString(), amount }, 
						{ currentProductIdentifier, -1 }
					},"InAppPopUp"
				);

			}
			else if ( inAppItem.getPremiumItemType() == kGPremiumItemType.kItemGem )
			{
				gems_ = amount;

				SCMainController.sharedMainController(true).updateAndLogCurrency("", amount, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "INAPPGEMS");
				SCBezierEffectControlLayer bezierControl = new GameObject().AddComponent(typeof(SCBezierEffectControlLayer)) as SCBezierEffectControlLayer;
				bezierControl.createBezierStars(OfferBundleScript.getInstance().gameObject.transform.position, amount, kBezierEffectType.kBezierEffectTypeBuck, "Common/gem_icon", 0f);

				if(Constants.IsAndroidDevice()){
					GameOfWhales.Converting(new Dictionary<string, long>
						{
							{ inAppItem.getPremiumItemType().ToString(), amount }, 
							{ currentProductIdentifier, -1 }
						},"InAppPopUp");
				}
				CustomLogs.instance.logEvent(new Dictionary<string, long>
					{
						{ inAppItem.getPremiumItemType().ToString(), amount }, 
						{ currentProductIdentifier, -1 }
					},"InAppPopUp"
				);

			}
			else if ( inAppItem.getPremiumItemType() == kGPremiumItemType.kItemStarterPack )
			{
				SCStarterPackModel starterPackModel = SCGameState.sharedGameState(true).getStarterPackManager().getStarterPackModel();

				if ( starterPackModel != null )
				{
					// Starter pack contents come from the manager's current model, not from the
					// store item. If the model is null, nothing is credited for this purchase.
					coins_ = starterPackModel.getCoins() ;
					gems_ = starterPackModel.getGems() ;

					bonus_ = starterPackModel.getDecoItemKey() ;

					userState.updateMaxPurchasedCoins(coins_) ;
					userState.updateMaxPurchasedGems(gems_);

					SCMainController.sharedMainController(true).updateAndLogCurrency("", coins_, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "STARTERPACKINAPPCOINS");
					SCMainController.sharedMainController(true).updateAndLogCurrency("", gems_, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "STARTERPACKINAPPGEMS");


					// Adds exactly one of the deco item at position (0, 0). The bonus_ key is kept
					// so that the thank-you popup can show it.
					SCGameState.sharedGameState(true).getInventoryManager().addItemForKey(bonus_, 1, new Vector2(0, 0), true);
					user.updatePurchasedCoins(kGArithmaticOperationType.kGArithmaticAdd, coins_);
					user.updatePurchasedBucks(kGArithmaticOperationType.kGArithmaticAdd, gems_);

					SCControlLayer.sharedControlLayer(true).StarterPackHandler(gems_,coins_);
					if(Constants.IsAndroidDevice()){
						GameOfWhales.Converting(new Dictionary<string, long>
							{
								{ kGPremiumItemType.kItemCoin.ToString(), coins_ }, 
								{ kGPremiumItemType.kItemGem.ToString(), gems_ }, 
								{ VGObject.getObjectForKey(starterPackModel.getDecoItemKey()).getName(), 1 }, 
								{ currentProductIdentifier, -1 }
							},"StarterPackPopUp");
					}
					CustomLogs.instance.logEvent(new Dictionary<string, long>
						{
							{ kGPremiumItemType.kItemCoin.ToString(), coins_ }, 
							{ kGPremiumItemType.kItemGem.ToString(), gems_ }, 
							{ VGObject.getObjectForKey(starterPackModel.getDecoItemKey()).getName(), 1 }, 
							{ currentProductIdentifier, -1 }
						},"StarterPackPopUp"
					);
				}
			}

			/* Resetting the current bundle identifier here */
			PlayerPrefs.SetString(Constants.CURRENT_CLICKED_INAPP_ITEM, "") ;
		}

		/* procure messages */

		if ( delegate_ != null )
		{
			delegate_.inAppSuccessForIdentifierBeforeForcePost() ;
		}
		SCGameState.sharedGameState(true).getUserStats().incrementInappCount() ;
		SCGameState.sharedGameState(true).resumePosting();

	}

	/// <summary>
	/// Same crediting as updatePurchasesOnSuccess, but for an explicit pending product id. It
	/// creates no effects, sends no analytics and does not call the starter pack HUD handler. It
	/// refreshes the HUD once when an item matches. currentProductIdentifier is left unchanged.
	/// </summary>
	public void updatePendingPurchasesOnSuccess (string BundleIdentifier)
	{
		// Unlock in-App Purchases. - No need for ads if user buys items in the store.
		PlayerPrefs.SetInt("Ads" , 1)	 ;
		
		//Log Entry for InApp Purchases event.
		SCInAppAndAdsLog.instance.LogInAppPurchased(BundleIdentifier);
		
		
		isPurchaseCycleCompleted_ = true;
		purchaseConsumeCycleCompleted_ = true;
		
		SCUser user = SCGameState.sharedGameState(true).getUser();
		SCUserState userState = SCGameState.sharedGameState(true).getUserStats();
		
		//don't post while the pop ups are on
		SCGameState.sharedGameState(true).stopPosting();
		/* Identifying the id that has been purchased*/
		SCVGInAppItem inAppItem = getInAppItem( BundleIdentifier );
		/* The current in-apps is available for the purchase */
		if ( inAppItem != null )
		{
			int amount = inAppItem.getPoints() ;
			float defaultPrice = inAppItem.getDefaultPrice();
			string bundleIdentifier = inAppItem.getBundleIdentifier();
			
			SCInAppOfferModel offerData =  SCInAppOffersManager.sharedInstance().getOfferDataForInAppItemR( inAppItem);
			if (inAppItem.getPremiumItemType() != kGPremiumItemType.kItemStarterPack  && offerData.getOfferType() == kInAppOfferType.kOfferTypeSale)
			{
				int offerRate = offerData.getOfferRate() ;
				
				float salePrice = inAppItem.getOfferValueForRate( offerRate );
			}
			
			/* Handling the coins product-iD */
			if ( inAppItem.getPremiumItemType() == kGPremiumItemType.kItemCoin )
			{
				userState.updateMaxPurchasedCoins( amount );
				
				// The "_sale_" check reads currentProductIdentifier and not BundleIdentifier.
				// Neither value changes the credited amount, which is always the item's points.
				if ( offerData.getOfferType() == kInAppOfferType.kOfferTypeBonus  && ( ! currentProductIdentifier.Contains("_sale_") ) )
				{
					int offerRate = offerData.getOfferRate();
				}
				coins_ = amount;
				
				SCMainController.sharedMainController(true).updateAndLogCurrency("", amount, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "INAPPCOINS");
				
			}
			/* Handling the buck product-iD */
			else if ( inAppItem.getPremiumItemType() == kGPremiumItemType.kItemGem )
			{
				gems_ = amount;
				
				SCMainController.sharedMainController(true).updateAndLogCurrency("", amount, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "INAPPGEMS");
				
			}
			/* WHen the player buys the startpack */
			else if ( inAppItem.getPremiumItemType() == kGPremiumItemType.kItemStarterPack )
			{
				SCStarterPackModel starterPackModel = SCGameState.sharedGameState(true).getStarterPackManager().getStarterPackModel();
				
				if ( starterPackModel != null )
				{
					coins_ = starterPackModel.getCoins() ;
					gems_ = starterPackModel.getGems() ;
					
					bonus_ = starterPackModel.getDecoItemKey() ;
					
					userState.updateMaxPurchasedCoins(coins_) ;
					userState.updateMaxPurchasedGems(gems_);
					
					SCMainController.sharedMainController(true).updateAndLogCurrency("", coins_, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "STARTERPACKINAPPCOINS");
					SCMainController.sharedMainController(true).updateAndLogCurrency("", gems_, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "STARTERPACKINAPPGEMS");
					
					
					SCGameState.sharedGameState(true).getInventoryManager().addItemForKey(bonus_, 1, new Vector2(0, 0), true);
					user.updatePurchasedCoins(kGArithmaticOperationType.kGArithmaticAdd, coins_);
					user.updatePurchasedBucks(kGArithmaticOperationType.kGArithmaticAdd, gems_);
				}
			}
			
			Debug.Log("updatePlayerHud...");
			SCControlLayer.sharedControlLayer(true).updatePlayerHud(0f) ;
			
			/* Resetting the current bundle identifier here */
			PlayerPrefs.SetString(Constants.CURRENT_CLICKED_INAPP_ITEM, "") ;
		}
		
		/* procure messages */
		
		if ( delegate_ != null )
		{
			delegate_.inAppSuccessForIdentifierBeforeForcePost() ;
		}
		SCGameState.sharedGameState(true).getUserStats().incrementInappCount() ;
		SCGameState.sharedGameState(true).resumePosting();
		
	}
	/// <summary>
	/// Posts the game state now, unless a post is already in progress or posting is disabled, in
	/// which case it takes the secondRootForForcePostGameState path. Paid awards use the variant
	/// that also updates in-app status when the config requires authentication. This object is
	/// handed to the handler in both variants.
	/// </summary>
	public void forcePostGameState ()
	{
		if ( SCGameState.sharedGameState(true).getGameStateHandler().getPostInProgress() ||SCGameState.sharedGameState (true).isPostingDisabled ()) { 
			Debug.Log ("  forcePostGameState() inProgress");
			secondRootForForcePostGameState() ;
		}
		else
		{
			Debug.Log("  forcePostGameState() posting");
			if (isPurchasedCurrency_ && VGGameConfig.sharedInstance().shouldAuthenticateInApp())
				SCGameState.sharedGameState(true).getGameStateHandler().forcePostGameStateAndUpdateInappStatus(this, true);
			else
				SCGameState.sharedGameState(true).getGameStateHandler().forcePostGameState(this, true);
		}
	}
	private void unsechaduleSelector ()
	{
		delegate_ = null ;
	}
	private void secondRootForForcePostGameState ()
	{
		Debug.Log ("  secondRootForForcePostGameState()");
		secondRootForForcePostGameState();
		forcePostGameState() ;
	}

	/// <summary>
	/// Store purchase failure. It closes the cycle, notifies the delegate once and clears it. No
	/// error popup is shown on this path.
	/// </summary>
	public void failedToPurchaseProduct (string transaction)
	{
		// purcahse is failed
		// display an alert to user

		isPurchaseCycleCompleted_ = true;
		purchaseConsumeCycleCompleted_ = true;
		isNewBuyItem_ = false;
		//notify the delegate
		if ( delegate_ != null )
		{
			delegate_.inAppFailedForIdentifier() ;
			delegate_ = null;
		}
	}



	public void inAppShowProgress ()
	{
		Debug.Log ("  Show Progress");
	}

	public void inAppHideProgress ()
	{
		Debug.Log ("  Hide Progress");
	}

	/// <summary>
	/// Detaches the caller and marks the cycle finished in one step. After this call, late wrapper
	/// callbacks find no delegate to notify.
	/// </summary>
	public void setDelegateNil ()
	{

		delegate_ = null;
		isNewBuyItem_ = false;
		isPurchaseCycleCompleted_ = true;
		purchaseConsumeCycleCompleted_ = true;
	}

	/// <summary>
	/// Wraps each recorded transaction id in its own map under KEY_TRANSACTION_DATA_ID. Example:
	/// ids ["a", "b"] give [{id: "a"}, {id: "b"}]. The array is cleared after a successful post in
	/// scRequestSucess.
	/// </summary>
	public ELArray getAuthenticatedTransactionIdsArrayR ()
	{
		ELArray transactionArray = new ELArray();
		// Parsing the transaction array and sending the data.
		for (int i = 0; i < transactionIdArray_.count(); i++)
		{
			// Parsing the transaction array and sending the data.
			ELMap transactionMap = new ELMap();
			transactionMap.setKeyValue(Constants.KEY_TRANSACTION_DATA_ID  ,  ( ELString )transactionIdArray_.getValueAtIndex( i ) );
			transactionArray.addValue( transactionMap );
		}
		return transactionArray;
	}

	/// <summary>
	/// Walks the gem map and fetches each item, but records nothing. buyItem and awardCurrency call
	/// it without depending on any result.
	/// </summary>
	public void logItems ()
	{

		if ( inAppGemsItems != null )
		{
			ELArray itemKeys = inAppGemsItems.getAllKeysN() ;
			int itemCount = itemKeys.count();

			for(int i=0 ; i<itemCount ; i++)
			{
				string itemKey =  itemKeys.getStringValueAtIndex( i , "" ) ;
				if(itemKey.CompareTo("") != 0)
				{
					SCVGInAppItem inAppItem =  ( SCVGInAppItem )  inAppGemsItems.getValueForKey( itemKey );
				}
			}
		}
	}

	/// <summary>
	/// Completion of a game-state post after a purchase. It finishes the buy in the wrapper, shows
	/// the thank-you popup when an amount is pending, notifies the delegate, picks an analytics
	/// subcategory by item type, lets the starter pack manager finish, and restarts the post
	/// mechanism.
	/// </summary>
	public void scRequestSucess (VGRequestHandler aRequestHandler)
	{
		Debug.Log (" InApp Posting success.");
		ELInAppCWrapper.sharedInstance().finishProductBuy() ;
		SCVGInAppItem inAppItem = getInAppItem( currentProductIdentifier );
		isNewBuyItem_ = false;
		// If currency available - show Message.
		if ( coins_ > 0 || gems_ > 0 )
		{
			// Without a supplied message, the text is built from the larger-priority amount: gems
			// first, then coins. Example: gems_ 50 gives "<INAPP_CREDIT_MSG> 50 <GEMS>".
			if ( awardCurrencyMsg_.Length == 0 )
			{
				int amount = 0;
				string abbr = null;
				if ( gems_ > 0 )
				{
					amount = gems_ ;
					abbr = ELLocaleManager.EL_LOCAL_VALUE_CHAR("GEMS");
				}
				else if ( coins_ > 0 )
				{
					amount = coins_;
					abbr = ELLocaleManager.EL_LOCAL_VALUE_CHAR("COINS_TEXT");
				}

				string currencyMsg = ELLocaleManager.EL_LOCAL_VALUE_CHAR("INAPP_CREDIT_MSG") + " " + amount + " " + abbr;
				dialogMessage = currencyMsg;
			}
			else
			{
				dialogMessage = awardCurrencyMsg_;
			}

			// The popup clears coins_/gems_, so the message above must be built first. Transaction
			// ids are dropped only after a currency popup was shown.
			showMessageDialogAlert();
			transactionIdArray_.emptyVector();
		}

		var subCategory = Constants.ANALYTICS_LOG_EVID_INAPPGEMS;

		if ( delegate_ != null )
		{
			if ( delegate_ != null )
			{
				subCategory = Constants.ANALYTICS_LOG_EVID_INAPPGEMS2;
			}
			delegate_.inAppSuccessForIdentifier() ;
		}
		if ( inAppItem != null && currInAppTransaction_ != null  )
		{
			// Parameterizing the InApp Analytics parameters.
			kGPremiumItemType premiumItemType = inAppItem.getPremiumItemType();
			// The switch overrides the delegate-based default only for the three known item types.
			// Any other type keeps INAPPGEMS or INAPPGEMS2.
			switch( premiumItemType )
			{
			case kGPremiumItemType.kItemCoin:
				subCategory = Constants.ANALYTICS_LOG_EVID_INAPPCOINS;
				break;
			case kGPremiumItemType.kItemGem:
				subCategory = Constants.ANALYTICS_LOG_EVID_INAPPGEMS ;
				break;
			case kGPremiumItemType.kItemStarterPack:
				subCategory = Constants.ANALYTICS_LOG_EVID_INAPPSTARTERPACK;
				break;
			}

			SCInAppOfferModel offerData =  SCInAppOffersManager.sharedInstance().getOfferDataForInAppItemR( inAppItem );
			float defaultPrice = inAppItem.getDefaultPrice();
			if ( offerData.getOfferType() == kInAppOfferType.kOfferTypeSale )
			{
				int saleRateInPercentage = offerData.getOfferRate();

				float salePrice = inAppItem.getOfferValueForRate( saleRateInPercentage );
			}

			if ( isPurchasedCurrency_ == true )
			{
				if ( premiumItemType != kGPremiumItemType.kItemCoin && premiumItemType != kGPremiumItemType.kItemGem )
				{
					if ( premiumItemType == kGPremiumItemType.kItemStarterPack )
					{
						SCStarterPackModel starterPackModel = SCGameState.sharedGameState(true).getStarterPackManager().getStarterPackModel() ;
						if ( starterPackModel != null )
						{
							int coins = starterPackModel.getCoins() ;
							int gems = starterPackModel.getGems() ;
							string item = starterPackModel.getDecoItemKey() ;
						}
					}
				}
			}
			/* to invoke the poll that is added during buy function */
			if ( premiumItemType == kGPremiumItemType.kItemStarterPack )
			{
				// The starter pack manager is notified only when both the item and the current
				// transaction are present.
				SCGameState.sharedGameState(true).getStarterPackManager().inAppSuccessForIdentifier();
			}
		}

		// Stopping and then starting the post mechanism restarts its schedule after this post.
		SCGameState.sharedGameState(true).stopPostMechanism();
		SCGameState.sharedGameState(true).startPostMechanism();

	}

	/// <summary>
	/// Post failure: it hides progress, closes the cycle, and notifies and clears the delegate. It
	/// does not touch coins_/gems_, so pending amounts stay set.
	/// </summary>
	public void scRequestFailed (VGRequestHandler aRequestHandler, int astatusCode)
	{
		inAppHideProgress();
		isNewBuyItem_ = false;
		Debug.Log (" InApp Posting failed.");
		isPurchaseCycleCompleted_ = true;
		purchaseConsumeCycleCompleted_ = true;
		if ( delegate_ != null )
		{
			delegate_.inAppFailedForIdentifier();
			delegate_=null;
		}

	}

	/// <summary>
	/// Treated exactly as a failure with no handler and status 0.
	/// </summary>
	public void scRequestAbort ()
	{
		Debug.Log (" InApp scRequestAbort.");
		scRequestFailed(null,0);
	}

	/// <summary>
	/// Verification reply. It records a transaction id and then credits through updateCurrency when
	/// Muneris is integrated, otherwise through updatePurchasesOnSuccess. Completion-tag and other
	/// replies only log.
	/// </summary>
	private void vgRequestSucess (VGRequestHandler aRequestHandler)
	{
		if(aRequestHandler.getTag()==INAPP_VERIFY_TAG)
		{
			// Congratulate Message.

			Debug.Log (" authentication on server success");

			isPurchasedCurrency_ = true ;

			if ( currInAppTransaction_ != null )
			{

				// Falls back to timestamp + "." + user id when the order id is null or empty.
				// Example: timestamp "T" and user "U" give "T.U".
				string transactionIdentifier = currInAppTransaction_.getOrderId() ;//InApp orderId
				if( string.IsNullOrEmpty(transactionIdentifier)  )
				{
					transactionIdentifier = currInAppTransaction_.getTransactionTimeStamp() + "." + SCGameState.sharedGameState( true ).getUser().getUserId() ;
				}
				transactionIdArray_.addValue( new ELString( transactionIdentifier ) ) ;
			}
			if (VGGameConfig.sharedInstance().isMunerisIntegrated())
			{
				updateCurrency ();
			}
			else
				updatePurchasesOnSuccess ();

			Debug.Log ("  productConsumedSuccessfully()");
		}
		else if(aRequestHandler.getTag()==INAPP_COMPLETE_TAG)
		{
		}
		else
		{
			Debug.Log (" vgRequestSucess() called");
		}
	}

	/// <summary>
	/// Verification failure handling. With status code 1018, the transaction state is read from the
	/// response's action_data map, and a missing map leaves the state at None. Any other status
	/// code marks a restart, drops the delegate without a failure callback, and sets a
	/// connection-lost message. Replies with other tags only close the cycle.
	/// </summary>
	private void vgRequestFailed (VGRequestHandler aRequestHandler, int astatusCode)
	{

		if(aRequestHandler.getTag()==INAPP_VERIFY_TAG)
		{

			if ( isNewBuyItem_ )
			{
				inAppHideProgress();
				isNewBuyItem_ = false;
			}
			if ( astatusCode == 1018 )
			{
				VGResponse vgResponse = aRequestHandler.getResponse() ;
				string transactionIdentifier = "";//holdsOrderID
				kSCTransactionState transactionState = kSCTransactionState.kSCTransactionStateNone;

				if ( vgResponse != null )
				{
					ELMap responseMap = vgResponse.getResponseMap() ;

					if ( responseMap != null )
					{
						ELMap transactionMap = ( ELMap ) responseMap.getValueForKey("action_data") ;
						if ( transactionMap != null )
						{
							transactionIdentifier = transactionMap.getStringValueForKey(Constants.KEY_TRANSACTION_DATA_ID, "") ;
							// The state arrives as a string and is converted to the enum. A
							// missing value defaults to "0".
							transactionState = (kSCTransactionState)int.Parse(transactionMap.getStringValueForKey(Constants.KEY_TRANSACTION_DATA_STATE, "0")) ;
						}
					}
				}

				if ( transactionState == kSCTransactionState.kSCTransactionStatePending )
				{

					//  purchase is successful but pending fro validation
					if ( string.IsNullOrEmpty(transactionIdentifier) )
					{
						transactionIdArray_.addValue( new ELString( transactionIdentifier ) );

						if(VGGameConfig.sharedInstance().isMunerisIntegrated())
						{
							updateCurrency();
							return ;
						}
						else
						{
							updatePurchasesOnSuccess();
							return ;
						}
					}

				}
				else
				{
					// A non-pending state is final: the cycle closes, the delegate hears of the
					// failure, and the wrapper buy is finished. The message depends on the state:
					// None means the authentication failed, any other value means the transaction
					// was already used.
					isPurchaseCycleCompleted_ = true;
					purchaseConsumeCycleCompleted_ = true;

					if ( delegate_ != null )
					{
						delegate_.inAppFailedForIdentifier() ;
						delegate_=null;
					}

					//  set the dialog messages respectively
					if ( transactionState == kSCTransactionState.kSCTransactionStateNone )
					{
						dialogMessage = "Transaction authentication failed!";
					}
					else
					{
						dialogMessage = "This transaction has already been consumed";
					}
					dialogTitle = ELLocaleManager.EL_LOCAL_VALUE_CHAR( "Error !!!" ) ;

					ELInAppCWrapper.sharedInstance().finishProductBuy() ;
					return ;
				}
			}
			else
			{
				isRestartGame_ = true ;
				delegate_=null;
				isPurchaseCycleCompleted_ = true;
				purchaseConsumeCycleCompleted_ = true;

				dialogTitle = ELLocaleManager.EL_LOCAL_VALUE_CHAR("Error !!!" ) ;
				dialogMessage = ELLocaleManager.EL_LOCAL_VALUE_CHAR( "NETWORK_MESSAGE_CONNECTION_LOST" ) ;

				return ;

			}
		}
		else if(aRequestHandler.getTag()==INAPP_COMPLETE_TAG)
		{
			isPurchaseCycleCompleted_ = true;
			purchaseConsumeCycleCompleted_ = true;
		}
		else
		{
			isPurchaseCycleCompleted_ = true;
			purchaseConsumeCycleCompleted_ = true;
		}
	}



	/// <summary>
	/// Dialog button handler. For the dialog tagged 1, button 0 retries buyItem with the same
	/// product and delegate; the starter pack flag falls back to false. Any other dialog reports
	/// success to the delegate.
	/// </summary>
	public void clickButtonAtIndex (int buttonIndex, ELDialogView pSenderObject)
	{

		isNewBuyItem_ = false;
		hideDialogAlert();

		if ( pSenderObject.tag == 1 )
		{
			if ( buttonIndex == 0 )
			{

				buyItem(currentProductIdentifier , delegate_ );
			}
		}
		else if ( delegate_ != null )
		{
			delegate_.inAppSuccessForIdentifier() ;
		}
	}

	public void inAppFlowStarted ()
	{
		Debug.Log (" inAppFlowStarted() called");
	}

	public void inAppFlowEnded ()
	{
		onInappEnd();
		Debug.Log ("  inAppFlowEnded");
	}

	private void onInappEnd ()
	{
		Debug.Log (" onInappEnd() called");
	}

	/// <summary>
	/// Lets callers wait for the current purchase or restore. The value is false from the start of
	/// a flow until a success, failure or dialog path sets it back to true.
	/// </summary>
	public bool getPurchaseConsumeCycleCompleted ()
	{
		return purchaseConsumeCycleCompleted_;
	}
}
