/*
 * Runs the game's NPC visitors: each visitor stands at one of six grid spots and orders an item
 * from storage, and accepting the order trades that stock for coins and XP. Visitor models live in
 * npcVisitorModels_, keyed by client id, and their on-screen SCNpcVisitorUI objects live in
 * npcVisitors_. generateNpc builds a model with a random visitor type, a pass/fail result, a free
 * standing spot and an arrival time, then records and displays it. updateVisitorWithRequestedItem
 * later fills in the item, quantity and coins. It must set coinsMap_ before the probability
 * filtering and the quantity maths that read it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class SCNpcVisitorManager
{
    /// <summary>
    /// Keys into the NPC constants map and its coins_awarded table. STRING_KEY_MAX_TREIS is the
    /// spelling other code must use.
    /// </summary>
    public string STRING_KEY_UNLOCK_LEVEL = "unlock_level";
    public string STRING_KEY_MAX_NPC = "max_npc";
    public string STRING_KEY_MAX_TIME_INTERVAL = "max_time_interval";
    public string STRING_KEY_MIN_TIME_INTERVAL = "min_time_interval";
    public string STRING_KEY_MAX_COINS = "max_coins";
    public string STRING_KEY_MIN_COINS = "min_coins";
    public string STRING_KEY_XP_AWARDED = "xp_awarded";
    public string STRING_KEY_INVALID_ITEMS = "invalid_items";
    public string STRING_KEY_COINS_AWARDED = "coins_awarded";
    public string STRING_KEY_MAX_TREIS = "max_tries";
    /// <summary>
    /// JSON list of the six grid spots a visitor can stand on. getAvailaleNPCPosition parses it
    /// again on each call, so removing spots there never changes this string.
    /// </summary>
    public string NPC_STANDING_POINTS = "[{\"pos_x\":38,\"pos_y\":27},{\"pos_x\":38,\"pos_y\":24},{\"pos_x\":38,\"pos_y\":22},{\"pos_x\":37,\"pos_y\":27},{\"pos_x\":37,\"pos_y\":24},{\"pos_x\":37,\"pos_y\":22}]";
    /// <summary>
    /// Store/category pairs whose products getUnlockedNPCProductsTillLevelR gathers. Pairs with a
    /// key of zero or below are skipped there.
    /// </summary>
    public string NPC_APPLICABLE_CATEGORIES = "[{\"store_key\":3,\"category_key\":1},{\"store_key\":3,\"category_key\":2},{\"store_key\":3,\"category_key\":3},{\"store_key\":3,\"category_key\":4},{\"store_key\":3,\"category_key\":6}]";

    /// <summary>
    /// The level's row from the coins_awarded constants, holding min_coins and max_coins.
    /// updateVisitorWithRequestedItem sets it, and filterProbabilityMap and getCountForDemandedItem
    /// read it, so they must not run before it is set.
    /// </summary>
    private ELMap coinsMap_ = null;
    /// <summary>
    /// Weighted item keys that the next demanded item is drawn from.
    /// assembleItemProbabilityMapForCurrentLevel rebuilds it for each order.
    /// </summary>
    private ELMap itemProbabilityMapForCurrentLevel_ = null;
    private int currentIndex_ = -1;

    /// <summary>
    /// Waypoints built once by createPaths and shared by every visitor UI. Nothing here copies
    /// them, so all visitor UIs hold the same two arrays.
    /// </summary>
    private ELArray goingPath_ = null, comingPath_ = null;
    /// <summary>
    /// Live visitor UI objects. Models stay in npcVisitorModels_ even after resetNPCVisitor empties
    /// this list.
    /// </summary>
    private List<SCNpcVisitorUI> npcVisitors_ = new List<SCNpcVisitorUI>();
    /// <summary>
    /// Visitor models, one per client id; addObject replaces rather than duplicates.
    /// </summary>
    private ELArray npcVisitorModels_ = new ELArray();
    /// <summary>
    /// Set when assembleItemProbabilityMapForCurrentLevel turns a success order into a failed one.
    /// getCountForDemandedItem then asks for exactly the minimum count, and each
    /// updateVisitorWithRequestedItem call clears it first.
    /// </summary>
    private bool resultChangedFromSuccessToFailuer_ = false;

    public string STRING_KEY_NPC = "NPC";

    public SCNpcVisitorManager()
    {
        createPaths();
    }

    /// <summary>
    /// Stops at the first map that fails to populate and returns false. Visitors added before that
    /// point stay in the list.
    /// </summary>
    public bool loadArrayFromServer(ELArray npcVisitors)
    {
        int length = npcVisitors.count();

        for (int i = 0; i < length; i++)
        {
            ELMap map = (ELMap)npcVisitors.getValueAtIndex(i);
            SCNpcVisitorModel visitor = new SCNpcVisitorModel();
            if (!visitor.populate(map))
            {
                return false;
            }

            // The spot is picked after the earlier visitors were added, so each new visitor avoids
            // their spots. Past six visitors this yields (-1,-1). This location replaces whatever
            // location the populated map held.
            GridPoint position = getAvailaleNPCPosition();
            visitor.setLocation(position);

            this.addObject(visitor);
        }

        return true;
    }

    public void updateVisitorWithRequestedItem(SCNpcVisitorModel model)
    {
        int currentLevel = SCGameState.sharedGameState().getUser().getLevel();
        // Cleared first because assembleItemProbabilityMapForCurrentLevel may set it for this
        // order only.
        resultChangedFromSuccessToFailuer_ = false;
        coinsMap_ = getCoinsMapForOneNPCForLevel(currentLevel);

        // Must follow the coinsMap_ assignment, since the filtering reads min/max coins from it.
        assembleItemProbabilityMapForCurrentLevel(model);

        string demandedItemKey = getDemandedItemKey();
        double costPerItem = getPricePerItem(model.getStoreKey(), demandedItemKey);
        int countForDemandedItem = getCountForDemandedItem(demandedItemKey, costPerItem, model.getOrderStatus());
        // Truncates toward zero. For example, a price of 37.5 times 3 items gives 112 coins. A
        // count of -1 from getCountForDemandedItem flows into the coins and quantity as shown.
        int coins = (int)(costPerItem *countForDemandedItem);

        model.setItemId(demandedItemKey);
        model.setcoinRewarded(coins);
        model.setQuantity(countForDemandedItem);
        SCDeltaManager.sharedDeltaManager().addObject(model, model.getObjectType());
    }

    /// <summary>
    /// Does nothing below the unlock level. Otherwise it adds or replaces the model for cid, writes
    /// it to the delta manager and spawns its UI. The arrival time is server time plus delay.
    /// </summary>
    public void generateNpc(string cid, long delay, string defaultVisitorKey = "2_8_2")
    {
        int currentLevel = SCGameState.sharedGameState().getUser().getLevel();

        if (getNPCUnlockLevel() > currentLevel)
        {
            return;
        }

        SCNpcVisitorModel model = new SCNpcVisitorModel();

        // The key is chosen while any model with the same cid is still listed. A replacement
        // visitor therefore never has the same type as the one it replaces.
        string visitorKey = getVisitorKey();
        if (visitorKey == "")
        {
            visitorKey = defaultVisitorKey;
        }

        sc_kNPCVisitorsOrderType orderResult = getOrderResult(visitorKey);

        // Likewise computed before addObject, so the departing visitor's spot is treated as taken.
        GridPoint standingPoint = getAvailaleNPCPosition();
        
        long arrivalTime = VGGameLoader.sharedInstance().getServerTime() + delay;
        
        ELMap existingModel = new ELMap();

        existingModel.setKeyValue("cid", new ELString(cid));
        existingModel.setKeyValue("meta_id", new ELString(visitorKey));
        existingModel.setKeyValue("pos_x", new ELInt(standingPoint.x));
        existingModel.setKeyValue("pos_y", new ELInt(standingPoint.y));
        // Placeholder item, coins and quantity; updateVisitorWithRequestedItem is the method that
        // sets these three fields.
        existingModel.setKeyValue("item_meta_id", new ELString(""));
        existingModel.setKeyValue("coins", new ELInt(-1));
        existingModel.setKeyValue("status", new ELInt((int)orderResult));
        existingModel.setKeyValue("quantity", new ELInt(-1));
        existingModel.setKeyValue("arrival_time", new ELLong(arrivalTime));

        model.populate(existingModel);
        addObject(model);

        SCDeltaManager.sharedDeltaManager().addObject(model, model.getObjectType());
        displayNPCCharactor(model, sc_kNPCVisitorPosition.sc_kNPCVisitorPositionNew);
    }

    public string getDemandedItemKey()
    {
        return getRandomKeyFromProbabilityMap(itemProbabilityMapForCurrentLevel_);
    }

    /// <summary>
    /// Keys of coins_awarded are two level bounds split by the parse separator. A key whose parts
    /// are 5 and 10 matches levels 5 to 10 inclusive. Each key must have two numeric parts, or the
    /// indexing or int.Parse throws.
    /// </summary>
    public ELMap getCoinsMapForOneNPCForLevel(int level)
    {
        ELMap NPCConstants = (ELMap)SCUtil.getGameConstants().getNPCConstants().getValueForKey(STRING_KEY_COINS_AWARDED);
        ELArray allKeys = NPCConstants.getAllKeysN();
        int totalKeys = allKeys.count();
        string key = "";

        for (int i = 0; i < totalKeys; i++)
        {
            key = allKeys.getStringValueAtIndex(i);
            if (key != "")
            {
                string[] parts = key.Split(new char[] { VGConstants.VG_PARSE_UNDER_SCORE_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);
                string firstPart = parts[0];
                string secondPart = parts[1];
                int firstLevel = int.Parse(firstPart);
                int secondLevel = int.Parse(secondPart);

                if (level >= firstLevel && level <= secondLevel)
                {
                    return (ELMap)NPCConstants.getValueForKey(key);
                }
            }
        }

        // With no matching range, this returns the row of the last key the loop visited.
        return (ELMap)NPCConstants.getValueForKey(key);
    }

    /// <summary>
    /// Converts the level's coin range into an item count, using the player's current stock of
    /// metaKey. Example: min 100 and max 500 coins at price 30 give min ceil(3.33)=4 and max
    /// floor(16.67)=16. With 10 in stock, a success order asks for between 4 and 10 and a failed
    /// one for between 11 and 16.
    /// </summary>
    public int getCountForDemandedItem(string metaKey, double pricePerItem, sc_kNPCVisitorsOrderType result)
    {
        int countForDemandedItem = 0;

        int maxCoins = coinsMap_.getIntValueForKey(STRING_KEY_MAX_COINS);
        int minCoins = coinsMap_.getIntValueForKey(STRING_KEY_MIN_COINS);
        int currentCountForItem = SCCentralStorageWrapper.sharedStorageWrapper().getCountForKey(metaKey);

        // minCoins / pricePerItem is a double division because pricePerItem is double; only the
        // result is rounded.
        int minItemNeededForOrder = Mathf.CeilToInt((float)(minCoins / pricePerItem));
        int maxItemNeededForOrder = Mathf.FloorToInt((float)(maxCoins / pricePerItem));

        // Keeps at least one item when one item's price exceeds maxCoins.
        maxItemNeededForOrder = (maxItemNeededForOrder < 1) ? 1 : maxItemNeededForOrder;

        // The stock lies inside the order range, so a success order can be met from stock and a
        // failed order can ask for more than is held.
        if (minItemNeededForOrder <= currentCountForItem && currentCountForItem < maxItemNeededForOrder)
        {
            switch (result)
            {
                case sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeSuccess:
                    countForDemandedItem = (int)SCUtil.getRandomNumberInRange(minItemNeededForOrder, currentCountForItem);
                break;

                case sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeFailed:
                    countForDemandedItem = (int)SCUtil.getRandomNumberInRange(currentCountForItem + 1, maxItemNeededForOrder);
                break;
            }
        }
        else
        {
            switch (result)
            {
                case sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeSuccess:
                    // With stock at or above the max, any count in the full range can be met.
                    if (currentCountForItem >= maxItemNeededForOrder)
                    {
                        countForDemandedItem = (int)SCUtil.getRandomNumberInRange(minItemNeededForOrder, maxItemNeededForOrder);
                    }
                    else
                    {
                        // A success order with stock below the minimum has no count that works, so
                        // it is marked with -1.
                        countForDemandedItem = -1;
                    }
                break;

                case sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeFailed:
                    // After a forced switch from success to failed, the smallest valid count is
                    // used.
                    if (resultChangedFromSuccessToFailuer_)
                    {
                        countForDemandedItem = minItemNeededForOrder;
                    }
                    else
                    {
                        countForDemandedItem = (int)SCUtil.getRandomNumberInRange(minItemNeededForOrder, maxItemNeededForOrder);
                    }
                break;
            }
        }

        return countForDemandedItem;
    }

    /// <summary>
    /// Price is the product's max sell price times the visitor's coin multiplier. For example, 25 ×
    /// 1.5 gives 37.5. It returns -1 when metaKey is not a storage product. The first argument is
    /// looked up as an NPC visitor object.
    /// </summary>
    public double getPricePerItem(string visitorKey, string metaKey)
    {
        SCVGStorageOperationProduct storageOperationProduct = (SCVGStorageOperationProduct)VGObject.getObjectForKey(metaKey);

        if (storageOperationProduct == null)
        {
            return -1;
        }

        SCVGNpcVisitor visitor = (SCVGNpcVisitor)VGObject.getObjectForKey(visitorKey);

        int maxSellPrice = storageOperationProduct.getMaxSellPrice();
        double coinMultiplier = visitor.getCoinMultiplier();

        double price = maxSellPrice * coinMultiplier;

        return price;
    }

    /// <summary>
    /// Starts from every visitor type in the NPC visitors category. It drops one entry for each
    /// existing model's type, then picks a random remaining key. It returns "" when every type is
    /// in use.
    /// </summary>
    public string getVisitorKey()
    {
        string visitor = "";
        ELArray npcVisitors = VGObject.getCategory(Constants.STRING_NPC_VISITORS_STORE_KEY, Constants.STRING_NPC_VISITORS_CATEGORY_KEY).getItems().getAllValuesN();
        int totalNpcVisitors;

        if (npcVisitorModels_ != null && npcVisitorModels_.count() > 0)
        {
            int existingVisitorsCount = npcVisitorModels_.count();
            for (int i = 0; i < existingVisitorsCount; i++)
            {
                visitor = ((SCVGNpcVisitor)((SCNpcVisitorModel)npcVisitorModels_.getValueAtIndex(i)).getVGObject()).getKey();

                totalNpcVisitors = npcVisitors.count();

                for (int j = 0; j < totalNpcVisitors; j++)
                {
                    SCVGNpcVisitor npcVisitor = (SCVGNpcVisitor)npcVisitors.getValueAtIndex(j);

                    if (visitor == npcVisitor.getKey())
                    {
                        // Only the first match is removed, so each model hides one entry of its
                        // type.
                        npcVisitors.deleteValueAtIndex(j);

                        break;
                    }
                }
            }
        }

        SCUtil.shuffleArray(npcVisitors);
        visitor = "";

        totalNpcVisitors = npcVisitors.count();
        if (totalNpcVisitors > 0)
        {
            // A random index after a shuffle. The result is still a uniform pick, and the shuffle
            // does not change the odds.
            int randomNumber = Random.Range(0, totalNpcVisitors);
            visitor = ((SCVGNpcVisitor)npcVisitors.getValueAtIndex(randomNumber)).getKey();
        }

        return visitor;
    }

    /// <summary>
    /// Splits 100 into the visitor's success rate and its remainder. A rate of 70 gives success 70
    /// and failed 30, and one weighted draw out of 100 picks the result. Any key other than
    /// success, including an unexpected one, counts as failed.
    /// </summary>
    public sc_kNPCVisitorsOrderType getOrderResult(string visitorKey)
    {
        sc_kNPCVisitorsOrderType result = sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeNone;

        SCVGNpcVisitor visitor = (SCVGNpcVisitor)VGObject.getObjectForKey(visitorKey);

        double constSuccessProbability = visitor.getSuccessRate();
        double constFailedProbability = 100 - constSuccessProbability;

        ELMap orderProbability = new ELMap();
        string success = "success";
        string failed = "failed";

        orderProbability.setKeyValue(success, new ELDouble(constSuccessProbability));
        orderProbability.setKeyValue(failed, new ELDouble(constFailedProbability));

        string key = SCUtil.getByProbability(orderProbability, 100);

        if (key == success)
        {
            result = sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeSuccess;
        }
        else if (key == failed)
        {
            result = sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeFailed;
        }
        else
        {
            result = sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeFailed;
        }

        return result;
    }

    /// <summary>
    /// Builds a UI for each stored model and starts its arrival. It then tops the roster up to
    /// max_npc with new visitors.
    /// </summary>
    public void loadNPCs()
    {
        SCNpcVisitorModel visitorModel = null;
        if (npcVisitorModels_ != null)
        {
            int length = npcVisitorModels_.count();
            for (int i = 0; i < length; i++)
            {
                visitorModel = (SCNpcVisitorModel)npcVisitorModels_.getValueAtIndex(i);
                SCVGNpcVisitor visitor = (SCVGNpcVisitor)visitorModel.getVGObject();

                // Loads the visitor's prefab from its resource folder with the suffix "1". It is
                // placed at grid (70,95), the last point of the going path.
                GameObject gameObject = (GameObject)GameObject.Instantiate(SCUtil.LoadGameObject(SCUtil.getResourceFolderPath(visitor, kGResourceType.kGResourceTypeZip) + "1"));
                gameObject.transform.position = (Vector3)SCSettings.GetPositionAtGridPoint(new GridPoint(70, 95));
                gameObject.name = visitor.getName();

                SCNpcVisitorUI npcVisitorUI = gameObject.GetComponent<SCNpcVisitorUI>();
                npcVisitorUI.Initialize(visitorModel);
                SCVGNpcVisitor currentVisitor = (SCVGNpcVisitor)visitorModel.getVGObject();
                npcVisitorUI.setPaths(goingPath_, comingPath_, currentVisitor.getWalkingSpeed());
                npcVisitorUI.scheduleNPCArrival();
                npcVisitors_.Add(npcVisitorUI);
            }
        }

        schedualNewNPC();
    }

    /// <summary>
    /// Creates max_npc minus the current count of visitors, each arriving later than the one
    /// before. With min 10, max 60 and random draws of 25 and 40, the delays are 25 and 65. A zero
    /// or negative gap makes the loop do nothing.
    /// </summary>
    public void schedualNewNPC()
    {
        int currentLevel = SCGameState.sharedGameState().getUser().getLevel();

        if (getNPCUnlockLevel() > currentLevel)
        {
            return;
        }

        ELMap NPCConstants = SCUtil.getGameConstants().getNPCConstants();

        int totalScheduledVisitors = NPCConstants.getIntValueForKey(STRING_KEY_MAX_NPC) - getCurrentNPCCount();
        int totalTimeForArrival = 0;

        for (int i = 0; i < totalScheduledVisitors; i++)
        {
            int minimumTime = NPCConstants.getIntValueForKey(STRING_KEY_MIN_TIME_INTERVAL);
            int maximumTime = NPCConstants.getIntValueForKey(STRING_KEY_MAX_TIME_INTERVAL);
            int timeReducingFactor = getNPCTimeReducingFactor();

            // maximumTime is divided as an integer by the factor before the random draw.
            totalTimeForArrival += (int)SCUtil.getRandomNumberInRange(minimumTime, maximumTime / timeReducingFactor);

            // getNPCCID returns count+1, and generateNpc adds a model on each pass, so every pass
            // gets a new id.
            generateNpc(getNPCCID(), totalTimeForArrival, "2_8_2");
        }
    }

    public int getNPCUnlockLevel()
    {
        return SCUtil.getGameConstants().getNPCConstants().getIntValueForKey(STRING_KEY_UNLOCK_LEVEL);
    }

    public int getNPCXPAwarded()
    {
        return SCUtil.getGameConstants().getNPCConstants().getIntValueForKey(STRING_KEY_XP_AWARDED);
    }

    public int getCurrentNPCCount()
    {
        if (npcVisitorModels_ == null)
        {
            return 0;
        }
        return npcVisitorModels_.count();
    }

    /// <summary>
    /// Ids follow the list size, so with two models the next id is "3". An empty or null list gives
    /// "1".
    /// </summary>
    public string getNPCCID()
    {
        ELArray characterModels = npcVisitorModels_;

        if (characterModels == null || characterModels.count() == 0)
        {
            return "1";
        }
        else
        {
            return characterModels.count() + 1 + "";
        }
    }

    /// <summary>
    /// Removes the spots already held by existing models (one spot per model) and returns a random
    /// free spot. If all six are taken, it returns (-1,-1).
    /// </summary>
    public GridPoint getAvailaleNPCPosition()
    {
        ELArray totalAvailablePosition = ELJsonUtil.createELArrayFromString(NPC_STANDING_POINTS);
        ELArray npcs = getNPCVisitors();

        int totalNpcs = npcs.count();

        for (int i = 0; i < totalNpcs; i++)
        {
            SCNpcVisitorModel currentNpc = (SCNpcVisitorModel)npcs.getValueAtIndex(i);
            int existingNpcPositionX = currentNpc.getLocation().x;
            int existingNpcPositionY = currentNpc.getLocation().y;

            int totalPositions = totalAvailablePosition.count();

            for (int j = 0; j < totalPositions; j++)
            {
                ELMap pointMap = (ELMap)totalAvailablePosition.getValueAtIndex(j);
                int x = pointMap.getIntValueForKey("pos_x");
                int y = pointMap.getIntValueForKey("pos_y");

                if (x == existingNpcPositionX && y == existingNpcPositionY)
                {
                    // Matching is on exact x and y. A model at a spot outside the list removes
                    // nothing.
                    totalAvailablePosition.deleteValueAtIndex(j);

                    break;
                }
            }
        }

        SCUtil.shuffleArray(totalAvailablePosition);

        int totalRandomPosition = totalAvailablePosition.count();
        GridPoint position = new GridPoint(-1, -1);

        if (totalRandomPosition > 0)
        {
            int randomNumber = Random.Range(0, totalRandomPosition);
            ELMap pointMap = (ELMap)totalAvailablePosition.getValueAtIndex(randomNumber);

            int x = pointMap.getIntValueForKey("pos_x");
            int y = pointMap.getIntValueForKey("pos_y");

            position = new GridPoint(x, y);
        }

        return position;
    }

    /// <summary>
    /// The coming path runs from (66,95) down to (66,27) and then to (38,27), which is a standing
    /// spot. The going path runs from (38,22) to (70,22) and then to (70,95), where new visitor
    /// objects are placed.
    /// </summary>
    public void createPaths()
    {
        goingPath_ = new ELArray();
        comingPath_ = new ELArray();

        SCVGPathPoints p = new SCVGPathPoints(66, 95);
        this.comingPath_.addValue(p);

        p = new SCVGPathPoints(66, 27);
        this.comingPath_.addValue(p);

        p = new SCVGPathPoints(38, 27);
        this.comingPath_.addValue(p);

        //------------adding going path detils ----------------
        p = new SCVGPathPoints(38, 22);
        this.goingPath_.addValue(p);

        p = new SCVGPathPoints(70, 22);
        this.goingPath_.addValue(p);


        p = new SCVGPathPoints(70, 95);
        this.goingPath_.addValue(p);
    }

    public ELArray getGoingPath()
    {
        return goingPath_;
    }

    public ELArray getComingPath()
    {
        return comingPath_;
    }

    /// <summary>
    /// Posting is paused for the whole trade and resumed at the end. On accept, the order's coins,
    /// XP, quest progress and effects are applied and the ordered quantity is consumed from
    /// storage. Either way, the visitor is saved as idle and a new visitor is generated for the
    /// same client id, which replaces this model through addObject.
    /// </summary>
    public void doTradeWithNPCVisitor(SCNpcVisitorModel visitor, sc_kNPCVisitorsOrderTradeType tradeStatus, float goingTime)
    {
        SCGameState.sharedGameState().stopPosting();
        visitor.setStatus(sc_kNPCVisitorsStatus.sc_kNPCVisitorsStatusIdle);

        switch (tradeStatus)
        {
            case sc_kNPCVisitorsOrderTradeType.sc_kNPCVisitorsOrderTradeAccept:
                SCGameState.sharedGameState().getQuestManager().performQuestAction(sc_kQuestAction.sc_kQuestActionSellToNPCvisitors, Constants.KEY_COLLECT_ACTION, 1);

                int xpToAward = SCUtil.getGameConstants().getNPCConstants().getIntValueForKey(STRING_KEY_XP_AWARDED);

                int quatity = visitor.getcoinRewarded();
                // The multiplier is 1, so the coins equal the stored reward.
                int multiplier = getCoinsMultiplierAndUpdateEventPointsForEvent(visitor);
                quatity = quatity * multiplier;

                SCMainController.sharedMainController().updateAndLogCurrency("", quatity, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "NPCVISITOR", "");

                SCBezierEffectControlLayer controlLayer = (SCBezierEffectControlLayer)(new GameObject()).AddComponent(typeof(SCBezierEffectControlLayer));
                Vector3 startingPosition = (Vector3)SCSettings.GetPositionAtGridPoint(visitor.getLocation());
                // The item-drop animation ends 50 units up and right of the visitor's position.
                Vector3 endingPosition = new Vector3(startingPosition.x + 50, startingPosition.y + 50);

                string itemPath = SCUtil.getThumnailImagePath(visitor.getItemId());

                SCMainController.sharedMainController().UIDropAnimation(itemPath, visitor.getQuantity(), endingPosition);

                controlLayer.createBezierStars((Vector2)startingPosition, quatity, kBezierEffectType.kBezierEffectTypeCoin, "Common/coin_icon", 1.5f);

                if (xpToAward > 0)
                {
                    MonoBehaviour m = SCMainController.sharedMainController();
                    Vector2 npcPosition = SCSettings.GetPositionAtGridPoint(visitor.getLocation());

                    SCLevelController.sharedSCLevelController().updateExperienceLevel(xpToAward, npcPosition);
                }

                // Consumed last, after the drop animation has read the quantity from the model.
                SCCentralStorageWrapper.sharedStorageWrapper().consumeItemForKey(visitor.getItemId(), visitor.getQuantity());
                break;

            case sc_kNPCVisitorsOrderTradeType.sc_kNPCVisitorsOrderTradeDecline:
                break;
        }

        // The idle status and the trade are recorded before the model is replaced.
        SCDeltaManager.sharedDeltaManager().addObject(visitor, visitor.getObjectType());

        ELMap npcConstants = SCUtil.getGameConstants().getNPCConstants();

        int minimumTime = npcConstants.getIntValueForKey(STRING_KEY_MIN_TIME_INTERVAL);
        int maximumTime = npcConstants.getIntValueForKey(STRING_KEY_MAX_TIME_INTERVAL);
        int timeReducingFactor = getNPCTimeReducingFactor();

        // The delay is a random interval plus the time the visitor needs to walk off, so the
        // newcomer does not arrive before the departing visitor leaves.
        int timeToArrival = (int)SCUtil.getRandomNumberInRange(minimumTime, maximumTime / timeReducingFactor);

        timeToArrival += (int)goingTime;

        // Passes the departing visitor's store key as the fallback visitor type for when
        // getVisitorKey finds none free.
        generateNpc(visitor.getClientId(), timeToArrival, visitor.getStoreKey());

        SCGameState.sharedGameState().resumePosting();
    }

    /// <summary>
    /// Collects products up to the given level from each applicable category, keeping only those
    /// whose min/max version range includes the bundled app version. It returns null if the
    /// category JSON fails to parse.
    /// </summary>
    public ELArray getUnlockedNPCProductsTillLevelR(int level)
    {
        ELArray applicableCategories = ELJsonUtil.createELArrayFromString(NPC_APPLICABLE_CATEGORIES);

        if (applicableCategories == null)
        {
            return null;
        }

        int length = applicableCategories.count();
        ELArray array = new ELArray();

        for (int i = 0; i < length; i++)
        {
            ELMap row = (ELMap)applicableCategories.getValueAtIndex(i);

            if (row != null)
            {
                float bundledVersion = ELUtil.getBundledVersion();
                int storeKey = row.getIntValueForKey("store_key");
                int categoryKey = row.getIntValueForKey("category_key");

                if (storeKey > 0 && categoryKey > 0)
                {
                    ELMapI storeProducts = VGObject.getCategory(storeKey, categoryKey).getProductsTillLevelN(level);

                    if (storeProducts != null)
                    {
                        ELArray items = storeProducts.getAllValuesN();
                        int totalItems = items.count();

                        for (int j = 0; j < totalItems; j++)
                        {
                            var itemObject = (VGProduct)items.getValueAtIndex(j);

                            if (SCUtil.doVersionExistsBetween(bundledVersion, (float)itemObject.getMinVersion(), (float)itemObject.getMaxVersion()))
                            {
                                array.addValue(itemObject);
                            }
                        }
                    }
                }
            }
        }

        return array;
    }

    public void unscheduleNPCGeneration()
    {
    }

    /// <summary>
    /// Places the UI at (70,95), gives it the shared paths and the visitor's walking speed, starts
    /// its arrival timer and keeps it in npcVisitors_.
    /// </summary>
    public void displayNPCCharactor(SCNpcVisitorModel model, sc_kNPCVisitorPosition position)
    {
        SCVGNpcVisitor visitor = (SCVGNpcVisitor)model.getVGObject();

        GameObject gameObject = (GameObject)GameObject.Instantiate(SCUtil.LoadGameObject(SCUtil.getResourceFolderPath(visitor, kGResourceType.kGResourceTypeZip) + "1"));
        gameObject.transform.position = (Vector3)SCSettings.GetPositionAtGridPoint(new GridPoint(70, 95));

        SCNpcVisitorUI npcVisitorUI = gameObject.GetComponent<SCNpcVisitorUI>();
        npcVisitorUI.Initialize(model);
        gameObject.name = visitor.getName();

        SCVGNpcVisitor currentVisitor = (SCVGNpcVisitor)model.getVGObject();
        npcVisitorUI.setPaths(goingPath_, comingPath_, currentVisitor.getWalkingSpeed());
        npcVisitorUI.scheduleNPCArrival();
        npcVisitors_.Add(npcVisitorUI);
    }

    /// <summary>
    /// Cancels each UI's arrival and empties the list. i stays 0 because each pass removes the
    /// head.
    /// </summary>
    public void resetNPCVisitor()
    {
        int i = 0;
        while (i < npcVisitors_.Count)
        {
            var npcVisitor = npcVisitors_[i];
            npcVisitor.unScheduleNPCArrival();
            npcVisitors_.Remove(npcVisitor);
        }
    }

    public ELArray getNPCVisitors()
    {
        return npcVisitorModels_;
    }

    /// <summary>
    /// Adds or replaces a model by client id, keeping one model per id. A null model, or a null
    /// list, is ignored.
    /// </summary>
    public void addObject(SCNpcVisitorModel visitorModel)
    {
        if (npcVisitorModels_ == null || visitorModel == null)
        {
            return;
        }

        for (int i = 0; i < npcVisitorModels_.count(); i++)
        {
            if (((SCNpcVisitorModel)npcVisitorModels_.getValueAtIndex(i)).getClientId() == visitorModel.getClientId())
            {
                npcVisitorModels_.replaceValueAtIndex(i, visitorModel);
                return;
            }
        }

        npcVisitorModels_.addValue(visitorModel);
    }

    /// <summary>
    /// Deletes, in place, the item keys whose product version range excludes the bundled version.
    /// Each key must name a storage product, or the lookup result is null.
    /// </summary>
    public void applyFilterVersionBasedOnMap(ELMap probabilityMapForCurrentLevel)
    {
        if (probabilityMapForCurrentLevel == null || probabilityMapForCurrentLevel.count() == 0)
        {
            return;
        }

        ELArray allKeys = probabilityMapForCurrentLevel.getAllKeysN();

        if (allKeys == null || (allKeys != null && allKeys.count() <= 0))
        {
            return;
        }

        int totalKeys = allKeys.count();
        float bundledVersion = ELUtil.getBundledVersion();

        for (int i = 0; i < totalKeys; i++)
        {
            string key = allKeys.getStringValueAtIndex(i);

            SCVGStorageOperationProduct storageOperationProduct = (SCVGStorageOperationProduct)VGObject.getObjectForKey(key);

            if (!SCUtil.doVersionExistsBetween(bundledVersion, storageOperationProduct.getMinVersion(), storageOperationProduct.getMaxVersion()))
            {
                probabilityMapForCurrentLevel.deleteValueForKey(key);
            }
        }
    }

    /// <summary>
    /// Loads the per-level item weights from a JSON resource under the folder of meta object
    /// "2_4_8", named "NPC" plus a level suffix. It then narrows the weights in up to three
    /// fallbacks. If the file or the level entry is missing, the previous map is kept.
    /// </summary>
    public void assembleItemProbabilityMapForCurrentLevel(SCNpcVisitorModel model)
    {
        int currentLevel = SCGameState.sharedGameState().getUser().getLevel();
        string path = SCUtil.getNPCJsonSuffixByLevel(currentLevel);

        ELMap mapForAllLevels = ELJsonUtil.createELMapFromString(Resources.Load<TextAsset>(SCUtil.getResourceFolderPath((VGObject)(SCVGMetaJson)VGObject.getObjectForKey("2_4_8"), kGResourceType.kGResourceTypeZip) + STRING_KEY_NPC + path).text);

        if (mapForAllLevels != null)
        {
            ELMap mapForCurrentLevel = (ELMap)mapForAllLevels.getValueForKey(currentLevel.ToString());

            if (mapForCurrentLevel != null)
            {
                applyFilterVersionBasedOnMap(mapForCurrentLevel);

                // Filtering works on a copy, so the version-filtered level map stays available for
                // the fallbacks below.
                ELMap tempMap = SCUtil.cloneMap(mapForCurrentLevel);

                filterProbabilityMap(tempMap, model);

                // Items that fit the order and that no other visitor already wants.
                if (tempMap.count() > 0)
                {
                    itemProbabilityMapForCurrentLevel_ = tempMap;

                    removeAlreadyDemandedItem(itemProbabilityMapForCurrentLevel_);
                }
                else
                {
                    if (model.getOrderStatus() == sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeSuccess)
                    {
                        model.setOrderStatus(sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeFailed);
                        resultChangedFromSuccessToFailuer_ = true;
                    }

                    // No item fits the order's coin range. The order becomes failed and uses every
                    // in-stock item that no other visitor wants.
                    itemProbabilityMapForCurrentLevel_ = SCUtil.cloneMap(mapForCurrentLevel);

                    removeAlreadyDemandedItem(itemProbabilityMapForCurrentLevel_, true);
                }

                // Even that left nothing. The order becomes failed (if still success) and uses the
                // whole level map, ignoring stock and other visitors.
                if (itemProbabilityMapForCurrentLevel_.count() <= 0)
                {
                    if (model.getOrderStatus() == sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeSuccess)
                    {
                        model.setOrderStatus(sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeFailed);
                        resultChangedFromSuccessToFailuer_ = true;
                    }

                    itemProbabilityMapForCurrentLevel_ = mapForCurrentLevel;
                }
            }
        }
    }

    /// <summary>
    /// Removes items with no stock. For a success order, it also removes items whose whole stock is
    /// worth less than min_coins. For example, a price of 20 × 1.5 × 3 in stock gives 90, which is
    /// below 100, so the item goes. For a failed order, it removes items whose stock is worth more
    /// than max_coins.
    /// </summary>
    public void filterProbabilityMap(ELMap mapForCurrentLevel, SCNpcVisitorModel model)
    {
        if (mapForCurrentLevel.count() <= 0)
        {
            return;
        }

        ELArray allKeys = mapForCurrentLevel.getAllKeysN();

        if (allKeys == null || (allKeys != null && allKeys.count() <= 0))
        {
            return;
        }

        sc_kNPCVisitorsOrderType orderResult = model.getOrderStatus();

        int maxCoins = coinsMap_.getIntValueForKey(STRING_KEY_MAX_COINS);
        int minCoins = coinsMap_.getIntValueForKey(STRING_KEY_MIN_COINS);
        float coinMultiplier = (float)((SCVGNpcVisitor)model.getVGObject()).getCoinMultiplier();

        int totalKeys = allKeys.count();
        int currentCountForItem = 0;

        for (int i = 0; i < totalKeys; i++)
        {
            string key = allKeys.getStringValueAtIndex(i);

            currentCountForItem = SCCentralStorageWrapper.sharedStorageWrapper().getCountForKey(key);

            if (currentCountForItem <= 0)
            {
                mapForCurrentLevel.deleteValueForKey(key);
            }
            else
            {
                if (orderResult == sc_kNPCVisitorsOrderType.sc_kNPCVisitorsOrderTypeSuccess)
                {
                    int maxSellPrice = ((SCVGStorageOperationProduct)VGObject.getObjectForKey(key)).getMaxSellPrice();

                    if (minCoins > maxSellPrice * coinMultiplier * currentCountForItem)
                    {
                        mapForCurrentLevel.deleteValueForKey(key);
                    }
                }
                else
                {
                    int maxSellPrice = ((SCVGStorageOperationProduct)VGObject.getObjectForKey(key)).getMaxSellPrice();

                    if (maxCoins < maxSellPrice * coinMultiplier * currentCountForItem)
                    {
                        mapForCurrentLevel.deleteValueForKey(key);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Sums the weights of all non-empty keys and makes one weighted draw over that total. It
    /// returns "" for a null map or a null key list.
    /// </summary>
    public string getRandomKeyFromProbabilityMap(ELMap map)
    {
        if (map == null)
        {
            return "";
        }

        double total = 0;
        ELArray allKeys = map.getAllKeysN();
        if (allKeys == null)
        {
            return "";
        }

        for (int i = 0; i < allKeys.count(); i++)
        {
            string key = allKeys.getStringValueAtIndex(i);
            if (key != "")
            {
                total += map.getDoubleValueForKey(key);
            }
        }

        return SCUtil.getByProbability(map, total);
    }

    /// <summary>
    /// Deletes from the map the items other visitors already want. When the flag is set, it also
    /// deletes items with zero or negative stock.
    /// </summary>
    public void removeAlreadyDemandedItem(ELMap probabilityMap, bool shouldRemoveItemsWithCountZero = false)
    {
        if (npcVisitorModels_ == null && !shouldRemoveItemsWithCountZero)
        {
            return;
        }

        if (npcVisitorModels_ != null && npcVisitorModels_.count() > 0)
        {
            int totalNpcVisitors = npcVisitorModels_.count();

            for (int i = 0; i < totalNpcVisitors; i++)
            {
                var visitor = (SCNpcVisitorModel)npcVisitorModels_.getValueAtIndex(i);

                if (visitor.getItemId() != "")
                {
                    probabilityMap.deleteValueForKey(visitor.getItemId());
                }
            }
        }

        if (!shouldRemoveItemsWithCountZero)
        {
            return;
        }

        // Keys are read up front, so deleting during the loop does not skip any.
        ELArray allKeys = probabilityMap.getAllKeysN();

        int length = allKeys.count();
        for (int i = 0; i < length; i++)
        {
            string key = allKeys.getStringValueAtIndex(i);
            if (SCCentralStorageWrapper.sharedStorageWrapper().getCountForKey(key) <= 0)
            {
                probabilityMap.deleteValueForKey(key);
            }
        }
    }

    /// <summary>
    /// Returns 1, so accepted trades keep their coin reward unchanged.
    /// </summary>
    public int getCoinsMultiplierAndUpdateEventPointsForEvent(SCNpcVisitorModel visitor)
    {
        int multiplier = 1;

        return multiplier;
    }

    /// <summary>
    /// Returns 1, so maximumTime / factor stays equal to max_time_interval.
    /// </summary>
    public int getNPCTimeReducingFactor()
    {
        int timeReducingFactor = 1;
        return timeReducingFactor;
    }

    /// <summary>
    /// Spawns a new effect object that flies eventPoints markers from the visitor's grid position.
    /// </summary>
    public void playEventPointBrazierEffectForVisitor(SCNpcVisitorModel visitor, int eventPoints)
    {
        Vector2 visitorPosition = SCSettings.GetPositionAtGridPoint(visitor.getLocation());

        SCBezierEffectControlLayer bezierPoints = (SCBezierEffectControlLayer)new GameObject().AddComponent(typeof(SCBezierEffectControlLayer));
        bezierPoints.createBezierStars(visitorPosition, eventPoints, kBezierEffectType.kBezierEffectTypeEventPoint, "npc_event", 0);
    }
}
