/*
 * Keeps the truck order board's orders in a map keyed by template number, which for generated
 * orders is set to the order's position as a string. loadArrayFromServer fills the map from server
 * data and can top it up through addOrderToMapIfAvailable, which uses a map of filled positions to
 * choose free slots. New orders come from SCOrderTemplateController, and changed orders and
 * delivered truck results are queued with SCDeltaManager. shipOrder checks storage through
 * SCResourceChecker, consumes the items, posts the reward and refreshes the board. Game-state
 * posting is paused for the rest of that call. setSCOrdersBoard must run before any method that
 * calls updateOrdersBoard.
 */
using System;
using UnityEngine;

// Token: 0x02000160 RID: 352
public class SCTruckOrderManager : ELObject
{
	// Token: 0x06000C44 RID: 3140 RVA: 0x000498C0 File Offset: 0x00047CC0
	public SCTruckOrderManager()
	{
		// Starts with an empty order map and no truck model. The selected order starts at 0, which
		// getSelectedOrder reports as 1.
		this.ordersMap_ = new ELMap();
		this.truckModel_ = null;
		this.selectedOrder_ = 0;
        this.ordersPopupRefrence = null;
    }

    // Token: 0x06000C45 RID: 3141 RVA: 0x000498F5 File Offset: 0x00047CF5
    public void addOrder(SCOrdersModel outputModel)
	{
		// The key is the order's template number, the same key that deletePrevAndGenerateNew and
		// the counting methods look orders up by.
		this.ordersMap_.setKeyValue(outputModel.getTemplateNumber(), outputModel);
		outputModel = null;
	}

	// Token: 0x06000C46 RID: 3142 RVA: 0x0004990B File Offset: 0x00047D0B
	public ELMap getOrdersMap()
	{
		return this.ordersMap_;
	}

    public void setOrdersPopupRefrence(SCOrdersPopup ordersPopup)
    {
        this.ordersPopupRefrence =  ordersPopup;
    }

    public SCOrdersPopup getOrdersPopupRefrence()
    {
        return this.ordersPopupRefrence;
    }

    // Token: 0x06000C48 RID: 3144 RVA: 0x00049A50 File Offset: 0x00047E50
    public void makeLog(SCOrdersModel order, string eventId)
	{
		order.getTemplateNumber();
		order.getCoins();
		order.getClientId();
		order.getXPs();
		ELArray orderItems = order.getOrderItems();
		// An order with no item array produces no item entries.
		if (orderItems == null)
		{
			return;
		}
		// Builds one map per order item: product_id is the item's meta id and product_num its
		// count. For example, an item needing 3 gives product_num 3.
		ELArray itemsLog = new ELArray();
		int itemCount = orderItems.count();
		for (int i = 0; i < itemCount; i++)
		{
			ELMap itemMap = new ELMap();
			SCOrderItemModel itemModel = (SCOrderItemModel)orderItems.getValueAtIndex(i);
			string metaId = itemModel.getMetaId();
			ELString productId = new ELString(metaId);
			itemMap.setKeyValue("product_id", productId);
			int count = itemModel.getCount();
			ELInt productNum = new ELInt(count);
			itemMap.setKeyValue("product_num", productNum);
			itemsLog.addValue(itemMap);
		}
		if (itemsLog != null && itemsLog.count() > 0)
		{
			itemsLog = null;
		}
	}

	// Token: 0x06000C49 RID: 3145 RVA: 0x00049AF4 File Offset: 0x00047EF4
	public int getCountOfImpossibleOrders()
	{
		// Counts the orders whose model reports them as impossible. A null key array gives 0.
		int impossibleCount = 0;
		ELArray keys = this.ordersMap_.getAllKeysN();
		if (keys == null)
		{
			return impossibleCount;
		}
		int keyCount = keys.count();
		for (int i = 0; i < keyCount; i++)
		{
			string orderKey = keys.getStringValueAtIndex(i, "");
			// The && short-circuits, so an empty key is never looked up. The cast expects every
			// value in the map to be an SCOrdersModel.
			if (orderKey.CompareTo("") != 0 && ((SCOrdersModel)this.ordersMap_.getValueForKey(orderKey)).isOrderImpossible())
			{
				impossibleCount++;
			}
		}
		keys = null;
		return impossibleCount;
	}

