using UnityEngine;

/// <summary>
/// Keeps the roadside peddler: his order model, saved under "peddler", and the character on the
/// farm. Each order is one unlocked storage item, a quantity and a coin price; the peddler comes
/// back with a new order some time after each trade.
/// </summary>
public class SCPeddlerManager
{
    /// <summary>
    /// Keys of the peddler constants (game constants, "peddler_constants").
    /// </summary>
    public const string STRING_KEY_ARRIVAL_INTERVAL = "arrival_interval";
    public const string STRING_KEY_MIN_QUANTITY = "min_quantity";
    public const string STRING_KEY_MAX_QUANTITY = "max_quantity";
    public const string STRING_KEY_FREE_SPECIAL_ORDERS = "free_special_orders";

    /// <summary>
    /// Where the peddler stands on the farm: the last point of his coming path.
    /// </summary>
    private const int PEDDLER_STAND_X = 66;
    private const int PEDDLER_STAND_Y = 28;

    private static SCPeddlerManager instance_;

    private SCPeddlerModel peddlerModel_;
    private SCPeddlerUI peddlerUI_;

    public SCPeddlerManager()
    {
        peddlerModel_ = null;
        peddlerUI_ = null;
    }

    public static SCPeddlerManager getInstance()
    {
        if (instance_ == null)
        {
            instance_ = new SCPeddlerManager();
        }
        return instance_;
    }

    /// <summary>
    /// Reads the saved order. The saved map holds no location, so the peddler is put back on his
    /// stand.
    /// </summary>
    public bool loadPeddlerFromServer(ELMap peddlerMap)
    {
        SCPeddlerModel model = new SCPeddlerModel();
        if (!model.populate(peddlerMap))
        {
            return false;
        }
        model.setLocation(new GridPoint(PEDDLER_STAND_X, PEDDLER_STAND_Y));
        peddlerModel_ = model;
        return true;
    }

    /// <summary>
    /// Runs on every farm load. A player with no saved peddler gets a first order, due after the
    /// arrival interval; then the peddler character on the farm is given the model and schedules
    /// his arrival.
    /// </summary>
    public void loadPeddler()
    {
        if (peddlerModel_ == null)
        {
            peddlerModel_ = new SCPeddlerModel();
            peddlerModel_.setLocation(new GridPoint(PEDDLER_STAND_X, PEDDLER_STAND_Y));
            updatePeddlerWithItemId(true, "", false);
        }

        if (peddlerUI_ == null)
        {
            peddlerUI_ = Object.FindObjectOfType<SCPeddlerUI>();
        }

        // A second load stops the arrival scheduled by the first one.
        peddlerUI_.unSchedulePeddlerArrival();
        peddlerUI_.InitUI(peddlerModel_);
        peddlerUI_.schedulePeddlerArrival();
    }

    public SCPeddlerUI getPeddler()
    {
        return peddlerUI_;
    }

    public SCPeddlerModel getPeddlerModel()
    {
        return peddlerModel_;
    }

    /// <summary>
    /// Gives the peddler his next order: itemId when one is given (the item the player asked for in
    /// a special order), otherwise a random unlocked storage item other than the current and the
    /// last two. With updatePeddlerTime the arrival time moves: a special order is due at once,
    /// a normal one after the arrival interval. The model is queued for saving.
    /// </summary>
    public void updatePeddlerWithItemId(bool updatePeddlerTime, string itemId, bool isSpecialOrder)
    {
        if (itemId == "")
        {
            itemId = getRandomItemId();
        }

        // The replaced order becomes the last one, and the last one the second last.
        string currentItem = peddlerModel_.getItemId();
        if (currentItem != null && currentItem != "" && currentItem != "0")
        {
            peddlerModel_.setSecondLastItem(peddlerModel_.getLastItem());
            peddlerModel_.setLastItem(currentItem);
        }

        int quantity = -1;
        int price = -1;
        if (itemId != "")
        {
            quantity = getRandomQuantity();
            price = getPriceForItem(itemId, quantity);
        }

        peddlerModel_.setItemId(itemId);
        peddlerModel_.setQuantity(quantity);
        peddlerModel_.setPrice(price);
        peddlerModel_.setIsSpecialOrder(isSpecialOrder);

        if (updatePeddlerTime)
        {
            long arrivalTime = VGGameLoader.sharedInstance().getServerTime();
            if (!isSpecialOrder)
            {
                arrivalTime += getArrivalInterval();
            }
            peddlerModel_.setArrivalTime(arrivalTime);
        }

        SCDeltaManager.sharedDeltaManager().addObject(peddlerModel_, sc_kObjectType.sc_kObjectTypePeddler);
    }

