/*
 * Builds truck orders for the player. generateNewOrdersR first checks the current order count
 * against the level's cap. Then, for each requested order, it tries a preset order and falls back
 * to generateRandomOrder. generateRandomOrder gathers the level, a product-type probability map
 * and the client list, and passes them to generateNewOrderR. That method picks a client, draws
 * product types and products without repeats, and turns summed rewards into whole coins and XP.
 * getOrderMapR indexes finished orders by template number, and getRamdomClientFromArray picks
 * among clients that do not already hold an order.
 */
using UnityEngine;

public class SCOrderTemplateController
{
	private SCOrdersModel generateRandomOrder() {
		SCOrderTemplateManager templateManager = new SCOrderTemplateManager();
		
		int userLevel = SCGameState.sharedGameState().getUser().getLevel();
		int impOrderCount = SCGameState.sharedGameState().getTruckOrderManager().getCountOfImpossibleOrders();
		// True once the number of impossible orders already held reaches or passes the level's
		// maximum; the template manager gets this flag when it builds the type map.
		bool forImpOrder = (SCLevelManager.sharedSCLevelManager().getMaxImpossibleOrdersCountForLevel(userLevel) <= impOrderCount);
		ELMap orderProbMap = templateManager.getProdTypeConstructedProbMapForLevelR(userLevel, forImpOrder);
		// The client pool is every value in that category's item collection.
		ELArray orderClients = VGObject.getCategory(2, 7).getItems().getAllValuesN();
		
		int orderItemCount = templateManager.getRandomProdTypeCountForLevel(userLevel);
		SCOrdersModel order = generateNewOrderR(templateManager, orderClients,
		                                        orderItemCount, orderProbMap,
		                                        userLevel);
		orderProbMap = null;
		orderClients = null;
		templateManager = null;
		return order;
	}
	
	public ELArray generateNewOrdersR(int orderCount)
	{
		ELMap existingOrders = SCGameState.sharedGameState().getTruckOrderManager().getOrdersMap();
		// A missing order map is counted as zero here, but the next check returns null for it
		// anyway.
		int gettingOrderRes = (existingOrders == null) ? 0 : existingOrders.count();
		int userLevel = SCGameState.sharedGameState().getUser().getLevel();
		int maxOrders = SCLevelManager.sharedSCLevelManager().getOrdersCountForLevel(userLevel);
		// Returns null, not an empty array, when orders are unavailable or the level cap is
		// already reached.
		if (existingOrders == null || maxOrders <= gettingOrderRes)
			return null;
		SCPresetTruckOrdersManager presetManager = new SCPresetTruckOrdersManager();
		
		ELArray returnVal = new ELArray();
		for (int i = 0; i < orderCount; i++)
		{
			SCOrdersModel order = null;
			int initialLevel = 0;
			bool tutorialCompleted = true;
			// An empty key means no preset order is queued, so the random path is taken.
			string jsonOrderKey = presetManager.getPresetOrderNumberKey();
			if (initialLevel != 0 && i == 0 && !tutorialCompleted)
			{
				order = getDefaultOrderForTutorial();
			}
			else if (jsonOrderKey.CompareTo("") != 0)
			{
				order = presetManager.getPresetOrderForOrderNumber(jsonOrderKey);
			}
			// Covers both the no-preset case and a preset key that produced no order.
			if (order == null)
			{
				order = generateRandomOrder();
			}
			// Null orders are dropped, so the result can hold fewer than orderCount entries.
			if (order != null)
			{
				returnVal.addValue(order);
			}
		}
		presetManager = null;
		return returnVal;
	}