	// Token: 0x06000C4A RID: 3146 RVA: 0x00049B70 File Offset: 0x00047F70
	public string deletePrevAndGenerateNew(string orderKey, SCOrderItemMenuCell orderCell, bool isInstant)
	{
		// Replaces the order at orderKey with one freshly generated order in the same slot, and
		// returns the new key. If the key is missing, the original key is returned after a board
		// refresh. If generation yields no array, the old order has already been removed and the
		// method returns before refreshing.
		SCOrdersModel oldOrder = (SCOrdersModel)this.ordersMap_.getValueForKey(orderKey);
		if (oldOrder != null)
		{
			int position = oldOrder.getPosition();
			string clientId = oldOrder.getClientId();
			this.ordersMap_.deleteValueForKey(orderKey);
			SCOrderTemplateController templateController = new SCOrderTemplateController();
			ELArray arr = templateController.generateNewOrdersR(1);
			if (arr == null)
			{
				return orderKey;
			}
			SCOrdersModel newOrder = (SCOrdersModel)arr.getValueAtIndex(0);
			if (newOrder != null)
			{
				if (isInstant)
				{
					newOrder.setIsNewOrder(true);
				}
				newOrder.setPosition(position);
				// The client id finishes as the position string, matching the new key and template
				// number. For example, position 3 gives key, client id and template number "3".
				newOrder.setClientId(clientId);
				orderKey = position.ToString();
				newOrder.setClientId(orderKey);
				newOrder.setTemplateNumber(orderKey);
				this.ordersMap_.setKeyValue(orderKey, newOrder);
				orderCell.setCoinsCount(newOrder.getCoins());
				orderCell.setXPsCount(newOrder.getXPs());
				// Only a non-instant replacement gets a publish time and a speed-up cost. With
				// server time 1000 and a level delete time of 300, the publish time is 1300.
				if (!isInstant)
				{
					long serverTime = VGGameLoader.sharedInstance().getServerTime();
					int level = SCGameState.sharedGameState(true).getUser().getLevel();
					int orderDeleteTimeForLevel = SCLevelManager.sharedSCLevelManager(true).getOrderDeleteTimeForLevel(level);
					long offset = (long)orderDeleteTimeForLevel;
					newOrder.setPublishTime(serverTime + offset);
					int orderSpeedupCostForLevel = SCLevelManager.sharedSCLevelManager(true).getOrderSpeedupCostForLevel(level);
					newOrder.setSpeedUpCost(orderSpeedupCostForLevel);
				}
				// The new order is queued as an orders-board object in both the instant and the
				// non-instant case.
				SCDeltaManager.sharedDeltaManager(true).addObject(newOrder, sc_kObjectType.sc_kObjectTypeOrdersBoard);
			}
			arr = null;
		}
		this.updateOrdersBoard();
		return orderKey;
	}

	// Token: 0x06000C4B RID: 3147 RVA: 0x00049CB0 File Offset: 0x000480B0
	public bool getIsOrderCompleted(SCOrdersModel order)
	{
		// Returns true when central storage holds at least the required count of every item, and
		// stops at the first shortfall. For example, needing 4 with 3 stored gives false. An order
		// with no items gives true.
		ELArray orderItems = order.getOrderItems();
		int itemCount = orderItems.count();
		bool result = true;
		for (int i = 0; i < itemCount; i++)
		{
			SCOrderItemModel itemModel = (SCOrderItemModel)orderItems.getValueAtIndex(i);
			string metaId = itemModel.getMetaId();
			int count = itemModel.getCount();
			int countForKey = SCCentralStorageWrapper.sharedStorageWrapper(true).getCountForKey(metaId);
			if (countForKey < count)
			{
				result = false;
				break;
			}
		}
		return result;
	}

	// Token: 0x06000C4C RID: 3148 RVA: 0x00049D20 File Offset: 0x00048120
	public void speedupOrder(SCOrdersModel order)
	{
		// Changes nothing on the order itself and only queues it as an orders-board delta.
		SCDeltaManager.sharedDeltaManager(true).addObject(order, sc_kObjectType.sc_kObjectTypeOrdersBoard);
	}

