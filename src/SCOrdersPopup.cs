/*
 * Runs the truck orders popup: a list of order cells plus a detail panel of up to six required
 * items, with ship, delete and speed-up controls. sharedOrderPopup(true) resets clickability,
 * labels and visibility. populateOrdersView then loads the orders map from the truck order
 * manager, and refreshViews redraws every cell and the panel for the selected order. Button
 * handlers clear isClickable while they act and restore it through enableTouchCB. Speed-up spends
 * gems through SCResourceChecker, and resourceNeededCallback resumes a pending ship. Order
 * positions and selectedOrderIndex are 1-based and index the cell list minus one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SCOrdersPopup  : SCUIObject
{
	#region Public Variables
	#endregion

	#region Private Var enums
	/// <summary>
	/// Records which button started an action so resourceNeededCallback knows what to resume; only
	/// the ship state leads to further work there.
	/// </summary>
	private enum kSCOrderButtonPressedState // To maintain state for order board
	{
		kSCDefault,
		kSCShipOrderPressed,
		kSCSpeedupOrderPressed,
		kSCDeleteOrderPressed
	}
	#endregion
	#region Private Variables

	/// <summary>
	/// Guards shipOrder and deleteOrderCliked against repeat taps. It is cleared when an action
	/// starts and set again by enableTouchCB or sharedOrderPopup(true).
	/// </summary>
	private bool isClickable;
	/// <summary>
	/// Orders keyed by the string held in selectedOrder, reloaded from the truck order manager on
	/// each populateOrdersView.
	/// </summary>
	private ELMap ordersMap_;
	[SerializeField]
	private List<SCOrderItem> orderItemsArray;
	[SerializeField]
	private List<SCOrderItemMenuCell> ordersMenuArray;
	private int layerTag ;
	private bool isCrossPressed;
	/// <summary>
	/// Set lazily from instance_ on the first sharedOrderPopup call.
	/// </summary>
	private static SCOrdersPopup sharedOrderPopUp_ ;
	private static SCOrdersPopup instance_;
	#endregion

	#region Public Variables
	[HideInInspector]
	public string selectedOrder;
	[HideInInspector]
	public int selectedOrderIndex;
	#endregion
	#region Custom Variables

	/*
	 * Order Pop Up inspector variables
	 */
	[SerializeField]
	private Image xpIcon_;
	[SerializeField]
	private Image coinIcon_;
	[SerializeField]
	private Text titleLabel_;
	[SerializeField]
	private Text noOrderLbl_;
	[SerializeField]
	private Text XPsCountLbl_;
	[SerializeField]
	private Text getNowLabel_;
	[SerializeField]
	private Text speedupLabel_;
	[SerializeField]
	private Text coinsCountLbl_;
	[SerializeField]
	private Text orderFromLabel_;
	[SerializeField]
	private Image gemIconSprite_;
	[SerializeField]
	private Button crossMenuItem_;
	[SerializeField]
	private Text orderItemsLabel_;
	[SerializeField]
	private Image backgroundSprite_;
	[SerializeField]
	private Button orderShipButton_;
	[SerializeField]
	private Image orderSpeedupButton_;
	[SerializeField]
	private Image orderItemsBgSprite_;
	[SerializeField]
	private Button orderDeleteButton_;
	[SerializeField]
	private Text orderDeleteButtonText_;
	[SerializeField]
	private Text orderShipButtonText_;
	[SerializeField]
	private Color orderShipButtonTextNormalColor_;
	[SerializeField]
	private Color orderDeleteButtonTextNormalColor_;
	[SerializeField]
	private Color orderShipButtonTextDisableColor_;
	[SerializeField]
	private Color orderDeleteButtonTextDisableColor_;
	private SCOrdersPopup.kSCOrderButtonPressedState orderBtnState_;
	private Coroutine enableTouchCBCoroutine;

	#endregion
	void Awake()
	{
		// Only the first popup to wake becomes instance_, which sharedOrderPopup hands out; only
		// that one has its button state reset here.
		if( instance_ == null)
		{ 
			instance_ = this;
			orderBtnState_ = kSCOrderButtonPressedState.kSCDefault;
		}
	}
	private SCOrdersPopup getInstance()
	{
		return this;
	}

	/// <summary>
	/// Unlike shipOrder, this path skips the isClickable check and passes false as the result. The
	/// ship state set here lets resourceNeededCallback ship again with a successful result.
	/// </summary>
	public void shipOrderClicked(bool result = false)
	{
		SC.Log("shipOrder");
		isClickable = false;
		orderBtnState_ = kSCOrderButtonPressedState.kSCShipOrderPressed;
		SCOrderTruck.sharedInstance ().collectOrderReward();
		SCOrderItemMenuCell menuItem = ordersMenuArray[selectedOrderIndex - 1];
		SCGameState.sharedGameState ( true ).getTruckOrderManager ().shipOrder(this, menuItem, false);
		SCControlLayer.sharedControlLayer (true).hideInformationBox (false);
	}
	
