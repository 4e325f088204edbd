/// <summary>
/// Holds item counts for each storage building as a two-level map: storage client id to a map of
/// meta key to SCStorageItemModel. Each count change is queued with the delta manager as a barn or
/// silo item, chosen by the product's storage type. Subclasses supply the storage buildings through
/// getStorageObjects, which returns null here, and the capacity, lookup and consume methods walk
/// that list. Items arrive through addItem, which adds to counts, or loadFromServer, which merges
/// duplicates by keeping the larger count; consumeItemForKey takes them away.
/// </summary>
public class SCStorageBaseManager : ELObject
{
    protected ELMap storageMap_;//Key: storageClientId (unique key of Silo building); value: eLMap (Key: metaKey, value: SCStorageItemModel-> storageId, metaKey, count           
    public SCStorageBaseManager()
    {
        storageMap_ = new ELMap();

        SC.Log("SCStorageBaseManager Constructor");
    }

    public SCUIObject getUIObject()
    {
        // Only the first storage building is used; the UI object is found at its location on the
        // main grid, or null when there is no storage.
        ELArray stobj = getStorageObjects();
        if (stobj != null && stobj.count() > 0)
        {
            SCStorage storageObj = (SCStorage)(stobj.getValueAtIndex(0));
            return SCMainController.sharedMainController(true).getGridController().getUIObjectAtModelPoint(storageObj.getLocation());
        }

        return null;
    }

    /// <summary>
    /// Free slots in the first storage: capacity minus the summed item counts. Example: capacity 50
    /// holding 12 and 8 gives 30. Returns 0 when there is no storage.
    /// </summary>
    public int getAvailableStorageCount()
    {
        ELArray stobj = getStorageObjects();
        if (stobj != null && stobj.count() > 0)
        {
            SCStorage storageObj = (SCStorage)(stobj.getValueAtIndex(0));
            int currentStorageCapacity = storageObj.getCurrentCapacity();
            int consumedCapacity = getConsumedSlotsCount(storageObj.getClientId());
            return (currentStorageCapacity - consumedCapacity);
        }

        return 0;
    }

    /// <summary>
    /// Creates the storage map, the inner map and the item model when missing; otherwise adds count
    /// to the stored count, so 5 held plus 3 gives 8. Either way, the model is queued through
    /// persistData.
    /// </summary>
    public void addItem(string key, int count, string storageKey)
    {
        if (storageMap_ == null)
        {
            storageMap_ = new ELMap();
        }

        ELMap objMap = (ELMap)(storageMap_.getValueForKey(storageKey));
        if (objMap == null)
        {
            objMap = new ELMap();
            storageMap_.setKeyValue(storageKey, objMap);
        }

        SCStorageItemModel opModel = (SCStorageItemModel)(objMap.getValueForKey(key));
        if (opModel == null)
        {
            opModel = new SCStorageItemModel(key, count, storageKey);
            objMap.setKeyValue(key, opModel);
        }
        else
        {
            int newCount = opModel.getCount() + count;
            opModel.setCount(newCount);
        }
        persistData(opModel, key);
    }

    /// <summary>
    /// Clears every storage's items in memory only; nothing is queued with the delta manager.
    /// </summary>
    public void emptyStorage()
    {
        if (storageMap_ != null)
        {
            storageMap_.emptyMap();
        }
    }

    private void persistData(SCStorageItemModel prevModel, string key)
    {
        // The item key is looked up as a storage product to choose the delta type; storage types
        // other than barn and silo queue nothing.
        SCVGStorageOperationProduct product = (SCVGStorageOperationProduct)(VGObject.getObjectForKey(key));

        switch (product.getStorageType())
        {
            case kGStorageType.kStorageBarn:
                SCDeltaManager.sharedDeltaManager(true).addObject(prevModel, sc_kObjectType.sc_kObjectTypeBarnItem);
            break;

            case kGStorageType.kStorageSilo:
                SCDeltaManager.sharedDeltaManager(true).addObject(prevModel, sc_kObjectType.sc_kObjectTypeSiloItem);
            break;
        }        
    }
    