	// Token: 0x06000C4D RID: 3149 RVA: 0x00049D34 File Offset: 0x00048134
	public void shipOrder(SCOrdersPopup popup, SCOrderItemMenuCell orderCell, bool result)
	{
		// The order is found by the popup's selectedOrder key, not by selectedOrder_. A missing
		// order returns before posting is paused, so no resumePosting is needed.
		SCOrdersModel orderModel = (SCOrdersModel)this.ordersMap_.getValueForKey(popup.selectedOrder);
		if (orderModel == null)
		{
			return;
		}
		ELArray orderItems = orderModel.getOrderItems();
		int itemCount = orderItems.count();
		// This call is matched by resumePosting at the end, which both the success and failure
		// branches reach.
		SCGameState.sharedGameState(true).stopPosting();
		// Maps each item's meta id to its required count, in the form the resource checker takes.
		ELMap neededItems = new ELMap();
		for (int i = 0; i < itemCount; i++)
		{
			SCOrderItemModel itemModel = (SCOrderItemModel)orderItems.getValueAtIndex(i);
			ELInt countValue = new ELInt(itemModel.getCount());
			neededItems.setKeyValue(itemModel.getMetaId(), countValue);
		}
		SCMainController.sharedMainController(true).showResourceNeedOnCollide = true;
		SCResourceChecker resourceChecker = new SCResourceChecker(popup);
		bool hasResources = resourceChecker.checkResourcesAvailablity(neededItems, "default_msg", result);
		neededItems = null;
		// The delay is 0.3, plus 0.5 per item, plus 0.2, all times 0.75. Two items give (0.3 + 1.0
		// + 0.2) × 0.75 = 1.125.
		float deliveryDelay = 0.3f;
		if (hasResources)
		{
			for (int j = 0; j < itemCount; j++)
			{
				SCOrderItemModel consumedItem = (SCOrderItemModel)orderItems.getValueAtIndex(j);
				Vector2 shopPosition = SCOrderTruck.sharedInstance().getShopPosition();
				// Each consumed item's position is moved 50 units further in y by its index, so
				// the effects for several items do not overlap.
				shopPosition = new Vector2(shopPosition.x, shopPosition.y + (float)(j * 50));
				SCCentralStorageWrapper.sharedStorageWrapper(true).consumeItemForKey(consumedItem.getMetaId(), consumedItem.getCount(), shopPosition);
				deliveryDelay += 0.5f;
			}
			deliveryDelay += 0.2f;
			deliveryDelay *= 0.75f;
			SCOrdersModel shippedOrder = (SCOrdersModel)this.ordersMap_.getValueForKey(popup.selectedOrder);

            int coins = shippedOrder.getCoins();

            // Coins are multiplied by getCoinsMultiplierAndUpdateEventPointsForEvent, which
            // returns 1, so the posted coins equal the order's coins. The client id is posted as
            // "1".
            int multi = this.getCoinsMultiplierAndUpdateEventPointsForEvent();
            coins = (coins * multi);

            int xps = shippedOrder.getXPs();
            this.postDeliveredOrderToServer(coins, xps, "1");

            SC.Log(string.Concat(new object[]
            {
                "SCOrderTruck SCTruckOrderManager::shipOrder: coins : ",
                shippedOrder.getCoins(),
                " xps : ",
                shippedOrder.getXPs(),
                " popupselected order: ",
                popup.selectedOrder
            }));

            // After delivery starts, the board refresh, tutorial step, popup replacement, sound
            // and quest progress all run only on the success path.
            SCOrderTruck.sharedInstance().deliverOrder(deliveryDelay);
			this.updateOrdersBoard();
			SCTutorialManager tutorialManager = SCGameState.sharedGameState(true).getTutorialManager();
			// The tap-action tutorial step is marked done only if it is still pending.
			bool tapStepPending = !tutorialManager.isDone(kTutorialStep.kTutorialOrderBoardTapAction);
			if (tapStepPending)
			{
				tutorialManager.setDone(kTutorialStep.kTutorialOrderBoardTapAction, 0.5f);
			}
			popup.newOrder();
			SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
			SoundManager.sharedSoundManager(true).playOrderFilledEffect();
			SCGameState.sharedGameState(true).getQuestManager().performQuestAction(sc_kQuestAction.sc_kQuestActionTruckOrders, Constants.KEY_COLLECT_ACTION, 1);
		}
		else
		{
			// When resources are missing, nothing is consumed or posted; only the missing-items
			// sound plays.
			SoundManager.sharedSoundManager(true).playOrderItemsMissingEffect();
		}
		SCGameState.sharedGameState(true).resumePosting();
	}