		public SCOrdersModel generateNewOrderR(SCOrderTemplateManager tmpManager, ELArray orderClients, int orderItemCount, ELMap prodTypeMap, int userLevel)
		{
			
			//get random client
			SCVGOrderClient client = getRamdomClientFromArray(tmpManager, orderClients);
			
			// Without a client, both multipliers stay 1 and the name and key are empty strings.
			float xpMultiplier = (client != null) ? (float)client.getXpMultiplier() : 1.0f;
			float coinMultiplier = (client != null) ? (float)client.getCoinMultiplier() : 1.0f;
			string clName = ((client != null) ? client.getName() : "");
			string clientKey = ((client != null) ? client.getKey() : "");
			
			SCOrdersModel order = new SCOrdersModel();
			float orderRewardXps = 0.0F;
			float orderRewardCoins = 0.0F;
			ELArray orderItems = new ELArray();
			ELMap dictForConstructedProb = new ELMap();
			for (int i = 0; i < orderItemCount; i++)
			{
				string metaId = tmpManager.getRandomKeyFromMap(prodTypeMap, false);
				if (metaId.CompareTo("") != 0) {
					// The drawn type is removed from the caller's map, so one order cannot draw
					// the same type twice; the map passed in is changed by this call.
					prodTypeMap.deleteValueForKey(metaId);
				}
				string keyForProbMap = SCUtil.getChoppedStringByString(metaId, "_");
				
				// Per-type product maps are cached for this order, so the deletions made below
				// persist across loop iterations that share a type.
				ELMap constProbMap = (ELMap)dictForConstructedProb.getValueForKey(keyForProbMap);
				if (constProbMap == null) {
					constProbMap = tmpManager.getProdConstructedProbMapForLevelR(userLevel, keyForProbMap);
					if (constProbMap == null) {
						// A type with no product map is skipped, which leaves the order with fewer
						// items than orderItemCount.
						continue;
					}
					dictForConstructedProb.setKeyValue(keyForProbMap, constProbMap);
				}
				
				ELMap prodForCount = tmpManager.getRandomProdForLevelAndTypeR(userLevel, keyForProbMap, orderItemCount, constProbMap);
				if (prodForCount != null) {
					ELArray aA = prodForCount.getAllKeysN();
					if (aA != null) {
						// Only the first key is used: it is the product meta id, and its int value
						// is the quantity.
						string str = aA.getStringValueAtIndex(0, "");
						int i2 = prodForCount.getIntValueForKey(str, 0);
						SCVGStorageOperationProduct prd = (SCVGStorageOperationProduct)VGObject.getObjectForKey(str);
						if (prd != null) {
							// Removing the product from the cached map keeps it from being drawn
							// again in this order.
							constProbMap.deleteValueForKey(str);
							int itemXps = prd.getOrderRewardXps();
							// Rewards are per unit times quantity; for example, 3 XP per unit with
							// a quantity of 2 adds 6.
							orderRewardXps += itemXps * i2;
							orderRewardCoins += (prd.getOrderRewardCoins()) * i2;
							ELMap temp = new ELMap();
							temp.setKeyValue("meta_id", new ELString(str));
							temp.setKeyValue("count", prodForCount.getValueForKey(str));
							SCOrderItemModel itemOrderModel = new SCOrderItemModel();
							itemOrderModel.populate(temp);
							orderItems.addValue(itemOrderModel);
						}
					}
				}
			}
			long serverTime = VGGameLoader.sharedInstance().getServerTime();
			
			orderRewardCoins = orderRewardCoins * coinMultiplier;
			orderRewardXps = orderRewardXps * xpMultiplier;
			
			// Adding 0.5 before truncation rounds to the nearest integer: 5 coins times a 1.5
			// multiplier gives 7.5, and this becomes 8.
			int cns = (int)(orderRewardCoins + 0.5);
			int xps = (int)(orderRewardXps + 0.5);
			// Any order with items earns at least 1 coin and 1 XP. An empty order keeps its
			// rounded totals, normally 0.
			if (orderItems != null && orderItems.count() > 0) {
				if (xps < 1) {
					xps = 1;
				} 
				if (cns < 1) {
					cns = 1;
				}
			}
			else
			{
				SC.Log("order item is null");
			}
			order.setCoins(cns);
			order.setXPs(xps);
			order.setOrderItems(orderItems);
			order.setPublishTime(serverTime);
			// The client name serves as both the client id and the order name, while the client
			// key becomes the meta id.
			order.setClientId(clName);
			order.setOrderName(clName);
			order.setClientMetaId(clientKey);
			return order;
		}
	
