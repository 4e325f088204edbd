/*
 * Drives the train orders popup: a grid of order cells, a detail panel for the selected order, and
 * the train's reward, timer and ship controls. populateOrdersView reads the orders map from the
 * train orders manager and places each order model in the cell at the index of its numeric order
 * id. It then fills in the train's rewards and starts a coroutine that calls updateTrainTimer once
 * per second. Selecting an order goes through refreshViewForOrderId, which keeps selectedOrderId_
 * and the highlighted cell in step. The fill, help and ship buttons call the manager first and
 * refresh the view only when it succeeds. Awake keeps a single shared instance, and getInstance
 * re-localises the labels on every call.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SCTrainOrdersPopUp : SCLayer
{
    [SerializeField]
    public SCTrainOrderItemMenuCell[] ordersMenuArray_;
    /// <summary>
    /// Holds the handle of the most recently started timer coroutine, so that Start,
    /// unschedulerCouroutine and updateTrainTimer can stop it.
    /// </summary>
    Coroutine trainTimercort = null;

    bool shortCutPopupOpened_;	// To check if Shortcut has been opened for this order.
    SCTrainCastConfirmPopUp castOffPopup_;

    public Image itemImg_;	// order item image sprite
    public Image xpIcon_; // xp icon sprite
    public Image coinIcon_; // coin icon sprite
    public Image tickIcon_; // tick icon sprite
    public Text timeBonusLbl_;
    public Text timeBonusLblToo_;
    public Image voucherIcon_;  // voucher icon sprite

    public Text trainLoadingLbl_;       // Trains's loading text
    public Text titleLabel_;			// title label
    public Text noOrderLbl_;			// no order label
    public Text XPsCountLbl_;			// xps count label
    public Button closeButton_;		// close button
    public Button fillOrderBtn;
    public Text orderItemsLbl_;		// order item count label
    SpriteRenderer backgroundSprite_;	// popup background sprite
    public Button shipMenuBtn_;		// ship button
    public Text itmReqCntLbl_;			// order item required count
    public Text itmReqCoinsLbl_;		// order item required coins
    public Text itmReqXpLbl_;			// order item xp to recieve
    public Text itmInvntryCntLabel_;	// order item inventory count label
    public Image orderItemsBgSprite_;	// sprite for order item info
    public Text shipmentTitleLabel_;	// shipment now note text
    public Text trainTimeTitleLbl_;    // Train onStation/course label
    public Text trainTimerLbl_;        // Train's current time label
    public Text trainXpCountLbl_;      // Train's current xp count label
    public Text trainPointsCountLbl_;  // Train's current train point count label
    public Text trainVoucherLbl_;      // Train's current voucher count label

    SCPoint orderXpPos_;		// order item reward xp position
    SCPoint orderItemPos_;		// order item image position
    SCPoint orderCoinPos_;		// order item reward coin position
    SCPoint orderVoucherPos_;	// order item reward voucher position
    SCPoint trainXpPos_;
    SCPoint trainPointPos_;
    SCPoint trainVoucherPos_;
    /// <summary>
    /// An empty string means no order is selected; refreshViewForOrderId sets it and clears it
    /// again for orders that should not be shown.
    /// </summary>
    string selectedOrderId_;	// selected order id
    /// <summary>
    /// Set on each timer tick; when it is false after a tick, the timer coroutine stops itself.
    /// </summary>
    bool isTrainOnStation_;
    /// <summary>
    /// Measured in the same units as the server time and formatted by
    /// SCUtil.getDigitalFormattedTime for the timer label.
    /// </summary>
    long remainingTime_;
    static SCTrainOrdersPopUp trainOrdersPopup_;// singleton instance
    // object variables.
    ELMap ordersMap_; // container to maintain orders
    ELMap profileDelgateTagMap_; // To maintain a list of tags for which haven't download the profile pic...to avoid repetitive server requests

    void Start()
    {
        // Only has an effect if populateOrdersView started the timer before Start ran.
        if (trainTimercort != null)
        {
            StopCoroutine(trainTimercort);
        }
    }
    public void calcPositions()
    {
    }
    public SCPoint getXpPos()
    {
        return orderXpPos_;
    }

    public SCPoint getCoinPos()
    {
        return orderCoinPos_;
    }

    public SCPoint getItemPos()
    {
        return orderItemPos_;
    }

    public SCPoint getVoucherPos()
    {
        return orderVoucherPos_;
    }
    public SCPoint getTrainXpPos()
    {
        return trainXpPos_;
    }

    public SCPoint getTrainPointPos()
    {
        return trainPointPos_;
    }

    public SCPoint getTrainVoucherPos()
    {
        return trainVoucherPos_;
    }
    public void updateLabelsText()
    {
        noOrderLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_NO_ORDER_AVAILABLE);
        titleLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDERS_TITLE);
        shipmentTitleLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDERS_SHIPMENT_MESG);
    }
    public void resetProfileDelegates()
    {
    }
    void Awake()
    {
        // The first instance to wake becomes the shared one; any other instance destroys its whole
        // GameObject, so only one popup survives.
        if (trainOrdersPopup_ == null)
        {
            trainOrdersPopup_ = this;
        }
        else if (trainOrdersPopup_ != this)
        {
            Destroy(this.gameObject);
        }
    }
    public static SCTrainOrdersPopUp getInstance()
    {
        // Must not be called before some instance's Awake has run, because the static field is
        // still null until then.
        trainOrdersPopup_.updateLabelsText();
        return trainOrdersPopup_;
    }
    public void applyNeighbourSideSettings(bool isOnNeighbour)
    {
    }

    #region Implement_SCObject_Methods

    public sc_kObjectType getObjectType()
    {
        return sc_kObjectType.sc_kObjectTypeTrainOrders;
    }

    #endregion

    /// <summary>
    /// Clears the shortcut flag in every case, but only on a true result does it pass the selected
    /// order and the gems used to the manager and then redraw.
    /// </summary>
    public override void resourceNeededCallback(bool result, int gemUsed)
    {
        shortCutPopupOpened_ = false;
        if (result)	// Used gems or service returned false..continue filling the order
        {
            SCGameState.sharedGameState().getTrainOrdersManager().
                    resourceNeededCallbackForOrderId(selectedOrderId_, result, gemUsed);

            // A null map means populateOrdersView never loaded orders; the manager has already
            // been told, so only the view update is skipped.
            if (ordersMap_ == null)
                return;
            if (ordersMap_.getAllKeysN() == null)
            {
                showOrderItemInfo(false);
                //  Nothing to display
                noOrderLbl_.enabled = (true);
            }
            else
            {
                refreshViewForOrderId(selectedOrderId_);
            }
        }
    }
    public void initOrdersMenuArray()
    {
        for (int a = 0; a < ordersMenuArray_.Length; a++)
        {
            SCTrainOrderItemMenuCell aCell = ordersMenuArray_[a];
        }
    }
    public void populateOrdersView()
    {
        ordersMap_ = SCGameState.sharedGameState().getTrainOrdersManager().getOrdersMap();
        // Without a map, displayLoading(false) shows only the loading text and the popup stops
        // here, leaving the train section and timer untouched.
        if (ordersMap_ == null)
        {
            displayLoading(false);
            return;
        }
        if (ordersMap_ != null)
        {
            // This enables every widget, including the no-order label; later steps hide what is
            // not needed.
            displayLoading(true);
            tickIcon_.enabled = true;
        }
        ELArray OrdersArray = ordersMap_.getAllKeysN();
        // A null key array shows the no-order label and returns before the train rewards are
        // filled in and before the timer starts.
        if (OrdersArray == null)
        {
            noOrderLbl_.enabled = true;
            return;
        }
        int count = OrdersArray.count();
        // Each key is an item meta key, and its value is the array of order models that ask for
        // that item.
        for (int a = 0; a < count; a++)
        {
            string key = OrdersArray.getStringValueAtIndex(a);
            ELArray orderModel = (ELArray)ordersMap_.getValueForKey(key);
            if (orderModel != null && orderModel.count() >= 1)
            {
                for (int counter = 0; counter < orderModel.count(); counter++)
                {
                    SCTrainOrderModel aModel = (SCTrainOrderModel)orderModel.getValueAtIndex(counter);
                    if (aModel != null)
                    {
                        // The cell is picked by order id, not by loop position, so order models
                        // can arrive in any order.
                        SCTrainOrderItemMenuCell menuItem = ordersMenuArray_[Convert.ToInt32(aModel.getOrderId())];
                        if (menuItem == null)
                            continue;
                        menuItem.setMenuItemVisible(true);
                        menuItem.setCount(aModel.getItemCount());
                        // The cell image comes from the map key, the item type shared by every
                        // order in this array.
                        menuItem.updateImageForMetaKey(key);
                        menuItem.setOrderId(aModel.getOrderId());
                        updateCellBgImageForState(aModel);
                    }
                }
            }

        }
        SCTrainModel trainObject = SCGameState.sharedGameState().getTrainOrdersManager().getTrainObject();
        if (trainObject != null)
        {
            if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeCity)
            {
                // Only in the player's own city, and only once, the base train points are set and
                // the train model is handed to the delta manager.
                if (!trainObject.isTrainPointsSet())
                {
                    trainObject.setTrainOrderRewardTrainPoints(SCGameState.sharedGameState().getTrainOrdersManager().getTrainBasePoints());
                    SCDeltaManager.sharedDeltaManager().addObject(trainObject, sc_kObjectType.sc_kObjectTypeTrainModel);
                }
            }
            // Shows whatever remainingTime_ held from the last tick; the first fresh value comes
            // one second later from the coroutine.
            trainTimerLbl_.text = SCUtil.getDigitalFormattedTime(remainingTime_);
            int aXpCount = trainObject.getTrainOrderRewardXps();
            if (aXpCount == 0)
            {
                // Random.Range with ints excludes the upper bound, giving 15 to 19, so the XP is
                // 150 to 190 in steps of 10, e.g. 17 gives 170; it is stored on the train so it
                // stays the same the next time the popup opens.
                int xpTimesRand = UnityEngine.Random.Range(15, 20);
                aXpCount = 10 * xpTimesRand;
                trainObject.setTrainOrderRewardXps(aXpCount);
            }
            XPsCountLbl_.text = (aXpCount.ToString());
            trainPointsCountLbl_.text = (trainObject.getTrainOrderRewardTrainPoints().ToString());

            int aVoucherCount = trainObject.getTrainOrderRewardVouchers();
            // The voucher icon and count appear only when the train's voucher reward is positive.
            if (aVoucherCount > 0)
            {
                voucherIcon_.enabled = (true);
                trainVoucherLbl_.enabled = (true);
                trainVoucherLbl_.text = (aVoucherCount.ToString());
            }
            else
            {
                voucherIcon_.enabled = (false);
                trainVoucherLbl_.enabled = (false);
            }
            // Ticks every 1 second, with the first update one delay after it starts.
            trainTimercort = StartCoroutine(updateTrainTimerCall(1f, true));
        }
        // The detail panel stays hidden until an order is picked; the no-order label depends on
        // the number of item keys, not on the number of orders.
        showOrderItemInfo(false);
        noOrderLbl_.enabled = (count == 0);
        applyEffectOnShipButton();
    }
    /// <summary>
    /// Loops while keepRunning is true. Since keepRunning is never changed, it runs until stopped through the
    /// stored coroutine handle.
    /// </summary>
    public IEnumerator updateTrainTimerCall(float delay, bool keepRunning)
    {
        while (keepRunning)
        {
            yield return new WaitForSeconds(delay);
            updateTrainTimer(delay);
        }
    }
    /// <summary>
    /// Stops the timer but keeps the handle, so a later Stop on the same handle is still possible.
    /// </summary>
    public void unschedulerCouroutine()
    {
        if (trainTimercort != null)
        {
            StopCoroutine(trainTimercort);
        }
    }
    public void updateTrainTimer(float dt)
    {
        SCTrainModel aTrainModel = SCGameState.sharedGameState().getTrainOrdersManager().getTrainObject();
        if (aTrainModel != null)
        {
            long curTime = VGGameLoader.sharedInstance().getServerTime();
            long arrivedAt = aTrainModel.getTrainArrivedAt();
            // If the train has arrived and its station time has not run out, it is on station;
            // e.g. arrival 1000, interval 600 and now 1200 give 400 left.
            remainingTime_ = arrivedAt + SCGameState.sharedGameState().getTrainOrdersManager().getTrainOnStationInterval() - curTime;
            if (arrivedAt <= curTime && remainingTime_ >= 0)    // Train is On station
            {
                isTrainOnStation_ = true;
                trainTimeTitleLbl_.text = (ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDERS_LEAVE_MESG));

                int aTimeBonusEarned = SCGameState.sharedGameState().getTrainOrdersManager().getTrainTimeBonusPoints();
                int aRewardPoints = aTrainModel.getTrainOrderRewardTrainPoints();
                string aRrwardStr = aRewardPoints.ToString();
                // E.g. a bonus of 5 gives the text " +5 ", with the localized time bonus words in
                // brackets in the second label.
                string bonusStr = " +" + aTimeBonusEarned.ToString() + " ";
                string bonusTextStr = "(" + ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TIME_BONUS_TEXT)+")";
                timeBonusLbl_.text = (bonusStr);
                timeBonusLblToo_.text=(bonusTextStr);
                trainPointsCountLbl_.text = (aRrwardStr);
            }
            else
            {
                isTrainOnStation_ = false;
                // With a future arrival the label counts down to arrival instead; e.g. arrival
                // 1500 and now 1200 give 300.
                remainingTime_ = arrivedAt - curTime;
                trainTimeTitleLbl_.text = (ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDERS_ARRIVE_MESG));
            }
        }
        trainTimerLbl_.text = (SCUtil.getDigitalFormattedTime(remainingTime_));
        // Once the train is not on station, the coroutine stops after this tick and the info box
        // is hidden; outside city mode the station's notification icon is hidden as well.
        if (!isTrainOnStation_)
        {
            if (trainTimercort != null)
            {
                StopCoroutine(trainTimercort);
            }
            SCControlLayer.sharedControlLayer().hideInformationBox(false);
            if (SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeCity)
            {
                SCTrainStation aTrStn = SCMainController.sharedMainController().getTrainStation();
                if (aTrStn != null)
                {
                    aTrStn.displayNotificationIcon(false);
                }
            }
        }
        // Runs on every tick whether or not the train is on station, so the ship button follows
        // the manager's moving state.
        if (SCGameState.sharedGameState().getTrainOrdersManager().isTrainMoving())
        {
            shipMenuBtn_.enabled = false;
        }
        else
        {
            shipMenuBtn_.enabled = true;
        }
    }
    public bool isDiplayRequired(SCTrainOrderModel order)
    {
        // In a neighbour's city only HelpRequested orders are shown; in the player's own city it
        // relies on the enum order, showing every state that compares at or below HelpRequested.
        if ((SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeCity &&
            order.getOrderState() != sc_kTrainOrderState.sc_kTrainOrderStateHelpRequested) ||
            (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeCity &&
            order.getOrderState() > sc_kTrainOrderState.sc_kTrainOrderStateHelpRequested))
        {
            // Display only the requested orders in neighbor's city
            return false;
        }
        return true;
    }
    public void displayNoSelectedOrder()
    {
        // With 9 or more orders filled, the all-filled message takes the place of any selection
        // prompt.
        if (SCGameState.sharedGameState().getTrainOrdersManager().getCurrentlyFilledOrderCount() >= 9)
        {
            orderItemsLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDERS_ALL_FILLED);
        }
        else
        {
            // Outside city mode the prompt depends on how many orders ask for help; a negative
            // count would leave the label unchanged.
            if (SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeCity)
            {
                int helpOrderCount = SCGameState.sharedGameState().getTrainOrdersManager().getCurrentlyRequestedOrderCount();
                if (helpOrderCount == 0)
                {
                    orderItemsLbl_.text = (ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDER_NO_HELP_ORDER_AVIALABLE));
                }
                else if (helpOrderCount > 0)
                {
                    orderItemsLbl_.text = (ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDER_SELECT_HELP_ORDER));
                }
            }
            else
            {
                // This key is passed as a literal string rather than as a Constants entry.
                orderItemsLbl_.text = (ELLocaleManager.EL_LOCAL_VALUE_CHAR("SELECT_AN_ORDER"));
            }
        }
    }
    /// <summary>
    /// Steps: unmark the previous cell, record the new id, fetch the model, then either hide the
    /// detail panel or fill it in and mark the new cell as selected.
    /// </summary>
    public void refreshViewForOrderId(string orderId)
    {
        if (orderId == "" || ordersMap_ == null)
            return;
        applyEffectOnShipButton();
        SCTrainStation aTrainStn = SCMainController.sharedMainController().getTrainStation();
        if (aTrainStn != null)
        {
            // The station's notification icon is turned on for every refresh that gets past the
            // first check.
            aTrainStn.displayNotificationIcon(true);
        }
        // The old cell is unmarked before the id is replaced, so at most one cell stays
        // highlighted.
        if (selectedOrderId_ != "")
        {
            ordersMenuArray_[Convert.ToInt32(selectedOrderId_)].setIsOrderSelected(false);
        }
        selectedOrderId_ = orderId;
        SCTrainOrderModel order = SCGameState.sharedGameState().getTrainOrdersManager().getTrainOrderForId(orderId);
        // This check runs after selectedOrderId_ has already been set to the new id.
        if (ordersMap_.getAllKeysN() == null)
        {
            showOrderItemInfo(false);
            noOrderLbl_.enabled = (true);
        }
        else if (order != null)
        {
            updateCellBgImageForState(order);
            // hide the orders that are already doneor completed
            if (!isDiplayRequired(order))
            {
                // Clearing the selection means the fill and help buttons then act on an empty id.
                selectedOrderId_ = "";
                showOrderItemInfo(false);
            }
            else
            {
                showOrderItemInfo(true);
                string metaKey = order.getMetaId();
                if (metaKey != "")
                {
                    string aPath = SCUtil.getThumnailImagePath(metaKey);
                    // Resources.Load returns null when no sprite exists at that path, which leaves
                    // the image without a sprite.
                    itemImg_.sprite = Resources.Load(aPath, typeof(Sprite)) as Sprite;
                    trainXpCountLbl_.text = (order.getRewardXps().ToString());
                    itmReqCoinsLbl_.text = (order.getRewardCoins().ToString());
                    // Shows stock against need, e.g. 3 in storage and 5 required gives "3" and
                    // "/5".
                    int repItem = SCCentralStorageWrapper.sharedStorageWrapper().getCountForKey(metaKey);
                    string itmCntStr = "/" + order.getItemCount().ToString();
                    itmReqCntLbl_.text = (itmCntStr);
                    int avbleItem = repItem;
                    itmInvntryCntLabel_.text = (avbleItem.ToString());
                    trainVoucherLbl_.text = (order.getRewardTrainPoints().ToString());
                    SCTrainModel trainOb = SCGameState.sharedGameState().getTrainOrdersManager().getTrainObject();
                    if (trainOb != null)
                    {
                        // New and HelpRequested orders still need items, so their counts show and
                        // the tick is hidden; every other state shows the tick instead. Nothing
                        // changes here when there is no train object.
                        if (order.getOrderState() == sc_kTrainOrderState.sc_kTrainOrderStateNew || order.getOrderState() == sc_kTrainOrderState.sc_kTrainOrderStateHelpRequested)
                        {
                            tickIcon_.enabled = (false);
                            itmReqCntLbl_.enabled = true;
                            itmInvntryCntLabel_.enabled = true;
                        }
                        else
                        {
                            tickIcon_.enabled = (true);
                            itmReqCntLbl_.enabled = false;
                            itmInvntryCntLabel_.enabled = false;
                        }
                    }
                }
                // The cell is marked as selected even when the order has an empty meta key.
                ordersMenuArray_[Convert.ToInt32(selectedOrderId_)].setIsOrderSelected(true);
            }
        }
    }
    public void applyEffectOnShipButton()
    {
    }
    public void playAnimation(string animationSequenceName, float duration)
    {
    }

    /// <summary>
    /// Resets the exclamation mark and the completed flag, then sets them again by state. The
    /// neighbour and city branches differ for New orders, which pass true as the second argument in
    /// a neighbour's city and false in the player's own, and in which user id they read for helped
    /// orders.
    /// </summary>
    public void updateCellBgImageForState(SCTrainOrderModel order)
    {
        SCTrainOrderItemMenuCell aMenuCell = ordersMenuArray_[Convert.ToInt32(order.getOrderId())];
        sc_kTrainOrderState aState = order.getOrderState();
        aMenuCell.displayExclaimationMark(false);
        aMenuCell.setIsOrderCompleted(false);
        if (SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeCity)
        {
            if (aState == sc_kTrainOrderState.sc_kTrainOrderStateNew)
            {
                aMenuCell.updateBgTexture("frame_4.png", true);
            }
            else if (aState == sc_kTrainOrderState.sc_kTrainOrderStateFilled || aState == sc_kTrainOrderState.sc_kTrainOrderStateExpired)
            {
                // Only Filled marks the cell as completed; Expired gets the same background but no
                // completed mark.
                aMenuCell.setIsOrderCompleted(aState == sc_kTrainOrderState.sc_kTrainOrderStateFilled);
                aMenuCell.updateBgTexture("frame_4.png", true);
            }
            else if (aState == sc_kTrainOrderState.sc_kTrainOrderStateHelped ||
                aState == sc_kTrainOrderState.sc_kTrainOrderStateHelpFilled ||
                aState == sc_kTrainOrderState.sc_kTrainOrderStateMutualFilled)
            {
                // Some one has helped then give option to send gift icon
                aMenuCell.setIsOrderCompleted(true);
                aMenuCell.updateBgTexture("frame_4.png", true);
                string helperId = order.gethelperFbUid();

                // The tag map is created the first time a helped order is drawn.
                if (profileDelgateTagMap_ == null)
                {
                    profileDelgateTagMap_ = new ELMap();
                }
            }
            else if (aState == sc_kTrainOrderState.sc_kTrainOrderStateHelpRequested)
            {
                // A help request is the only state that shows the exclamation mark.
                aMenuCell.displayExclaimationMark(true);
                aMenuCell.updateBgTexture("frame_4.png", false);
            }
        }
        else
        {
            if (aState == sc_kTrainOrderState.sc_kTrainOrderStateNew)
            {
                aMenuCell.updateBgTexture("frame_4.png", false);
            }
            else if (aState == sc_kTrainOrderState.sc_kTrainOrderStateFilled || aState == sc_kTrainOrderState.sc_kTrainOrderStateExpired)
            {
                aMenuCell.setIsOrderCompleted(aState == sc_kTrainOrderState.sc_kTrainOrderStateFilled);
                aMenuCell.updateBgTexture("frame_4.png", true);
            }
            else if (aState == sc_kTrainOrderState.sc_kTrainOrderStateHelped ||
                aState == sc_kTrainOrderState.sc_kTrainOrderStateHelpFilled ||
                aState == sc_kTrainOrderState.sc_kTrainOrderStateMutualFilled)
            {
                // Some one has helped then give option to send gift icon
                aMenuCell.setIsOrderCompleted(true);
                aMenuCell.updateBgTexture("frame_4.png", true);
                SCUser user = SCGameState.sharedGameState().getUser();
                string helperId = order.getHelpingUserId();
                if (aState == sc_kTrainOrderState.sc_kTrainOrderStateMutualFilled)
                {
                    helperId = user.getUserId();
                }

                if (profileDelgateTagMap_ == null)
                {
                    profileDelgateTagMap_ = new ELMap();
                }
            }
            else if (aState == sc_kTrainOrderState.sc_kTrainOrderStateHelpRequested)
            {
                aMenuCell.displayExclaimationMark(true);
                aMenuCell.updateBgTexture("frame_4.png", false);
            }
        }
    }
    public void updateImageTextureForId(string uid, string tag, SpriteRenderer texture)
    {
        // A null renderer falls back to the "userDefaultDP" sprite; the tag is looked up as an
        // order id to find the cell.
        Sprite aSprite = (texture != null) ? texture.sprite : SCUtil.LoadSprite("userDefaultDP");
        SCTrainOrderModel aOrder = SCGameState.sharedGameState().getTrainOrdersManager().getTrainOrderForId(tag);
        if (aOrder != null)
        {
            if (ordersMenuArray_ == null)
                return;
            SCTrainOrderItemMenuCell aMenu = ordersMenuArray_[Convert.ToInt32(aOrder.getOrderId())];
            if (aMenu)
            {
                aMenu.updateItemTexture(aSprite);
            }
        }
    }
    /// <summary>
    /// Passing false shows only the loading text and hides everything else; passing true does the
    /// reverse.
    /// </summary>
    public void displayLoading(bool loaded)
    {
        trainLoadingLbl_.enabled = (!loaded);
        trainLoadingLbl_.text = (ELLocaleManager.EL_LOCAL_VALUE_CHAR("LOADING"));
        xpIcon_.enabled = (loaded);
        itemImg_.enabled=(loaded);
        coinIcon_.enabled=(loaded);
        XPsCountLbl_.enabled=(loaded);
        // The no-order label follows the loaded flag here as well, so callers set it again
        // afterwards, as populateOrdersView does.
        noOrderLbl_.enabled=(loaded);
        tickIcon_.enabled=(loaded);
        voucherIcon_.enabled=(loaded);
        timeBonusLbl_.enabled=(loaded);
        timeBonusLblToo_.enabled=(loaded);
        trainVoucherLbl_.enabled=(loaded);
        trainXpCountLbl_.enabled=(loaded);
        trainVoucherLbl_.enabled=(loaded);
        trainXpCountLbl_.enabled=(loaded);
        trainPointsCountLbl_.enabled=(loaded);
        itmReqCoinsLbl_.enabled=(loaded);
        shipmentTitleLabel_.enabled=(loaded);
        shipMenuBtn_.enabled=(loaded);
        orderItemsLbl_.enabled=(loaded);
        itmReqCntLbl_.enabled=(loaded);
        trainTimerLbl_.enabled=(loaded);
        itmInvntryCntLabel_.enabled=(loaded);
        trainTimeTitleLbl_.enabled=(loaded);
        orderItemsBgSprite_.enabled=(loaded);
    }
    /// <summary>
    /// Toggles the detail widgets and the fill button together; orderItemsLbl_ shows the opposite,
    /// and when hidden it gets its text from displayNoSelectedOrder.
    /// </summary>
    public void showOrderItemInfo(bool show)
    {
        itemImg_.enabled=(show);
        xpIcon_.enabled=(show);
        coinIcon_.enabled=(show);
        trainXpCountLbl_.enabled = (show);
        itmReqCoinsLbl_.enabled = (show);
        itmReqCntLbl_.enabled=(show);
        itmInvntryCntLabel_.enabled=(show);
        fillOrderBtn.gameObject.SetActive(show);
        // Passes true in every mode other than city.
        if (SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeCity)
        {
            applyNeighbourSideSettings(true);
        }
        else
        {
            applyNeighbourSideSettings(false);
        }
        orderItemsLbl_.enabled = (!show);
        if (!show)
        {
            displayNoSelectedOrder();
        }
    }
    // all button callbacks are implemented  here

    public void shipButtonPressed()
    {
        // On failure the missing-items sound plays and the cast-off confirm popup replaces this
        // one; on success this popup simply closes. The info box is hidden in both cases.
        bool isSuccess = SCGameState.sharedGameState().getTrainOrdersManager().shipTrainOrders(false);
        if (!isSuccess)
        {
            SoundManager.sharedSoundManager().playOrderItemsMissingEffect();
            castOffPopup_ = SCTrainCastConfirmPopUp.getInstance();
            // The current popup is removed before the confirm popup is added, so the confirm popup
            // takes its place instead of stacking on top.
            SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
            SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(castOffPopup_);
        }
        else
        {
            SoundManager.sharedSoundManager().playButtonTapMusic();
            SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
        }
        SCControlLayer.sharedControlLayer().hideInformationBox(false);
    }
    /// <summary>
    /// Only removes the popup; unlike RemovePopUp, it leaves the manager's popup reference and
    /// opened flag as they were.
    /// </summary>
    public void closeButtonPressed()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
    }

    public void RemovePopUp()
    {
        // Clears the manager's reference and opened flag before removing the popup; when the game
        // config's reskin check is true, it also marks the train tutorial done and checks for the
        // daily login character.
        SCGameState.sharedGameState().getTrainOrdersManager().setTrainOrdersPopUp(null);
        SCGameState.sharedGameState().getTrainOrdersManager().setOrdersPopUpOpened(false);
        SoundManager.sharedSoundManager().playButtonTapMusic();
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
        if (VGGameConfig.sharedInstance().isGreenAcresReskin())
        {
            SCGameState.sharedGameState().getTutorialManager().setDone(kTutorialStep.kTutorialTrainTutorialDone, 1f);
            SCMainController.sharedMainController().checkToAddDailyLoginRaccon();
        }
    }
    public void orderFillButtonPressed()
    {
        // A false result means a shortcut popup was opened instead, which later leads to
        // resourceNeededCallback.
        bool result = SCGameState.sharedGameState().getTrainOrdersManager().checkAndFillOrderForOrderId(selectedOrderId_, this);
        if (result)
        {
            SoundManager.sharedSoundManager().playOrderFilledEffect();
            refreshViewForOrderId(selectedOrderId_);
        }
        else
        {
            // Shortcut has been opened for this order
            shortCutPopupOpened_ = true;
        }
    }
    public void askForHelpButtonPressed()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();
        // The view is refreshed only when the manager accepts the help request for the selected
        // order.
        bool aRet = SCGameState.sharedGameState().getTrainOrdersManager().makeHelpRequestForOrderId(selectedOrderId_);
        if (aRet)
        {
            refreshViewForOrderId(selectedOrderId_);
        }
    }
    public void registerWithTouchDispatcher()
    {

    }
}