	// Token: 0x06000C4E RID: 3150 RVA: 0x0004A0B4 File Offset: 0x000484B4
	public bool populateTruckOrder(ELMap aMap)
	{
		// Every call replaces the truck model with a new one. The return value is whatever the new
		// model's populate returns.
		if (this.truckModel_ != null)
		{
			this.truckModel_ = null;
		}
		this.truckModel_ = new SCOrdersTruckModel();
		SC.Log("SCOrderTruck SCTruckOrderManager::populateTruckOrder()");
		return this.truckModel_.populate(aMap);
	}

	// Token: 0x06000C4F RID: 3151 RVA: 0x0004A0F8 File Offset: 0x000484F8
	public SCOrdersTruckModel getTruckOrder()
	{
		return this.truckModel_;
	}

	// Token: 0x06000C50 RID: 3152 RVA: 0x0004A110 File Offset: 0x00048510
	public void postDeliveredOrderToServer(int coins, int xps, string cid)
	{
		// Creates the truck model when none exists yet. It then overwrites its coins, XP and
		// client id and queues it as a truck object.
		if (this.truckModel_ == null)
		{
			this.truckModel_ = new SCOrdersTruckModel();
		}
		this.truckModel_.setCoins(coins);
		this.truckModel_.setXPs(xps);
		this.truckModel_.setClientId(cid);
		SCDeltaManager.sharedDeltaManager(true).addObject(this.truckModel_, sc_kObjectType.sc_kObjectTypeTruck);
	}

	// Token: 0x06000C51 RID: 3153 RVA: 0x0004A168 File Offset: 0x00048568
	public void setSelectedOrder(int order)
	{
		this.selectedOrder_ = order;
	}

	// Token: 0x06000C52 RID: 3154 RVA: 0x0004A174 File Offset: 0x00048574
	public int getSelectedOrder()
	{
		// Any value of zero or below is stored back as 1, so the selected order is never below 1
		// once read.
		if (this.selectedOrder_ <= 0)
		{
			this.selectedOrder_ = 1;
		}
		return this.selectedOrder_;
	}

	// Token: 0x06000C54 RID: 3156 RVA: 0x0004A1A4 File Offset: 0x000485A4
	public void handleResponse(VGRequestHandler aRequestHandler, int astatusCode, sc_kOrderOperationType opsType)
	{
	}

	// Token: 0x06000C55 RID: 3157 RVA: 0x0004A1A8 File Offset: 0x000485A8
	public bool loadArrayFromServer(ELArray orders, bool addNewOrders)
	{
		// A null array gives false. Otherwise the result is true even when no order populates.
		// Orders that fail to populate are dropped. Each valid one is stored by template number
		// and its position is recorded in positionsMap under the position string.
		if (orders == null)
		{
			return false;
		}
		int orderCount = orders.count();
		ELMap positionsMap = new ELMap();
		for (int i = 0; i < orderCount; i++)
		{
			ELMap aMap = (ELMap)orders.getValueAtIndex(i);
			SCOrdersModel orderModel = new SCOrdersModel();
			if (orderModel.populate(aMap))
			{
				this.ordersMap_.setKeyValue(orderModel.getTemplateNumber(), orderModel);
				string key = orderModel.getPosition().ToString();
				ELInt positionValue = new ELInt(orderModel.getPosition());
				positionsMap.setKeyValue(key, positionValue);
			}
			else
			{
				orderModel = null;
			}
		}
		if (addNewOrders)
		{
			// The recorded positions are passed on as the fill map, so top-up orders avoid slots
			// the server already filled.
			this.addOrderToMapIfAvailable(positionsMap);
		}
		positionsMap = null;
		return true;
	}

	// Token: 0x06000C56 RID: 3158 RVA: 0x0004A247 File Offset: 0x00048647
	public void setSCOrdersBoard(SCOrdersBoard board)
	{
		// Must be set before updateOrdersBoard runs, since that method calls into this board
		// directly.
		this.scordersBoard_ = board;
	}

	// Token: 0x06000C57 RID: 3159 RVA: 0x0004A254 File Offset: 0x00048654
	public SCOrdersBoard getSCOrdersBoard()
	{
		return this.scordersBoard_;
	}

	// Token: 0x06000C58 RID: 3160 RVA: 0x0004A26C File Offset: 0x0004866C
	public void updateOrdersBoard()
	{
		// Asks the board to refresh after 0.5 rather than at once.
		this.scordersBoard_.scheduleRefresh(0.5f);
	}