	/// <summary>
	/// Returns null for a null or empty array. Orders sharing a template number overwrite each
	/// other, so the later one is kept.
	/// </summary>
	public ELMap getOrderMapR(ELArray orders) {
		if (orders == null || orders.count() <= 0) {
			return null;
		}
		
		ELMap returnVal = new ELMap();
		for (int i = 0; i < orders.count(); i++) {
			SCOrdersModel order = (SCOrdersModel)orders.getValueAtIndex(i);
			if (order != null) {
				returnVal.setKeyValue(order.getTemplateNumber(), order);
			}
		}
		return returnVal;
	}
	
	/// <summary>
	/// Always builds the same one-item order worth 3 coins and 2 XP, with client id "1" and a
	/// localized client name; no client meta id is set.
	/// </summary>
	public SCOrdersModel getDefaultOrderForTutorial()
	{
		SCOrdersModel order = new SCOrdersModel();
		ELArray orderItems = new ELArray();
		
		string metaId = "3_4_2"; // do not change this
		int count = 1; // do not change this
		
		ELMap item = new ELMap();
		item.setKeyValue("count", new ELInt(count));
		item.setKeyValue("meta_id", new ELString(metaId));
		
		SCOrderItemModel orderItem = new SCOrderItemModel();
		orderItem.populate(item);
		orderItems.addValue(orderItem);
		
		orderItem = null;
		item = null;
		
		long publishTime = VGGameLoader.sharedInstance().getServerTime();
		string cId = "1";
		string orderName = ELLocaleManager.EL_LOCAL_VALUE_CHAR("FIRST_ORDER_CLIENT_NAME");
		order.setCoins(3);
		order.setXPs(2);
		order.setOrderItems(orderItems);
		order.setPublishTime(publishTime);
		order.setClientId(cId);
		order.setOrderName(orderName);
		orderItems = null;
		return order;
	}
	
		/// <summary>
		/// Gives each client whose key is missing from the filled-positions map a weight of 1.0,
		/// keyed by its ID string, then picks one by probability. If none qualify, or the filled
		/// map is null, it falls back to the first client in the array.
		/// </summary>
		public SCVGOrderClient getRamdomClientFromArray(SCOrderTemplateManager tmpManager, ELArray orderClients)
		{
			ELMap itemsMap = new ELMap();
			ELMap probMap = new ELMap();
			ELMap currentOrders = SCGameState.sharedGameState().getTruckOrderManager().getFilledPosClientsMapR();
			
			int count = 0;
			for (int i = 0; i < orderClients.count(); i++) {
				
				SCVGOrderClient retVal = (SCVGOrderClient)orderClients.getValueAtIndex(i);
				if (currentOrders != null && currentOrders.getValueForKey(retVal.getKey()) == null) {
					count++;
					ELDouble prob = new ELDouble((double)1);
					itemsMap.setKeyValue(retVal.getID().ToString(), retVal);
					probMap.setKeyValue(retVal.getID().ToString(), prob);
					prob = null;
				}
			}
			
			SCVGOrderClient clientObj = null;
			SC.Log("Q-A Log --- {ORDER CLIENT CHECKING}");
			if (probMap.count() > 0) {
				// The total passed is the number of eligible clients, which matches the sum of
				// their 1.0 weights; with three free clients, each has a 1-in-3 chance.
				string nextClientProdKey = SCUtil.getByProbability(probMap, (double)count, false);
				clientObj = (SCVGOrderClient)itemsMap.getValueForKey(nextClientProdKey);
			}
			else {
				clientObj = (SCVGOrderClient)orderClients.getValueAtIndex(0);
			}
			SC.Log("Q-A Log --- RESULT CLIENT %" + clientObj.getName());
			itemsMap = null;
			probMap = null;
			currentOrders = null;
			return clientObj;
			
		}
}
