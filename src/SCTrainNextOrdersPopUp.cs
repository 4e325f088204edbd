/*
 * Shows a single popup listing the items still needed for train orders, with a countdown to the
 * train's arrival and a coin price for skipping the wait. getInstance refreshes the shared
 * instance: it reads the orders map from the train orders manager into neededItems, starts a
 * one-second timer coroutine, fills the labels and the cell, and registers the popup with the
 * manager. Each timer tick recomputes the remaining time and price from server time. When the
 * train is at the station, or no train exists, the tick stops the timer and may close the popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class SCTrainNextOrdersPopUp : SCBasePopUp, IPointerDownHandler
{
	/// <summary>
	/// Shared instance set by the first Awake and handed out by getInstance.
	/// </summary>
	private static SCTrainNextOrdersPopUp nextOrdersPopup;
	private int touchCount = 0;
	SCTrainOrderManager refObj_;
	/// <summary>
	/// Orders-map keys for the current orders, rebuilt by initView and read by createTableView.
	/// </summary>
	private ELArray neededItems = null;
	public SCTrainNextOrdersCell tableViewRef_;
	public SCTrainNextOrdersCell[] selectedCell;
	public Image priceIcon;
	public Text titleLbl_ = null;
	public Text trainTimeLbl_ = null;
	public Text priceLabel = null;
	public Text buttonTextLbl_ = null;
	public Image itemImgsBG = null;
	public Image backgroundSprite_;

	public GameObject purchaseBtn;	

	public Text Heading;

	Coroutine trainTimercort;

	void Start()
	{
		if (trainTimercort != null) {
			StopCoroutine (trainTimercort);
		}
	}
		
	public void updateLabelsText()
	{
		titleLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDERS_TITLE);
		buttonTextLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDERS_SHORT_CUT_BUTTON_MESG);
		Heading.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDERS_ARRIVE_MESG);
	}

	void Awake()
	{
		// The first instance becomes the shared one, and any later copy destroys itself, so
		// getInstance only works after an instance has awoken.
		if (nextOrdersPopup == null) {
			nextOrdersPopup = this;
			neededItems = new ELArray ();
		} else if (nextOrdersPopup != this) {
			Destroy (gameObject);
		}
	}

	public static SCTrainNextOrdersPopUp getInstance()
	{
		nextOrdersPopup.refObj_ = SCGameState.sharedGameState (true).getTrainOrdersManager ();
		// Stopping the old timer before initView starts a new one keeps only one tick coroutine
		// running.
		nextOrdersPopup.unschedulerCouroutine ();
		nextOrdersPopup.initView ();
		nextOrdersPopup.updateLabelsText ();
		nextOrdersPopup.createTableView ();
		SoundManager.sharedSoundManager (true).playOrderItemsMissingEffect();
		SCGameState.sharedGameState (true).getTrainOrdersManager ().setNextTrainOrdersPopUp (nextOrdersPopup);
		SCGameState.sharedGameState (true).getTrainOrdersManager ().setNextOrdersPopUpOpened (true);
		return nextOrdersPopup;
	}

	public void createTableView()
	{
		int neededItemsCount = neededItems.count();
		// Fills one cell row of up to three slots. With 2 items, totLoop is 1 and extraInLoop is
		// 2, so tempFirstPresellsCount is 1, giving s1 = item 0, s2 = item 1 and s3 = "". With 3
		// items, extraInLoop is 0, so the else branch takes items 0 to 2.
		int totLoop = (int)Mathf.Ceil(neededItemsCount / 3.0f) ;
		int index = 0;
		int extraInLoop = neededItemsCount % 3;
		int tempFirstPresellsCount = 0;
		if (extraInLoop != 0) {
			int firstItemCount = 3 - extraInLoop;
			tempFirstPresellsCount = firstItemCount;
		}
		string s1 = "", s2 = "", s3 = "";
		s1 = neededItems.getStringValueAtIndex (index * 3, "");
		if(index == totLoop-1 && tempFirstPresellsCount > 0)
		{
			if(tempFirstPresellsCount == 1)
			{
				s2 = neededItems.getStringValueAtIndex(index * 3 + 1, "");
				s3 = "";
			}
			else if(tempFirstPresellsCount == 2)
			{
				s2 = "";
				s3 = "";
			}

		}
		else
		{
			s2 = neededItems.getStringValueAtIndex(index * 3 + 1, "");
			s3 = neededItems.getStringValueAtIndex(index * 3 + 2, "");
		}

		// A single item gives tempFirstPresellsCount 2, which clears s2 and s3. It is then moved
		// into the middle slot.
		if (neededItemsCount == 1) {
			s2 = s1;
			s1 = "";
		} 

		tableViewRef_.emptyItems();
		tableViewRef_.updateCell(s1, s2 , s3);
	}

	public void displayLoading(bool flag)
	{
	}

	public void initView()
	{
		if (neededItems.count () > 0)
			neededItems.emptyVector ();
		
		// With no orders map, neededItems stays empty and no timer is started.
		ELMap ordersMap = SCGameState.sharedGameState (true).getTrainOrdersManager ().getOrdersMap ();
		if (ordersMap == null) {
			displayLoading (false);
			return;
		}
		displayLoading (true);
		ELArray keysArray = ordersMap.getAllKeysN ();
		if (keysArray == null)
			return;

		// Maps each order id of the first order in a slot to that slot's orders-map key, so
		// neededItems follows the order in which map lists its ids.
		ELMap map = new ELMap ();
		int ordersArrayCount = keysArray.count ();
		for (int i = 0; i < ordersArrayCount; ++i) {
			string key = keysArray.getStringValueAtIndex (i, "");
			if (key != "") {
				ELArray orderArray = (ELArray)ordersMap.getValueForKey (key);
				if (orderArray != null && orderArray.count () >= 1) {
					SCTrainOrderModel orderObj = (SCTrainOrderModel)orderArray.getValueAtIndex (0);
					ELString keyValue = new ELString (key);
					map.setKeyValue (orderObj.getOrderId (), keyValue);
				}
			}
		}

		ELArray allKeysArray = map.getAllKeysN ();
		if (allKeysArray == null)
			return;

		int allKeyArraycount = allKeysArray.count ();
		for (int i = 0; i < allKeyArraycount; ++i) {
			string key = allKeysArray.getStringValueAtIndex (i, "");
			if (key != "") {
				string metaKey = map.getStringValueForKey (key,"");
				if (metaKey != "") {
					ELString metaKeyObj = new ELString (metaKey);
					neededItems.addValue (metaKeyObj);
				}
			}
		}

		// One tick right away fills the labels before the first one-second wait.
		updateTrainTimer(0.0f);
		trainTimercort = StartCoroutine(updateTrainTimerCall(1.0f, true));

		SCGameState.sharedGameState (true).getGameMode ();
	}

	public void removePopUp()
	{
		// Tells the manager the resource request ended, then clears the popup registration that
		// getInstance made, before the popup manager removes it.
		SCGameState.sharedGameState (true).getTrainOrdersManager ().resourceNeededCallback (false, 0);
		SCControlLayer.sharedControlLayer (true).hideInformationBox (false);
		SCGameState.sharedGameState (true).getTrainOrdersManager().setNextTrainOrdersPopUp (null);
		SCGameState.sharedGameState (true).getTrainOrdersManager ().setNextOrdersPopUpOpened (false);
		SCGameState.sharedGameState (true).getPopUpManager ().removeCurrentPopUp ();
	}

	public void purchaseButtonPressed()
	{	
		// The popup closes only if the shortcut task reports success. The speed-up sound plays
		// either way.
		bool tag = SCGameState.sharedGameState(true).getTrainOrdersManager ().performTrainArrivalShortCutTask ();
		SoundManager.sharedSoundManager(true).playSpeedUpEffect();
		if (tag) {
			SCGameState.sharedGameState (true).getPopUpManager ().removeCurrentPopUp ();
		}
	}

	public bool hasFixedCellSize()
	{
		return true;
	}

	public IEnumerator updateTrainTimerCall(float delay, bool flag)
	{
		while(flag)
		{
			yield return new WaitForSeconds(delay);
			updateTrainTimer(delay);
		}
	}

	public void unschedulerCouroutine()
	{
		if (trainTimercort != null) {
			StopCoroutine (trainTimercort);
		}
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		SCControlLayer.sharedControlLayer (true).hideInformationBox (false);
	}

	public void updateTrainTimer(float dt)
	{
		int displayCoins = 0;
		long leftTime = 0;
		bool isTrainReached = true;
		SCTrainModel trainObj = SCGameState.sharedGameState (true).getTrainOrdersManager().getTrainObject ();
		if (trainObj != null) {
			long serVerTime = VGGameLoader.sharedInstance ().getServerTime ();
			long trainArrivedTime = trainObj.getTrainArrivedAt ();
			int totalCost = SCGameState.sharedGameState (true).getTrainOrdersManager ().getTrainShortcutCost ();
			long intervalTimer = 0;
			intervalTimer = SCGameState.sharedGameState (true).getTrainOrdersManager ().getTrainOnStationInterval ();
			// Example: arrived at 1000, station interval 600 and server time 1200 give leftTime
			// 400, so the train is at the station. If arrival is 1500 with server 1200, the else
			// branch gives leftTime 300 against the arrival interval.
			leftTime = trainArrivedTime + intervalTimer - serVerTime;
			if(trainArrivedTime <= serVerTime && leftTime >= 0)
			{
				isTrainReached = true;
				trainTimeLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDERS_LEAVE_MESG);
			}
			else
			{
				isTrainReached = false;
				intervalTimer = SCGameState.sharedGameState (true).getTrainOrdersManager ().getTrainArrivalInterval ();
				leftTime = trainArrivedTime - serVerTime;
				trainTimeLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDERS_ARRIVE_MESG);
			}
			// Price scales with the share of the interval still left, rounded up. For example, 300
			// left of a 900 interval at cost 30 gives 10 coins. A negative leftTime gives a price
			// of 0 or less.
			displayCoins = (int)(Math.Ceiling (((double)leftTime/ (double)intervalTimer) * (double)totalCost));
			priceLabel.text = displayCoins.ToString();
		}
		trainTimeLbl_.text = SCUtil.getDigitalFormattedTime(leftTime);

		// isTrainReached stays true when there is no train object, so that case also stops the
		// timer and may close the popup.
		if (isTrainReached == true) {
			if(trainTimercort != null)
			{
				StopCoroutine(trainTimercort);
			}
			SCControlLayer.sharedControlLayer(true).hideInformationBox(false);
			if(SCGameState.sharedGameState(true).getPopUpManager().shouldRemovePopUp() && SCGameState.sharedGameState(true).getPopUpManager().canRemoveCurrentPopUp())
			{
				SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
			}
		}
		bool isTrainMoving = SCGameState.sharedGameState (true).getTrainOrdersManager ().isTrainMoving ();
		bool shouldDisplayPurchaseBtn = false;
		// The button shows only in game mode 0, while the train is not moving, and when the price
		// is positive.
		if (isTrainMoving || SCGameState.sharedGameState(true).getGameMode() != 0)
			shouldDisplayPurchaseBtn = false;
		else if (displayCoins > 0)
			shouldDisplayPurchaseBtn = true;

		purchaseBtn.SetActive (shouldDisplayPurchaseBtn);
	}
}
