/*
 * Keeps the player's inventory as a map from client id to SCInventoryItemModel, created on the
 * first load or addition. Items arrive through loadFromServer, grow through addItemForKey under a
 * limit on the summed count of all items, and shrink through consumeItemForKey. Each change made
 * by those last two methods is handed to the delta manager as an inventory object. Reads on an
 * empty or never-created map return 0 or false.
 */
using UnityEngine;
using System.Security.Cryptography;

public class SCInventoryManager : ELObject {

    ELMap inventoryMap_;
 
    /// <summary>
    /// Stops at the first entry that fails populate and returns false; entries added before it stay
    /// in the map.
    /// </summary>
    public bool loadFromServer(ELArray inventoryArray)
    {
        for (int i = 0; i < inventoryArray.count(); i++)
        {
            ELMap ticketMap = (ELMap)inventoryArray.getValueAtIndex(i);

            SCInventoryItemModel model = new SCInventoryItemModel();
            if (model.populate(ticketMap) == false)
            {
                return false;
            }
            addObject(model);
        }
        return true;
    }


    private void addObject(SCInventoryItemModel opModel)
    {
        if (inventoryMap_ == null)
        {
            inventoryMap_ = new ELMap();
        }
        inventoryMap_.setKeyValue(opModel.getClientId(), opModel);
    }
    

    public int getInventoryCountForItem(string metaKey)
    {
        if(inventoryMap_ == null)
        {
            return 0;
        }

        SCInventoryItemModel itemModel = (SCInventoryItemModel)inventoryMap_.getValueForKey(metaKey);
        if (itemModel == null)
        {
            return 0;
        }
        return itemModel.getCount();
    }
    /// <summary>
    /// Returns true only when the entry exists and its count is above zero, so an entry at count 0
    /// counts as absent.
    /// </summary>
    public bool isItemExistInInventory(string metaKey)
    {
        if (inventoryMap_ == null)
        {
            return false;
        }

        SCInventoryItemModel itemModel = (SCInventoryItemModel)inventoryMap_.getValueForKey(metaKey);
        if (itemModel == null)
        {
            return false;
        }
        if(itemModel.getCount() > 0)
        {
            return true; 
        }
        return false;
    }

    /// <summary>
    /// The limit applies to the total over all items, not to this item alone. With a limit of 100
    /// and 98 held, adding 3 gives 101 and is refused with a bubble message at pos, while adding 2
    /// reaches exactly 100 and succeeds. forceAddition skips the check.
    /// </summary>
    public bool addItemForKey(string metaKey, int count, Vector2 pos, bool forceAddition = false)
    {
        if (inventoryMap_ == null)
        {
            inventoryMap_ = new ELMap(); 
        }

        int inventoryLimit = SCGameConstants.sharedGameConstants().getInventoryLimit();

        if (forceAddition == false && (getTotalInventoryCount() + count) > inventoryLimit) {

            SCMainController.sharedMainController().addBubbleLabel(ELLocaleManager.EL_LOCAL_VALUE_CHAR("INVENTORY_MAX_LIMIT"), pos, 0, 350, false, default(Color));
           
            return false; 
        }


        // An unknown key gets a new entry at count 0, which the addition below then raises.
        SCInventoryItemModel itemModel = (SCInventoryItemModel)inventoryMap_.getValueForKey(metaKey);
        if (itemModel == null)
        {
            itemModel = new SCInventoryItemModel(metaKey, 0);
            inventoryMap_.setKeyValue(metaKey, itemModel);
        }

        int oldCount = itemModel.getCount();
        itemModel.setCount( (oldCount + count) );        

        persistModelItem(itemModel);    
        return true;
    }

    public int getTotalInventoryCount()
    {
        if (inventoryMap_ == null) 
        {
            return 0; 
        }

        ELArray inventoryKeys = inventoryMap_.getAllKeysN();
        if (inventoryKeys == null || inventoryKeys.count() < 1) {
            return 0;
        }

        int totalCount =  0; 

        for(int i = 0; i < inventoryKeys.count(); i++)
        {
            string key = inventoryKeys.getStringValueAtIndex(i);

            // Empty keys are skipped and add nothing to the total.
            if (key != "") {

                SCInventoryItemModel itemModel = (SCInventoryItemModel)inventoryMap_.getValueForKey(key);

                if (itemModel != null) {
                    totalCount += itemModel.getCount();
                }
            }          
        }

        return totalCount;

    }

    /// <summary>
    /// Fails without any change when the item is missing or holds fewer than requested. Consuming
    /// all of an item leaves its entry in the map at count 0.
    /// </summary>
    public bool consumeItemForKey(string metaKey, int consumptionCount)
    {
        if (inventoryMap_ == null)
        {
            return false; 
        }

        SCInventoryItemModel itemModel = (SCInventoryItemModel)inventoryMap_.getValueForKey(metaKey);
        if(itemModel == null)
        {
            return false; 
        }

        int oldCount = itemModel.getCount();
        if (oldCount >= consumptionCount)
        {
            itemModel.setCount((oldCount - consumptionCount));
            persistModelItem(itemModel);
            return true; 
        }
        return false; 
    }

    void persistModelItem(SCInventoryItemModel model)
    {
        SCDeltaManager.sharedDeltaManager().addObject(model, sc_kObjectType.sc_kObjectTypeInventory);
    }
}