    /// <summary>
    /// Free special orders left: those the peddler constants grant minus those already used, never
    /// below zero.
    /// </summary>
    public int getFreeSpecialOrderAvailable()
    {
        int granted = getPeddlerConstants().getIntValueForKey(STRING_KEY_FREE_SPECIAL_ORDERS, 0);
        int available = granted - peddlerModel_.getSpecialOrderConsumedCount();
        return (available > 0) ? available : 0;
    }

    private ELMap getPeddlerConstants()
    {
        return SCUtil.getGameConstants().getPeddlerConstants();
    }

    /// <summary>
    /// Seconds between a trade and the peddler's next visit.
    /// </summary>
    private long getArrivalInterval()
    {
        return getPeddlerConstants().getLongValueForKey(STRING_KEY_ARRIVAL_INTERVAL, 3600);
    }

    private int getRandomQuantity()
    {
        ELMap constants = getPeddlerConstants();
        int minQuantity = constants.getIntValueForKey(STRING_KEY_MIN_QUANTITY, 1);
        int maxQuantity = constants.getIntValueForKey(STRING_KEY_MAX_QUANTITY, 5);
        // The upper bound of the int range is exclusive, so max is reachable.
        return Random.Range(minQuantity, maxQuantity + 1);
    }

    /// <summary>
    /// The peddler asks the item's highest sell price for each unit, e.g. 3 eggs at 10 cost 30.
    /// </summary>
    private int getPriceForItem(string itemId, int quantity)
    {
        SCVGStorageOperationProduct product = (SCVGStorageOperationProduct)VGObject.getObjectForKey(itemId);
        if (product == null)
        {
            return -1;
        }
        return product.getMaxSellPrice() * quantity;
    }

    /// <summary>
    /// A random barn or silo item unlocked at the player's level, leaving out the current order
    /// and the last two so that orders do not repeat. Returns "" when nothing is left.
    /// </summary>
    private string getRandomItemId()
    {
        int level = SCGameState.sharedGameState().getUser().getLevel();
        SCCentralStorageWrapper storageWrapper = SCCentralStorageWrapper.sharedStorageWrapper();
        ELArray items = storageWrapper.getUnlockedStorageItemModelsTillLevelR(level, Constants.kProductStorageTypeBarn, false);
        ELArray siloItems = storageWrapper.getUnlockedStorageItemModelsTillLevelR(level, Constants.kProductStorageTypeSilo, true);
        for (int i = 0; i < siloItems.count(); i++)
        {
            items.addValue(siloItems.getValueAtIndex(i));
        }

        ELArray candidates = new ELArray();
        for (int i = 0; i < items.count(); i++)
        {
            string key = ((SCStorageItemModel)items.getValueAtIndex(i)).getMetaId();
            if (key != peddlerModel_.getItemId() && key != peddlerModel_.getLastItem() && key != peddlerModel_.getSecondLastItem())
            {
                candidates.addValue(new ELString(key));
            }
        }

        if (candidates.count() <= 0)
        {
            return "";
        }

        return candidates.getStringValueAtIndex(Random.Range(0, candidates.count()), "");
    }
}