#region Social bar button callback 
	private void setLabelsText ()
	{
		titleLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_ORDERS);
		getNowLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_GET_NOW);
		orderFromLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("ORDER_FROM");
		noOrderLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_NO_ORDER_AVAILABLE);
		orderItemsLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("SELECT_AN_ORDER");
	}

	/// <summary>
	/// Reached from resourceNeededCallback, which sets isClickable just before the call so this
	/// guard lets it through.
	/// </summary>
	private void shipOrder (bool result = false)
	{
		if (!isClickable) {
			return;
		}
		isClickable = false;
		SCOrderTruck.sharedInstance ().collectOrderReward();
		SCOrderItemMenuCell menuItem = ordersMenuArray[selectedOrderIndex - 1];
		SCGameState.sharedGameState ( true ).getTruckOrderManager ().shipOrder(this, menuItem, result);
	}

	private void hideOrdersUI()
	{
		int count = ordersMenuArray.Count;
		for( int i = 0; i < count ; ++i)
		{
			ordersMenuArray [i].setMenuItemVisible(false);
		}
		count = orderItemsArray.Count;
		for (int i = 0; i < count ; ++i)
		{
			orderItemsArray [i].setItemVisible(false);
		}
			
	}
	#endregion
	#region Custom methods
	/// <summary>
	/// The selected key is swapped for the key that deletePrevAndGenerateNew returns for the
	/// replacement order, so refreshViews and later lookups follow the new order.
	/// </summary>
	public void deleteOrderCliked()
	{
		SC.Log("deleteOrderCliked");
		if (!isClickable)
		{
			return;
		}

		isClickable = false;
		SoundManager.sharedSoundManager (true).playButtonTapMusic ();
		if ( (SCOrdersModel)ordersMap_.getValueForKey( selectedOrder ) == null)
		{
			return;
		}

		SCOrderItemMenuCell menuItem = ordersMenuArray[selectedOrderIndex - 1];
		menuItem.setIsOrderCompleted (false);
		selectedOrder = SCGameState.sharedGameState ( true ).getTruckOrderManager ().deletePrevAndGenerateNew(selectedOrder, menuItem, false);
		if (!menuItem.getIsDeleted ()) {
			menuItem.deleteOrder ();
		}

		refreshViews (selectedOrderIndex);
		if (enableTouchCBCoroutine != null) {
			StopCoroutine (enableTouchCBCoroutine);
		}
		// enableTouchCB sets isClickable as soon as the coroutine starts, before its first yield,
		// so taps are accepted again within this call.
		enableTouchCBCoroutine = StartCoroutine (enableTouchCB (0.1f));
	}
	/// <summary>
	/// Orders with non-positive coins or XP are removed from the map and get no cell. The rest fill
	/// the cell at their position and are tagged with their 1-based key index.
	/// </summary>
	private void populateOrdersView()
	{
		if (ordersMap_ != null)
		{
			ordersMap_ = null;
		}
		ordersMap_ = SCGameState.sharedGameState ( true ).getTruckOrderManager ().getOrdersMap();
		selectedOrderIndex = SCGameState.sharedGameState ( true ).getTruckOrderManager ().getSelectedOrder ();
		ELArray keys =	ordersMap_.getAllKeysN();
		// A null key array means no orders: only the no-order label is shown, and refreshViews is
		// not reached.
		if (keys == null) {
			orderFromLabel_.enabled = false;
			orderItemsLabel_.enabled = false;
			noOrderLbl_.enabled = true;
			return;
		}
		int count = keys.count ();
		for (int i = 0; i < count; ++i)
		{
			string name = keys.getStringValueAtIndex (i, "");
			SCOrdersModel model =	 (SCOrdersModel)ordersMap_.getValueForKey (name);
			int coins = model.getCoins ();
			int xps = model.getXPs ();
			if (coins <= 0 || xps <= 0)	{
				SC.Log("Deleting order with Coins :" + coins + " & XP:" + xps);
				ordersMap_.deleteValueForKey(name);
				continue;
			}
			SCOrderItemMenuCell menuItem = ordersMenuArray [model.getPosition () - 1];
			menuItem.setMenuItemVisible (true);
			menuItem.setCoinsCount (coins);
			menuItem.setXPsCount (xps);
			menuItem.setTag (i + 1);
		}

		noOrderLbl_.enabled = (count == 0);
		orderFromLabel_.enabled = ((selectedOrderIndex > 0) && (count > 0));
		orderItemsLabel_.enabled = count > 0;
		refreshViews (selectedOrderIndex);
		keys = null;
	}
	/// <summary>
	/// The animation name and duration are not read; every call only repositions the tutorial's
	/// order board arrow.
	/// </summary>
	private void playAnimation (string animationSequenceName, float duration = 0f)
	{
		SCTutorialArrow.instance.ChangePositionOfOrderBoardArrow ();
	}

	#endregion
	#region Shared Instance method
	/// <summary>
	/// With newInstanceCall, the popup is reset for display: clicks are enabled, the ship button
	/// and its text colour follow truck availability, labels are localized, and all cells and items
	/// are hidden and then repopulated. The popup is then registered with the truck order manager.
	/// Without the flag, the shared instance is returned as is.
	/// </summary>
	public static SCOrdersPopup sharedOrderPopup(bool newInstanceCall = false)
	{
		if( sharedOrderPopUp_ == null)
		{
			sharedOrderPopUp_ = instance_;
		}
		if(newInstanceCall)
		{
			sharedOrderPopUp_.isClickable = true;
			SCOrderTruck.sharedInstance ().getIsTruckAvailable ();
			sharedOrderPopUp_.orderShipButton_.interactable = SCOrderTruck.sharedInstance ().getIsTruckAvailable();
			sharedOrderPopUp_.orderShipButtonText_.color = SCOrderTruck.sharedInstance ().getIsTruckAvailable()? sharedOrderPopUp_.orderShipButtonTextNormalColor_ :sharedOrderPopUp_.orderShipButtonTextDisableColor_ ;
			sharedOrderPopUp_.setLabelsText ();
			sharedOrderPopUp_.hideOrdersUI ();
			sharedOrderPopUp_.populateOrdersView();
			SCGameState.sharedGameState ( true ).getTruckOrderManager ().setOrdersPopupRefrence(sharedOrderPopUp_);
		}
		return sharedOrderPopUp_;
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Replaces the selected order with a generated one, passing true where deleteOrderCliked
	/// passes false, and stores the returned key.
	/// </summary>
	public  void newOrder()
	{
		SCOrderItemMenuCell menuItem = ordersMenuArray [selectedOrderIndex - 1];
		selectedOrder = SCGameState.sharedGameState ( true ).getTruckOrderManager ().deletePrevAndGenerateNew (selectedOrder, menuItem, true);
	}

	public   void removeView()
	{
		
	}

	/// <summary>
	/// isClickable is set when the coroutine body first runs; it then yields once and ends, and dt
	/// is not read.
	/// </summary>
	public IEnumerator enableTouchCB (float dt)
	{
		isClickable = true;
		yield return null;
	}

	public void CloseOrderPopup()
	{
			SCGameState.sharedGameState ( true ).getPopUpManager().removeCurrentPopUp();
	}

	/// <summary>
	/// Besides closing UI and clearing the selected object, this moves the tutorial arrow to the
	/// orders board while a tutorial is running and clears the orders manager's popup reference.
	/// </summary>
	public override void removePopUp()
	{
		SCControlLayer.sharedControlLayer (true).hideInformationBox (false);
		SCMainController.sharedMainController (true).removeAttributeWindow (false);
		SCMainController.sharedMainController (true).selectedObject_ = null;
		SoundManager.sharedSoundManager (true).playCancelEffect ();
		SCTutorialManager tutorialManager = SCGameState.sharedGameState ( true ).getTutorialManager ();
		if (tutorialManager.isTutorialActive ()) {
			SCGameState.sharedGameState ( true ).getOrdersManager ().getSCOrdersBoard ();
			tutorialManager.updateArrowPosition(kTutorialArrowContainerType.kContainerOrdersBoard);
		}
		SCGameState.sharedGameState ( true ).getOrdersManager().setOrdersPopupRefrence(null);
		removeView ();

	}

	/// <summary>
	/// The int parameter shadows the string field of the same name: this.selectedOrder is the map
	/// key, while selectedOrder here is the 1-based position.
	/// </summary>
	public void refreshViews(int selectedOrder)
	{
		bool tutorialHoldStepDone = true;
		SCTutorialManager tutorialManager = SCGameState.sharedGameState ( true ).getTutorialManager ();
		// In the reskin, an unfinished hold step is closed by informationBoxShown and treated as
		// done; otherwise an unfinished hold step keeps the ship button disabled further down.
		if (tutorialManager.isTutorialActive ()) {
			Vector2 pos = Vector2.zero;
			if (selectedOrder == 0) {
				SC.Log ("Selected Order == 0");
			} else {
				SC.Log ("Selected Order == 0         else");
				tutorialHoldStepDone = tutorialManager.isDone (kTutorialStep.kTutorialOrderBoradHoldAction);
				if (!tutorialHoldStepDone && !VGGameConfig.sharedInstance ().isGreenAcresReskin ()) {
					SC.Log ("!tutorialHoldStepDone");
				} else {
					SC.Log ("!tutorialHoldStepDone       else");
					if(VGGameConfig.sharedInstance ().isGreenAcresReskin () && !tutorialHoldStepDone)
					{
						tutorialManager.informationBoxShown ();
						tutorialHoldStepDone = true;
					}
				}

				
			}
			tutorialManager.updateArrowPosition(kTutorialArrowContainerType.kContainerMainScene);
		} else {
			SCControlLayer.Instance.Tutorial_Arrow.HidePopUp ();
		}

		SCGameState.sharedGameState ( true ).getTruckOrderManager ().setSelectedOrder (selectedOrder);
		long currentTime  =  VGGameLoader.sharedInstance().getServerTime();
		ELArray keys =	ordersMap_.getAllKeysN();
		if (keys == null) {
			return;
		}
		int count = keys.count ();
		for (int i = 0; i < count; ++i)
		{
			string name = keys.getStringValueAtIndex (i, "");
			SCOrdersModel model =	 (SCOrdersModel)ordersMap_.getValueForKey (name);

			SCOrderItemMenuCell menuItem = ordersMenuArray [model.getPosition () - 1];
			// Every order's cell is shown. The cell at the selected position supplies the new map
			// key and index, shows its new-order flag once, and then has it cleared.
			if (menuItem) {
				menuItem.setMenuItemVisible (true);
				if (model.getPosition () == selectedOrder) {
					this.selectedOrder = model.getTemplateNumber ();
					selectedOrderIndex = selectedOrder;
					menuItem.setCoinsCount (model.getCoins ());
					menuItem.setXPsCount (model.getXPs ());
					menuItem.setIsOrderSelected (true, model.getIsNewOrder ());
					model.setIsNewOrder (false);
				} else {
					menuItem.setIsOrderSelected (false, false);
				}
				// A deleted order whose publish time is still ahead of server time counts as
				// waiting and restarts the cell's timer toward that time. Any other order shows
				// whether its items are in storage.
				if (menuItem.getIsDeleted () && model.getPublishTime () > currentTime) {
					menuItem.deleteOrder ();
					menuItem.startTimer (model.getPublishTime ());
				} else {
					menuItem.setIsOrderCompleted (SCGameState.sharedGameState ( true ).getTruckOrderManager ().getIsOrderCompleted (model));
				}
			}
		}
		keys = null;

		SCOrdersModel selectedOrderModel	=	(SCOrdersModel)ordersMap_.getValueForKey (this.selectedOrder);
		// With no model for the key, delete and ship are disabled and the detail panel is left
		// unchanged.
		if ( selectedOrderModel == null) {
			orderDeleteButton_.interactable = false;
			orderDeleteButtonText_.color = orderDeleteButtonTextDisableColor_;
			orderShipButtonText_.color = orderShipButtonTextDisableColor_;
			orderShipButton_.interactable = false;
			return;
		}

		SCOrderItemMenuCell selectedMenuItem = ordersMenuArray[selectedOrderIndex - 1];
		orderFromLabel_.text = selectedOrderModel.getOrderName ();
		coinsCountLbl_.text = selectedOrderModel.getCoins().ToString();
		XPsCountLbl_.text = selectedOrderModel.getXPs().ToString();
		
		// Assumes at least six item views; all are hidden first, so slots beyond this order's item
		// count stay empty.
		for (int i = 0; i < 6; ++i)
		{
			orderItemsArray [i].setItemVisible(false);
		}

		// Waiting state: ship and delete are hidden, the speed-up button shows the gem cost, and
		// the reward icons give way to the wait-or-get text.
		if (selectedMenuItem.getIsDeleted () && selectedOrderModel.getPublishTime () > currentTime)
		{
			orderFromLabel_.enabled = false;
			orderShipButton_.transform.gameObject.SetActive (false);
			orderDeleteButton_.transform.gameObject.SetActive (false);
			orderSpeedupButton_.transform.gameObject.SetActive (true);
			orderItemsLabel_.enabled = true;
			coinIcon_.enabled = false;
			coinsCountLbl_.enabled = false;
			xpIcon_.enabled = false;
			gemIconSprite_.enabled = true;
			XPsCountLbl_.enabled = false;
			speedupLabel_.text = selectedOrderModel.getSpeedUpCost().ToString();;
			orderItemsLabel_.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.LOCALIZE_KEY_WAIT_OR_GET);
		}
		else
		{
			bool isTutorialTime = SCGameState.sharedGameState ( true ).getTutorialManager ().isTutorialActive ();
			coinIcon_.enabled = true;
			coinsCountLbl_.enabled = true;
			xpIcon_.enabled = true;
			XPsCountLbl_.enabled = true;
			orderFromLabel_.enabled = true;
			orderShipButton_.interactable = true;
			orderShipButtonText_.color = orderShipButtonTextNormalColor_;
			orderShipButton_.transform.gameObject.SetActive (true);
			orderItemsLabel_.enabled = false;
			gemIconSprite_.enabled = false;
			orderDeleteButton_.enabled = true;
			orderSpeedupButton_.transform.gameObject.SetActive (false);
			orderDeleteButton_.interactable = true;
			orderDeleteButtonText_.color = orderDeleteButtonTextNormalColor_;
			orderDeleteButton_.transform.gameObject.SetActive (true);
			ELArray orderItems = selectedOrderModel.getOrderItems ();
			int itemsCount = orderItems.count ();
			// Completeness starts true only if the order has items; each item then needs storage
			// at least equal to its required count. For example, needing 3 with 2 in storage makes
			// it incomplete, and an empty item list is never complete.
			bool isOrderComplete = (orderItems.count () > 0);
			for (int i = 0; i < itemsCount; ++i)
			{
				XPsCountLbl_.transform.gameObject.SetActive (true);
				coinsCountLbl_.transform.gameObject.SetActive (true);
				SCOrderItemModel orderModel = (SCOrderItemModel)orderItems.getValueAtIndex(i);
				SCOrderItem orderView = orderItemsArray [i];
				orderView.transform.gameObject.SetActive (true);
				int centralStorageCount =  SCCentralStorageWrapper.sharedStorageWrapper ( true ).getCountForKey (orderModel.getMetaId());
				orderView.setItemCount(centralStorageCount.ToString(), orderModel.getCount().ToString());
				orderView.setItemImage( orderModel.getMetaId() );
				
				orderView.setIsItemComplete( (centralStorageCount >= orderModel.getCount ()) );

		        isOrderComplete = isOrderComplete && !(centralStorageCount < orderModel.getCount ());
			
			}

			
			selectedMenuItem.setIsOrderCompleted (isOrderComplete);
			// The ship button follows truck availability, and the highlight is requested only for
			// a complete order; both go through playAnimation, which only moves the tutorial
			// arrow.
			if(tutorialHoldStepDone)
			{
				bool truckAvailability = SCOrderTruck.sharedInstance ().getIsTruckAvailable();
				orderShipButton_.interactable = truckAvailability;
				orderShipButtonText_.color =  truckAvailability ? orderShipButtonTextNormalColor_ :orderShipButtonTextDisableColor_ ;
				playAnimation ("stopShipButtonAnimation");
				if(isOrderComplete && SCOrderTruck.sharedInstance ().getIsTruckAvailable())
				{
					playAnimation ("HighlightShipButton");
				}
			}
			else
			{
				orderShipButton_.interactable = false;
				orderShipButtonText_.color = orderShipButtonTextDisableColor_ ;
			}
		}
	}
	#endregion
	
	
	//virtual function returning the object type
	public virtual sc_kObjectType getObjectType ( )
	{	
		return sc_kObjectType.sc_kObjectTypeOrdersPopUp;
	}

	/// <summary>
	/// When the gem check passes, the cost is deducted, the HUD updated, the cell restarted and the
	/// view refreshed. The publish time is then set to current server time before the manager and
	/// board are notified.
	/// </summary>
	public void speedUpButtonPressed()
	{
		isClickable = false;
		orderBtnState_ = kSCOrderButtonPressedState.kSCSpeedupOrderPressed; 
		SCOrdersModel selectedOrderModel	=	(SCOrdersModel)(ordersMap_.getValueForKey( selectedOrder ));

		SCOrderItemMenuCell selectedMenuItem = ordersMenuArray[selectedOrderIndex - 1];
		SCResourceChecker resourceChecker	 =	new SCResourceChecker (this);
		if ( resourceChecker.canPurchaseItemWithPrice ( selectedOrderModel.getSpeedUpCost(), kGPremiumItemType.kItemGem, true )	){

			SCMainController.sharedMainController ( true ).updateAndLogCurrency("", selectedOrderModel.getSpeedUpCost() , kGArithmaticOperationType.kGArithmaticSubtract,kGPremiumItemType.kItemGem,"ORDERSPEEDUPCOST", "");
			SCControlLayer.sharedControlLayer ( true ).updatePlayerHud( 0f );
			selectedMenuItem.startOrder ();
			refreshViews (selectedOrderIndex);
			long currentTime  =  VGGameLoader.sharedInstance().getServerTime();
			selectedOrderModel.setPublishTime(currentTime);
			SCGameState.sharedGameState ( true ).getTruckOrderManager ().speedupOrder(selectedOrderModel);
			SCGameState.sharedGameState ( true ).getTruckOrderManager ().updateOrdersBoard ();
		}
		SCAnalyticsManager.sharedSCAnalyticsManager(true).LogVirtualCurrency(ResourceFlowType.Sink, "Gems", selectedOrderModel.getSpeedUpCost(), "Truck Order", "Truck Order Items");

		selectedMenuItem = null;
		SoundManager.sharedSoundManager (true).playButtonTapMusic ();
		if (enableTouchCBCoroutine != null) {
			StopCoroutine (enableTouchCBCoroutine);
		}
		enableTouchCBCoroutine = StartCoroutine (enableTouchCB (0.1f));

	}

	/// <summary>
	/// On success, only a pending ship continues: the view is refreshed and isClickable set so
	/// shipOrder's guard passes with the result. Posting is resumed whatever the outcome.
	/// </summary>
	public override void resourceNeededCallback (bool result, int gemUsed)
	{
		enableTouchCB (0f);
		if (result) {
			switch (orderBtnState_) {
			case kSCOrderButtonPressedState.kSCShipOrderPressed:
				{
					refreshViews (selectedOrderIndex);
					isClickable = true;
					shipOrder (result);
				}
				break;
			case kSCOrderButtonPressedState.kSCSpeedupOrderPressed:
				break;

			case kSCOrderButtonPressedState.kSCDeleteOrderPressed:
				break;
			}
		}
		SCGameState.sharedGameState ( true ).resumePosting();
	}

}
