/*
 * Supplies fixed truck orders for low player levels from a single bundled presetOrders.json,
 * loaded on first use and keyed by level string, then by order number string.
 * getPresetOrderNumberKey advances the order index stored in the user stats and wraps it back to 1
 * when the next number has no entry. getPresetOrderForOrderNumber turns the matching entry into an
 * SCOrdersModel. Both lookups read the current user level from SCGameState.
 */
using System;

public class SCPresetTruckOrdersManager : ELObject
{
    /// <summary>
    /// Parsed presetOrders.json; stays null until the first lookup, then holds per-level maps from
    /// order number to order entry.
    /// </summary>
    private ELMap presetOrdersMap_;

    private void updatePresetOrdersData()
    {
        VGObject obj = VGObject.getObjectForKey("2_4_11");
        String path = SCUtil.getResourceFolderPath(obj, kGResourceType.kGResourceTypeZip) + "presetOrders.json";
		// Unlike the order template tables, this one file with no level suffix serves all levels.
		String json = ELFileUtil.getStringFromFile(ELFileUtil.getBundledPathWithFile(path));
        populatePresetOrdersInfo(json);
    }

    private void populatePresetOrdersInfo(String json)
    {
        presetOrdersMap_ = ELJsonUtil.createELMapFromString(json);
    }

    private ELMap getPresetOrdersInfoForLevel(int level)
    {
        if (presetOrdersMap_ == null)
        {
            updatePresetOrdersData();
        }
        if (presetOrdersMap_ == null)
        {
            return null;
        }

        String levelStr = level.ToString();
        ELMap ordersMap = (ELMap)presetOrdersMap_.getValueForKey(levelStr);
        return ordersMap;
    }

    private ELMap getPresetOrderMapForOrderNumber(String numberKey)
    {
        int level = SCGameState.sharedGameState(true).getUser().getLevel();
        ELMap levelOrdersMap = getPresetOrdersInfoForLevel(level);

        if (levelOrdersMap == null)
        {
            return null;
        }

        return (ELMap)levelOrdersMap.getValueForKey(numberKey);
    }

    private SCOrdersModel generateOrderModelFromPresetOrderMap(ELMap orderMap)
    {
        /* We are looking for something like this:
		 * {"1":{"client":"Bobby", "xp":50, "coins":50, "order_items":{"FARM_CROPS_WHEAT_4_STATE_2":1,"FARM_CROPS_WHEAT_4":2}}}
		 */
        if (orderMap == null)
        {
            return null;
        }
        // A missing client yields "", which keeps the default meta id and the " " order name set
        // below.
        String client = orderMap.getStringValueForKey("client", "");

        int xp = orderMap.getIntValueForKey("xp", 0);
        // An xp or coins value of 0, including a missing key, rejects the whole order.
        if (xp == 0)
        {
            return null;
        }

        int coins = orderMap.getIntValueForKey("coins", 0);
        if (coins == 0)
        {
            return null;
        }

        ELMap orderItemsMap = (ELMap)orderMap.getValueForKey("order_items");
        if (orderItemsMap == null || orderItemsMap.count() <= 0)
        {
            return null;
        }

        ELArray orderItemsKeys = orderItemsMap.getAllKeysN();
        int count = orderItemsKeys.count();

        ELArray orderItems = new ELArray();
        for (int i = 0; i < count; i++)
        {
            String key = orderItemsKeys.getStringValueAtIndex(i, "");
            if (key.CompareTo("") != 0)
            {
                String itemId = key;
                int incr = orderItemsMap.getIntValueForKey(key, 0);
                // Items with a zero or missing count are skipped; if none remain, the order is
                // rejected.
                if (incr != 0)
                {
                    SCOrderItemModel itemModel = new SCOrderItemModel(itemId, incr);
                    orderItems.addValue(itemModel);
                    itemModel = null;
                }
            }
        }

        orderItemsKeys = null;
        if (orderItems.count() <= 0)
        {
            orderItems = null;
            return null;
        }

        // It is a valid order!!
        SCOrdersModel orderModel = new SCOrdersModel();
        orderModel.setClientMetaId("");
        orderModel.setOrderName(" ");
        orderModel.setCoins(coins);
        orderModel.setXPs(xp);
        orderModel.setOrderItems(orderItems);
        if (client.CompareTo("") != 0)
        {
            orderModel.setClientMetaId(client);
            orderModel.setOrderName(client);
        }

        orderItems = null;
        return orderModel;
    }

    public SCPresetTruckOrdersManager()
    {
    }

    public SCOrdersModel getPresetOrderForOrderNumber(String numberKey)
    {
        ELMap orderMap = getPresetOrderMapForOrderNumber(numberKey);
        if (orderMap == null)
        {
            return null;
        }

        return generateOrderModelFromPresetOrderMap(orderMap);
    }

    /// <summary>
    /// True for user levels from 2 up to the configured maximum, both inclusive; with a maximum of
    /// 5, level 1 and level 6 give false.
    /// </summary>
    public Boolean shouldGeneratePresetOrders()
    {
        int presetOrderMaxLevel = SCGameConstants.sharedGameConstants(true).getPresetOrdersMaxLevel();
        int userLevel = SCGameState.sharedGameState(true).getUser().getLevel();

        if (userLevel >= 2 && userLevel <= presetOrderMaxLevel)
        {
            return true;
        }

        return false;
    }

    public String getPresetOrderNumberKey()
    {
        if (!shouldGeneratePresetOrders()){
			return "";
        }

        int orderNum = SCGameState.sharedGameState(true).getUserStats().getOrderIndex();

        // Post-increment: the stored value is tested, then raised by one, so a stored 3 is checked
        // against zero and the lookup uses 4. A negative stored index returns "" without changing
        // it.
        if (orderNum++ < 0){
			return "";
        }

        // Check if the order exists and we are no longer generating pre-set orders!
		if (getPresetOrderMapForOrderNumber(orderNum.ToString()) == null){
				orderNum = 1;
				if (getPresetOrderMapForOrderNumber(orderNum.ToString()) == null)
                {
                    return "";
                }
		}
		// The chosen number is saved, so the next call continues from it.
		SCGameState.sharedGameState (true).getUserStats ().setOrderIndex (orderNum);
        return orderNum.ToString();
    }
}