	// Token: 0x06000C59 RID: 3161 RVA: 0x0004A280 File Offset: 0x00048680
	public void addOrderToMapIfAvailable(ELMap fillPosMap)
	{
		// The number to add is the level's order count minus the orders held. For example, a level
		// allowing 6 with 4 held adds 2. A null or empty fill map forces 2. While the tutorial is
		// active, a non-empty fill map adds nothing; otherwise exactly 1 order is requested.
		int level = SCGameState.sharedGameState(true).getUser().getLevel();
		int ordersCountForLevel = SCLevelManager.sharedSCLevelManager(true).getOrdersCountForLevel(level);
		int newOrderCount = ordersCountForLevel - this.ordersMap_.count();
		if (fillPosMap == null || fillPosMap.count() < 1)
		{
			newOrderCount = 2;
		}
		if (SCGameState.sharedGameState(true).getTutorialManager().isTutorialActive())
		{
			if (fillPosMap != null && fillPosMap.count() >= 1)
			{
				return;
			}
			newOrderCount = 1;
		}
		// A count of zero or less generates nothing.
		if (newOrderCount > 0)
		{
			SCOrderTemplateController templateController = new SCOrderTemplateController();
			ELArray arr = templateController.generateNewOrdersR(newOrderCount);
			if (arr == null)
			{
				return;
			}
			for (int i = 0; i < newOrderCount; i++)
			{
				SCOrdersModel orderModel = (SCOrdersModel)arr.getValueAtIndex(i);
				// Generated orders with zero or negative XP are skipped, so fewer than newOrderCount orders
				// may be added.
				if (orderModel != null && orderModel.getXPs() > 0)
				{
					// With an empty order map, or a null fill map, the slot is the loop index plus
					// 1. When a fill map is given, that slot is also recorded in it. Once the map
					// holds orders and a fill map is given, the slot comes from
					// getAvailablePosition. Because the map grows inside this loop, later
					// iterations use that path.
					int position = i + 1;
					if (this.ordersMap_.count() != 0 && fillPosMap != null)
					{
						position = this.getAvailablePosition(fillPosMap, ordersCountForLevel);
					}
					else if (fillPosMap != null)
					{
						fillPosMap.setKeyValue(position.ToString(), new ELInt(position));
					}
					// The position string becomes the client id and the template number, so it is
					// also the order's map key.
					string positionKey = position.ToString();
					orderModel.setClientId(positionKey);
					orderModel.setPosition(position);
					orderModel.setTemplateNumber(positionKey);
					this.makeLog(orderModel, "ORDERADDsNEW");
					SCDeltaManager.sharedDeltaManager(true).addObject(orderModel, sc_kObjectType.sc_kObjectTypeOrdersBoard);
					this.ordersMap_.setKeyValue(orderModel.getTemplateNumber(), orderModel);
				}
			}
			arr = null;
		}
	}

	// Token: 0x06000C5A RID: 3162 RVA: 0x0004A3C0 File Offset: 0x000487C0
	public ELMap getFilledPosClientsMapR()
	{
		// Collects the distinct non-empty client meta ids of the current orders, each used as both
		// key and value. It returns null when the map yields no key array.
		ELMap clientsMap = new ELMap();
		ELArray keys = this.ordersMap_.getAllKeysN();
		if (keys == null)
		{
			clientsMap = null;
			return null;
		}
		int keyCount = keys.count();
		for (int i = 0; i < keyCount; i++)
		{
			string orderKey = keys.getStringValueAtIndex(i, "");
			SCOrdersModel orderModel = (SCOrdersModel)this.ordersMap_.getValueForKey(orderKey);
			string clientMetaId = orderModel.getClientMetaId();
			if (clientMetaId.CompareTo("") != 0)
			{
				ELString metaIdValue = new ELString(clientMetaId);
				clientsMap.setKeyValue(clientMetaId, metaIdValue);
			}
		}
		keys = null;
		return clientsMap;
	}

