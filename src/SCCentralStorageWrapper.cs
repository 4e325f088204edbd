/*
 * Routes item storage to the barn or the silo manager, using the storage type in each item's
 * catalog entry; counts are read, added and consumed this way. Callers reach it through the lazily
 * created sharedStorageWrapper instance. Adding comes in three forms: addItem with no capacity
 * check, checkAndAddItem, which refuses and tells the player when space is short, and
 * playAnimation, which can add and then launches a fly effect on a new GameObject carrying
 * SCBezierEffectControlLayer. Consuming can likewise start a drop animation.
 */
using UnityEngine;

public class SCCentralStorageWrapper : ELObject
{
    /**
	* sharedStorageWrapper - returns shared instance of SCCentralStorageWrapper
	* @param createInstanceIfNull - should be create a new instance if it is null. Default value true.
	*
	* @returns SCCentralStorageWrapper
	*/
    private static SCCentralStorageWrapper shared_instance;
    /// <summary>
    /// With createInstanceIfNull set to false, this returns null until an earlier call has created
    /// the instance.
    /// </summary>
    public static SCCentralStorageWrapper sharedStorageWrapper(bool createInstanceIfNull = true)
    {
        if (createInstanceIfNull && shared_instance == null)
        {
            shared_instance = new SCCentralStorageWrapper();
        }

        return SCCentralStorageWrapper.shared_instance;
    }

    /**
	* shouldConsumeItemForKey - its subtract the item from stoage.
	* @metaKey - the item key which subtract from the storage.
	* @consumptionCount - how much count of items should consume.
	* @position - drop animation position.
	*
	* @returns bool - its either true or false.
	*/
    public bool consumeItemForKey(string metaKey, int consumptionCount = 1,Vector2 position = new Vector2() )
    {
		// The key must name a storage-operation product. A key missing from the catalog gives null
		// here, so the next line throws, and another catalog type fails the cast.
		SCVGStorageOperationProduct vgo = (SCVGStorageOperationProduct)VGObject.getObjectForKey(metaKey);

		kGStorageType storageType = vgo.getStorageType();

        // status stays false for storage types other than barn and silo, and when the manager
        // refuses the consumption. In both cases no drop animation runs.
        bool status = false;

        switch (storageType)
        {
            case kGStorageType.kStorageBarn:
                status = SCBarnManager.sharedBarnManager().consumeItemForKey(metaKey, consumptionCount);
                break;

            case kGStorageType.kStorageSilo:
                status = SCStorageManager.sharedStorageManager().consumeItemForKey(metaKey, consumptionCount);
                break;
        }

        if (status)
        {
            // The default position is zero, and zero means no drop animation. A caller therefore
            // cannot animate a drop at the origin.
            if (position.x == 0 && position.y == 0)
            {
                return status;
            }

            string t = SCUtil.getThumnailImagePath(metaKey);

            SCMainController.sharedMainController().UIDropAnimation( t , consumptionCount, position);

        }

        return status;
    }

    /**
	* getUnlockedStorageItemModelsTillLevelR - send unlocked products till level with storage counts.
	*
	* @returns ELArray - its contains list of storage models.
	*/
    public ELArray getUnlockedStorageItemModelsTillLevelR(int level, string storageType, bool getSpecialItems = true)
    {
        ELArray storages = new ELArray();

        ELArray products = null;
        // Both branches query store 3 with a fixed list of category keys. The barn list holds
        // categories 1, 4, 5 and 6, and setting getSpecialItems to false removes 5. Any
        // storageType other than the barn constant takes the list with categories 2 and 3.
        if (string.Equals(storageType, Constants.kProductStorageTypeBarn))
        {
            string filter = "[{\"store_key\":3,\"category_key\":1},{\"store_key\":3,\"category_key\":4},{\"store_key\":3,\"category_key\":5},{\"store_key\":3,\"category_key\":6}]";

			if(getSpecialItems == false) {
				filter = "[{\"store_key\":3,\"category_key\":1},{\"store_key\":3,\"category_key\":4},{\"store_key\":3,\"category_key\":6}]";
			}

            products = SCUtil.getUnlockedProductsTillLevelR(level, filter);
        }
        else
        {
            string filter = "[{\"store_key\":3,\"category_key\":2},{\"store_key\":3,\"category_key\":3}]";

            products = SCUtil.getUnlockedProductsTillLevelR(level, filter);
        }

        // A product is kept only when the app's bundled version lies within its own min and max
        // versions. Each kept product is paired with its current stock from getCountForKey.
        int itemCount = products.count();
        float version = ELUtil.getBundledVersion();

        for (int idx = 0; idx < itemCount; idx++)
        {
            SCVGStorageOperationProduct so_Product = (SCVGStorageOperationProduct)products.getValueAtIndex(idx);

            if(SCUtil.doVersionExistsBetween(version, so_Product.getMinVersion(), so_Product.getMaxVersion())) {

                string key = so_Product.getKey();
                int count = getCountForKey(key);
                SCStorageItemModel model = new SCStorageItemModel(key, count, Constants.kProductStorageTypeBarn, "");
                storages.addValue(model);
            }
        }

        return storages;
    }
    