    /// <summary>
    /// Merges a server item into the map. The first item seen for a meta key is stored as is. For a
    /// repeated key in the same storage, a count of zero or less is ignored; otherwise the stored
    /// model keeps the larger count, the incoming model is set to 0, and both are queued. Example:
    /// stored 4 and incoming 7 give stored 7 and incoming 0.
    /// </summary>
    private void addObject(SCStorageItemModel opModel)
    {
        if (storageMap_ == null)
        {
            storageMap_ = new ELMap();
        }

        string storageStr = opModel.getStorageId();
        ELMap objMap = (ELMap)(storageMap_.getValueForKey(storageStr));


        if (objMap == null)
        {
            objMap = new ELMap();
            storageMap_.setKeyValue(storageStr, objMap);
        }
        string key = opModel.getMetaId();
        SCStorageItemModel prevModel = (SCStorageItemModel)(objMap.getValueForKey(key));
        if (prevModel == null)
        {
            objMap.setKeyValue(key, opModel);
        }
        else
        {
            if (opModel.getCount() <= 0)
            {
                return;
            }

            int newCount = prevModel.getCount() > opModel.getCount() ? prevModel.getCount() : opModel.getCount();

            prevModel.setCount(newCount);
            opModel.setCount(0);

            SCGameState.sharedGameState(true).stopPosting();
            persistData(opModel, key);
            persistData(prevModel, key);
            SCGameState.sharedGameState(true).resumePosting();
        }        
    }

    /// <summary>
    /// Returns false at the first entry that fails populate; entries merged before it stay in the
    /// map.
    /// </summary>
    public bool loadFromServer(ELArray storageArray)
    {
        int count = storageArray.count();

        for (int i = 0; i < count; i++)
        {
            ELMap map = (ELMap)(storageArray.getValueAtIndex(i));
            SCStorageItemModel opModel = new SCStorageItemModel();
            if (!opModel.populate(map))
            {
                return false;
            }
            addObject(opModel);
        }

        return true;
    }