	// Token: 0x06000C5B RID: 3163 RVA: 0x0004A460 File Offset: 0x00048860
	public ELMap getFilledPosMapR()
	{
		// Builds the same position-string to position map that loadArrayFromServer builds, so it
		// can serve as a fill map. It returns null when the map yields no key array.
		ELMap positionsMap = new ELMap();
		ELArray keys = this.ordersMap_.getAllKeysN();
		if (keys == null)
		{
			positionsMap = null;
			return null;
		}
		int keyCount = keys.count();
		for (int i = 0; i < keyCount; i++)
		{
			string orderKey = keys.getStringValueAtIndex(i, "");
			SCOrdersModel orderModel = (SCOrdersModel)this.ordersMap_.getValueForKey(orderKey);
			int position = orderModel.getPosition();
			ELInt positionValue = new ELInt(position);
			string key = position.ToString();
			positionsMap.setKeyValue(key, positionValue);
		}
		keys = null;
		return positionsMap;
	}

	// Token: 0x06000C5C RID: 3164 RVA: 0x0004A4F4 File Offset: 0x000488F4
	public int getAvailablePosition(ELMap fillPosMap, int totalPos)
	{
		// Scans positions 1 to totalPos and claims the first one the fill map does not report as
		// true, marking it in the map. For example, with "1" and "2" filled and a total of 4, it
		// returns 3. It returns 0 when every slot is taken or the fill map is null.
		for (int i = 1; i <= totalPos; i++)
		{
			string key = i.ToString();
			if (fillPosMap != null && !fillPosMap.getBoolValueForKey(key, 0L))
			{
				ELInt positionValue = new ELInt(i);
				fillPosMap.setKeyValue(key, positionValue);
				return i;
			}
		}
		return 0;
	}

	// Token: 0x06000C5D RID: 3165 RVA: 0x0004A550 File Offset: 0x00048950
	public void saveOrders(ELArray newOrders)
	{
		// Queues each non-null order as an orders-board delta without adding it to the order map.
		if (newOrders == null || newOrders.count() < 1)
		{
			return;
		}
		int orderCount = newOrders.count();
		for (int i = 0; i < orderCount; i++)
		{
			SCOrdersModel orderModel = (SCOrdersModel)newOrders.getValueAtIndex(i);
			if (orderModel != null)
			{
				SCDeltaManager.sharedDeltaManager(true).addObject(orderModel, sc_kObjectType.sc_kObjectTypeOrdersBoard);
			}
		}
	}

	// Token: 0x06000C5E RID: 3166 RVA: 0x0004A5AC File Offset: 0x000489AC
	public ELArray getOrdersJsonR()
	{
		// Returns null only when the order map is null, and an empty array when it has no keys.
		// Otherwise it returns one log map per stored order.
		if (this.ordersMap_ == null)
		{
			return null;
		}
		ELArray ordersJson = new ELArray();
		ELArray keys = this.ordersMap_.getAllKeysN();
		if (keys == null || keys.count() <= 0)
		{
			return ordersJson;
		}
		int keyCount = keys.count();
		for (int i = 0; i < keyCount; i++)
		{
			string orderKey = keys.getStringValueAtIndex(i, "");
			SCOrdersModel orderModel = (SCOrdersModel)this.ordersMap_.getValueForKey(orderKey);
			if (orderModel != null)
			{
				ELMap logMap = orderModel.getLogMapR();
				ordersJson.addValue(logMap);
				logMap = null;
			}
		}
		keys = null;
		return ordersJson;
	}

    // Token: 0x06000C5F RID: 3167 RVA: 0x0001D923 File Offset: 0x0001BD23
    public int getCoinsMultiplierAndUpdateEventPointsForEvent()
    {
        int multiplier = 1;
        return multiplier;
    }

    // Token: 0x06000C60 RID: 3168 RVA: 0x0004A660 File Offset: 0x00048A60
    public void playEventPointBrazierEffectForEventPoints(int eventPoints)
    {
        SCSettings.GetPositionAtGridPoint(this.truckPosition);
    }

	// Token: 0x04000E40 RID: 3648
	private ELMap ordersMap_;

	// Token: 0x04000E41 RID: 3649
	private GridPoint truckPosition = new GridPoint(19, 14);
	/// <summary>
	/// Kept apart from the popup's selectedOrder, which is what shipOrder uses.
	/// </summary>
	private int selectedOrder_;

	// Token: 0x04000E42 RID: 3650
	private SCOrdersBoard scordersBoard_;

	// Token: 0x04000E43 RID: 3651
	private SCOrdersTruckModel truckModel_;

	private SCOrdersPopup ordersPopupRefrence;
}