    //-------------------------API From G.Storage -------------------
    //------------------Methods from SCCentral Storage ----------------

    /**
	* getCountForKey - returns the count associated with the metakey
	* 
	* @metaKey - key of the item to find count.
	* 
	* @retursn int count of metakey
	*/
    public int getCountForKey(string metaKey)
    {
		// A key missing from the catalog gets the non-product flag constant instead of a count. A
		// product whose storage type is neither barn nor silo gets 0.
		VGObject vgo = VGObject.getObjectForKey(metaKey);
		if (vgo == null) {
			return Constants.FLAG_COUNT_NON_PRODUCT_ITEM;
		}
		SCVGStorageOperationProduct op_Product = ((SCVGStorageOperationProduct)vgo);

        switch (op_Product.getStorageType())
        {
            case kGStorageType.kStorageBarn:
                return SCBarnManager.sharedBarnManager().getCountForKey(metaKey);
            case kGStorageType.kStorageSilo:
                return SCStorageManager.sharedStorageManager().getCountForKey(metaKey);
            default:
                return 0;
        }
    }

    /**
	* addItem - Add the item into inventory
	* 
	* @param key
	* @param count
	* 
	* @returns false if cannnot add else true
	*/
    public bool addItem(string key, int count)
    {
        // The result is true whenever count is positive and the key is in the catalog, whatever
        // the storage type.
        bool status = true;

        //If count is less than or equals to zero return false
        if (count <= 0)
        {
            return false;
        }

        SCVGStorageOperationProduct op_Product = (SCVGStorageOperationProduct)VGObject.getObjectForKey(key);

        if (op_Product == null)
        {
            return false;
        }

        //Not checking the silo Capacity for farmville3 when user produces or receaive the product in gift

        switch (op_Product.getStorageType())
        {
            case kGStorageType.kStorageBarn:

                SCBarnManager.sharedBarnManager().addItem(key, count, Constants.kProductStorageTypeBarn);
                break;

            case kGStorageType.kStorageSilo:

                SCStorageManager.sharedStorageManager().addItem(key, count, Constants.kProductStorageTypeSilo);
                break;
        }

        return status;
    }

    /// <summary>
    /// This routes like the two-argument addItem, but without the catalog null check, and can also
    /// play the fly animation. effType keeps the barn value for storage types that neither branch
    /// handles.
    /// </summary>
    public bool addItem(string key, int count, Vector2 position, bool showAnimation, float animationInterval)
    {
        bool status = true;

        //If count is less than or equals to zero return false
        if (count <= 0)
        {
            return false;
        }

        SCVGStorageOperationProduct op_Product = (SCVGStorageOperationProduct)VGObject.getObjectForKey(key);
        kGStorageType opgStorageType = op_Product.getStorageType();
        kBezierEffectType effType = kBezierEffectType.kBezierEffectTypeBarn;
        switch (opgStorageType)
        {
            case kGStorageType.kStorageBarn:
                SCBarnManager.sharedBarnManager().addItem(key, count, Constants.kProductStorageTypeBarn);
                effType = kBezierEffectType.kBezierEffectTypeBarn;
                break;
            case kGStorageType.kStorageSilo:
                SCStorageManager.sharedStorageManager().addItem(key, count, Constants.kProductStorageTypeSilo);
                effType = kBezierEffectType.kBezierEffectTypeSilo;
                break;
        }

        if (showAnimation)
        {
            playAnimation(op_Product, count, position, effType, animationInterval);

        }

        return status;
    }