    /// <summary>
    /// Subtracts only when the stored count covers the request, so the result is never below 0; a
    /// missing storage or item returns false and changes nothing.
    /// </summary>
    private bool deleteObject(string storageKey, string metaKey, int consumptionCount)
    {
        var objMap = (ELMap)(storageMap_.getValueForKey(storageKey));

        if (objMap == null)
        {
            return false;
        }

        var opModel = (SCStorageItemModel)(objMap.getValueForKey(metaKey));
        if (opModel != null)
        {
            int current_count = opModel.getCount();
            if (current_count >= consumptionCount)
            {
                opModel.setCount(current_count - consumptionCount);
                persistData(opModel, metaKey);

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Consumes from the first storage that alone holds at least consumptionCount; amounts spread
    /// over several storages are not combined, so holdings of 3 and 4 cannot supply 5.
    /// </summary>
    public bool consumeItemForKey(string metaKey, int consumptionCount)
    {
        ELArray stObjects = getStorageObjects();
        if (stObjects == null)
        {
            return false;
        }

        int Storagecount = stObjects.count();
        for (int i = 0; i < Storagecount; i++)
        {
            SCStorage stobj = (SCStorage)(stObjects.getValueAtIndex(i));
            if (getCountForStorageKey(stobj.getClientId(), metaKey) >= consumptionCount)
            {
                return deleteObject(stobj.getClientId(), metaKey, consumptionCount);
            }
        }
        return false;
    }

    private ELMap getMapforStorageId(string storageId)
    {
        return (ELMap)(storageMap_.getValueForKey(storageId));
    }

    /// <summary>
    /// Returns 0 when either the storage or the item is missing.
    /// </summary>
    private int getCountForStorageKey(string storageKey, string metaKey)
    {
        ELMap objMap = (ELMap)(storageMap_.getValueForKey(storageKey));

        if (objMap == null)
        {
            return 0;
        }

        var opModel = (SCStorageItemModel)(objMap.getValueForKey(metaKey));

        if (opModel != null)
        {
            return opModel.getCount();
        }

        return 0;
    }

    public int getCountForKey(string metaKey)
    {
        //Go through each storage in storage manager to find out how many object are available
        ELArray stObjects = getStorageObjects();

        if (stObjects == null)
        {
            return 0;
        }

        int Storagecount = stObjects.count();

        int count = 0;
        // Returns the count from the first storage holding any of the item, not a total across
        // storages.
        for (int i = 0; i < Storagecount; i++)
        {
            SCStorage stobj = (SCStorage)(stObjects.getValueAtIndex(i));
            count = getCountForStorageKey(stobj.getClientId(), metaKey);

            if (count > 0)
            {
                return count;
            }
        }
        return 0;
    }

    private ELMap getStorageMap()
    {
        return storageMap_;
    }

    /// <summary>
    /// Sums the positive counts of every item in one storage, so zero or negative counts add
    /// nothing. Example: 12, 8 and 0 give 20.
    /// </summary>
    public int getConsumedSlotsCount(string cid)
    {
        if (storageMap_ == null)
        {
            return 0;
        }

        ELMap objMap = (ELMap)(storageMap_.getValueForKey(cid));

        // If storage level is zero, then there will be no such silo at all! So return 0
        // Else if first level silo are not built yet, then there won't be any count in this map even objMap is empty.
        // This statement makes sure to return zero for that case.
        if (objMap == null)
        {
            return 0;
        }

        ELArray keysArr = objMap.getAllKeysN();
        if (keysArr == null)
        {
            return 0;
        }

        //I could have used map.getCount here. but it may be deviate from acutal count if someone gives value of 
        //[modelobject count] instead of 1.

        int size = keysArr.count();

        int storageUsed = 0;

        for (int i = 0; i < size; i++)
        {
            // Keys read as empty strings are skipped.
            string metaKey = keysArr.getStringValueAtIndex(i, "");
            if (metaKey != "")
            {
                SCStorageItemModel opModel = (SCStorageItemModel)(objMap.getValueForKey(metaKey));
                if (opModel.getCount() > 0)
                {
                    storageUsed += opModel.getCount();
                }
            }
        }

        return storageUsed;
    }

    //To be used to get all item keys in silo.
    public ELArray getAllStorageItemsForStorageIdR(string storageId)
    {
        // Always returns an array, empty for an unknown storage, holding only items with a
        // positive count.
        ELArray storageArray = new ELArray();
        ELMap objMap = (ELMap)(storageMap_.getValueForKey(storageId));
        int size = 0;

        if (objMap != null)
        {
            size = objMap.count();
        }

        if (size > 0)
        {
            ELArray keyArray = objMap.getAllKeysN();
            for (int index = 0; index < size; index++)
            {
                SCStorageItemModel opModel = (SCStorageItemModel)(objMap.getValueForKey(keyArray.getStringValueAtIndex(index, "")));
                if (opModel.getCount() > 0)
                {
                    storageArray.addValue(opModel);
                }
            }
        }

        return storageArray;
    }

    /// <summary>
    /// Applies the same positive-count filter but collects each item's log map; the storage id must
    /// already be in the map, since objMap is used without a null check.
    /// </summary>
    private ELArray getAllStorageItemsLogMapForStorageIdR(string storageId)
    {
        ELArray storageArray = new ELArray();
        ELMap objMap = (ELMap)(storageMap_.getValueForKey(storageId));
        int size = objMap.count();

        if (size > 0)
        {
            ELArray keyArray = objMap.getAllKeysN();
            for (int index = 0; index < size; index++)
            {
                SCStorageItemModel opModel = (SCStorageItemModel)(objMap.getValueForKey(keyArray.getStringValueAtIndex(index, "")));
                if (opModel.getCount() > 0)
                {
                    storageArray.addValue(opModel.getLogMapR());
                }
            }
        }

        return storageArray;
    }
    
    /// <summary>
    /// This base version reports no storage, so the lookups above return 0, false or null until a
    /// subclass overrides it.
    /// </summary>
    public virtual ELArray getStorageObjects()
    {
        return null;
    }

}