    /// <summary>
    /// An item is added only when the chosen storage has room for the whole count. For example,
    /// with 3 free barn slots and a count of 5, the error is shown, nothing is added and false is
    /// returned. Storage types other than barn and silo are rejected outright. The animation runs
    /// with the default zero interval.
    /// </summary>
    public bool checkAndAddItem(string key, int count, Vector2 position, bool showAnimation = true, float delay_ = 0)
    {
        //If count is less than or equals to zero return false
        if (count <= 0)
        {
            return false;
        }

        SCVGStorageOperationProduct op_Product = (SCVGStorageOperationProduct)VGObject.getObjectForKey(key);
        kGStorageType opgStorageType = op_Product.getStorageType();
        kBezierEffectType effType = kBezierEffectType.kBezierEffectTypeBarn;
        switch (opgStorageType)
        {
            case kGStorageType.kStorageBarn:
                if (SCBarnManager.sharedBarnManager().getAvailableStorageCount() < count)
                {
                    showAddItemErrorDialogue(opgStorageType, position, key);
                    return false;
                }
                effType = kBezierEffectType.kBezierEffectTypeBarn;
                SCBarnManager.sharedBarnManager().addItem(key, count, Constants.kProductStorageTypeBarn);
                break;
            case kGStorageType.kStorageSilo:
                if (SCStorageManager.sharedStorageManager().getAvailableStorageCount() < count)
                {
                    showAddItemErrorDialogue(opgStorageType, position, key);
                    return false;
                }
                effType = kBezierEffectType.kBezierEffectTypeSilo;
                SCStorageManager.sharedStorageManager().addItem(key, count, Constants.kProductStorageTypeSilo);
                break;
            default:
                return false;
        }

        if (showAnimation)
        {
            playAnimation(op_Product, count, position, effType);
        }

        return true;
    }

    private void showAddItemErrorDialogue(kGStorageType storageType, Vector2 position, string itemKey)
    {
        // When a maker is selected, a full storage shows a short bubble with the barn or silo
        // message at the given position. Otherwise the full-storage panel for that storage type
        // opens.
        SCUIObject selectedObject = SCMainController.sharedMainController().selectedObject_;

        if (selectedObject && selectedObject.getObjectType() == sc_kObjectType.sc_kObjectTypeMaker)
        {
            string textKey = "";
            switch (storageType)
            {
                case kGStorageType.kStorageBarn:
                    textKey = ELLocaleManager.EL_LOCAL_VALUE("BARN_FULL_BUBBLE_MESSAGE");
                    break;

                case kGStorageType.kStorageSilo:
                    textKey = ELLocaleManager.EL_LOCAL_VALUE("SILO_FULL_BUBBLE_MESSAGE");
                    break;
            }

            SCMainController.sharedMainController().addBubbleLabel(textKey, position, 0, 220);

            return;
        }

        SCControlLayer.sharedControlLayer().openStorageFullPanel(storageType);
    }

    private const int c_zero = 0;
    /// <summary>
    /// With addItem set to false, the item is only animated and not stored. A count of zero or less
    /// neither stores nor animates anything.
    /// </summary>
    public void playAnimation(string key, int count, Vector2 position, bool showAnimation, float animationInterval, bool addItem = true)
    {
        if (count <= c_zero)
        {
            return;
        }

        SCVGStorageOperationProduct product = (SCVGStorageOperationProduct)VGObject.getObjectForKey(key);

        kGStorageType storageType = product.getStorageType();
        kBezierEffectType effType = kBezierEffectType.kBezierEffectTypeBarn;
        switch (storageType)
        {
            case kGStorageType.kStorageBarn:
                if( addItem )
                {
                    SCBarnManager.sharedBarnManager().addItem(key, count, Constants.kProductStorageTypeBarn);
                }
                effType = kBezierEffectType.kBezierEffectTypeBarn;
                break;
            case kGStorageType.kStorageSilo:
                if( addItem )
                {
                    SCStorageManager.sharedStorageManager().addItem(key, count, Constants.kProductStorageTypeSilo);
                }
                effType = kBezierEffectType.kBezierEffectTypeSilo;
                break;
        }

        // Each effect gets its own new GameObject. The component's Start destroys that object five
        // seconds later, so nothing here keeps or frees it.
        SCBezierEffectControlLayer bezierLayer = (SCBezierEffectControlLayer)new GameObject().AddComponent(typeof(SCBezierEffectControlLayer));

        // The product's resource path from VGLoadUtil becomes the image used by the flying stars.
        var image_path = VGLoadUtil.getResourcePath(product, product.getResourceCheckPath());

        bezierLayer.createBezierStars(position, count, effType, image_path, animationInterval);
    }

    /// <summary>
    /// This plays the animation only and leaves storage untouched; the caller picks the effect
    /// type. The Vector3 position becomes a Vector2 when passed to createBezierStars, so any z
    /// value is dropped.
    /// </summary>
    public void playAnimation(SCVGStorageOperationProduct storageProduct, int count, 
		Vector3 position, kBezierEffectType effectType, float animationInterval = 0)
	{
        if (count <= c_zero)
        {
            return;
        }

        SCBezierEffectControlLayer bezierLayer = (SCBezierEffectControlLayer)new GameObject().
			AddComponent(typeof(SCBezierEffectControlLayer));

        var image_path = VGLoadUtil.getResourcePath(storageProduct, storageProduct.getResourceCheckPath());

        bezierLayer.createBezierStars(position, count, effectType, image_path, animationInterval);
    }

}
