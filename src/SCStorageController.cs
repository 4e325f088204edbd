/*
 * Handles storage buildings: checking and applying a level upgrade paid in three stored item
 * types, choosing the next-level image, and reporting capacities and upgrade costs. Upgrade rows
 * come from the storage product's upgrade map, keyed by target level as a string. Held item counts
 * come from the central storage wrapper. Barn and silo objects are reached through their own
 * managers.
 */
using UnityEngine;

public class SCStorageController : ELObject
{
    private static SCStorageController shared_instance;

    /// <summary>
    /// With createInstanceIfNull false, this returns null until some other call has created the
    /// instance.
    /// </summary>
    public static SCStorageController sharedSCStorageController(bool createInstanceIfNull = true)
    {
        if (createInstanceIfNull && shared_instance == null)
        {
            shared_instance = new SCStorageController();
        }
        return shared_instance;
    }

    public SCStorageController()
	{
	}

	public bool upgradeStorage(SCUIObject uiObj)
	{
		string ownerKey = uiObj.modelObject_.getClientId();
		SCStorage storage = (SCStorage)uiObj.modelObject_;
		string imageFolderPath = storage.getFolderPath();
		SCVGStorageProduct storageProduct = (SCVGStorageProduct)(storage.getVGObject());
		int currentLevel = storage.getCurrentLevel();
		ELMap upgradeMap = storageProduct.getUpgradeInfo();
		// Looks up the row for the next level, so a storage at level 3 reads key "4"; no row means
		// there is nothing to upgrade to.
		SCVGUpgradeInfo upgradeInfo = (SCVGUpgradeInfo)(upgradeMap.getValueForKey(((currentLevel + 1))
			.ToString()));
		if (upgradeInfo == null)
		{
			return false;
		}
		
		SCCentralStorageWrapper storageWrapper = SCCentralStorageWrapper.sharedStorageWrapper(true);
		int badCount1, badCount2, badCount3, objCount1, objCount2, objCount3;
		badCount1 = storageWrapper.getCountForKey(upgradeInfo.getItem1Key());
		badCount2 = storageWrapper.getCountForKey(upgradeInfo.getItem2Key());
		badCount3 = storageWrapper.getCountForKey(upgradeInfo.getItem3Key());
		objCount1 = upgradeInfo.getItem1Count();
		objCount2 = upgradeInfo.getItem2Count();
		objCount3 = upgradeInfo.getItem3Count();
		// A positive value is a shortfall. With 5 of item 1 required and 3 held, 2 remain, and the
		// upgrade is refused before anything changes.
		int nItem1Left = objCount1 - badCount1;
		int nItem2Left = objCount2 - badCount2;
		int nItem3Left = objCount3 - badCount3;
		if(nItem1Left > 0 || nItem2Left > 0 || nItem3Left > 0)
		{
			return false;
		}

		// Image paths are the folder, a level and "/1"; a level without an image change reuses the
		// level of the last replaced image.
		string imgPath = imageFolderPath + storage.getLastImgReplacedLevel() + "/1";
		
		if (upgradeInfo.isImageUpdateRequired())
		{
			imgPath = imageFolderPath + upgradeInfo.getUpgradeLevel() + "/1";
		}

		// Every change of the upgrade, from the sprite swap to consuming items, sits between
		// stopPosting and resumePosting.
		SCGameState.sharedGameState(true).stopPosting();
		uiObj.sp_.sprite = SCUtil.LoadSprite(imgPath);
		storage.setUpgradeTimeStart(0);
        storage.setCurrentLevel(currentLevel + 1);
        storage.setCurrentCapacity(upgradeInfo.getUpgradeCapacity());
		if (upgradeInfo.isImageUpdateRequired())
		{
			storage.setLastImgReplacedLevel(upgradeInfo.getUpgradeLevel());
		}
		SCDeltaManager.sharedDeltaManager(true).addObject(storage, uiObj.getObjectType());
		// Consumes the full required counts, which the check above has shown are held.
		SCCentralStorageWrapper.sharedStorageWrapper(true).consumeItemForKey(upgradeInfo.getItem1Key(), objCount1, Vector2.zero);
		SCCentralStorageWrapper.sharedStorageWrapper(true).consumeItemForKey(upgradeInfo.getItem2Key(), objCount2, Vector2.zero);
		SCCentralStorageWrapper.sharedStorageWrapper(true).consumeItemForKey(upgradeInfo.getItem3Key(), objCount3, Vector2.zero);
		SCGameState.sharedGameState(true).resumePosting();
		return true;
	}

	/// <summary>
	/// Uses the same path rule as upgradeStorage without changing anything. At the top level there
	/// is no next row, so the current image is returned.
	/// </summary>
	public string getNextUpgradeStorageImage(SCUIObject uiObj)
	{
		if (uiObj == null)
			return "";
		SCStorage storage = (SCStorage)uiObj.modelObject_;
		string imageFolderPath = storage.getFolderPath();
		SCVGStorageProduct storageProduct = (SCVGStorageProduct)storage.getVGObject();
		string imageName = imageFolderPath + storage.getLastImgReplacedLevel() + "/1";
		int currentLevel = storage.getCurrentLevel();

		SCVGUpgradeInfo upgradeInfo = (SCVGUpgradeInfo) storageProduct.getUpgradeInfo().getValueForKey((currentLevel + 1).ToString());
		if (upgradeInfo != null && upgradeInfo.isImageUpdateRequired())
		{
			imageName = imageFolderPath + upgradeInfo.getUpgradeLevel() + "/1";
		}

		return imageName;
	}

    /// <summary>
    /// For a neighbour, only non-barn types get an answer, read from the first silo of the current
    /// farm; barns give 0. Otherwise the capacity comes from the local barn or silo UI object, or
    /// is 0 if there is none.
    /// </summary>
    public int getCurrentStorageCapacityByType(kGStorageType storageType, bool isNeighbour)
    {
        if(isNeighbour)
        {
            ELArray allStorages = null;
            if(storageType != kGStorageType.kStorageBarn)
            {
                allStorages = SCGameState.sharedGameState(true).getFarmManager().getCurrentFarm().getSilos();
            }
            if (allStorages != null) 
            {
                SCStorage storage = (SCStorage)allStorages.getValueAtIndex(0);
                return storage.getCurrentCapacity();
            }
            return 0;
        }
        SCUIObject uiStorage = getStorageUIObject(storageType);
        if (uiStorage == null)
        {
            return 0;
        }
        return ((SCStorage)((SCUIStorage)uiStorage).modelObject_).getCurrentCapacity();
    }

	/// <summary>
	/// Dispatches on object type to the barn or storage manager's consumed slot count for this
	/// client id; any other type counts as 0.
	/// </summary>
	public int getConsumedStorageCapacity(SCUIObject uiObj)
	{
		if (uiObj == null)
			return 0;
		SCUIObject storage = (SCUIObject)uiObj;
		if (storage.getObjectType() == sc_kObjectType.sc_kObjectTypeDecorationBarn)
		{
			return SCBarnManager.sharedBarnManager(true).getConsumedSlotsCount(storage.modelObject_.getClientId());
		}
		else if (storage.getObjectType() == sc_kObjectType.sc_kObjectTypeDecorationStorage)
		{
			return SCStorageManager.sharedStorageManager(true).getConsumedSlotsCount(storage.modelObject_.getClientId());
		}
		return 0;
	}

    public SCUIObject getStorageUIObject(kGStorageType storageType)
    {
        switch (storageType)
        {
            case kGStorageType.kStorageBarn:
                {
                    return SCBarnManager.sharedBarnManager(true).getUIObject();
                }

            case kGStorageType.kStorageSilo:
                {
                    return SCStorageManager.sharedStorageManager(true).getUIObject();
                }

            default:
                {
                    return null;
                }
        }
    }

	/// <summary>
	/// At the top level, the current level's row is used instead and setNextLevelExist(false) marks
	/// it. If neither row exists, only that flag is set.
	/// </summary>
	public void populateStorageInfo(SCStoragePopUpInfo info, SCUIObject uiObj, bool isUpgradeCall = false)
	{
		if (uiObj == null)
			return ;
		SCStorage storage = (SCStorage) (uiObj.modelObject_);
		string imageFolderPath = storage.getFolderPath();
		SCVGStorageProduct storageProduct = (SCVGStorageProduct) (storage.getVGObject());
		string imageName = imageFolderPath + storage.getLastImgReplacedLevel() + "/1";
		int storageLevel = storage.getCurrentLevel();
		int level = storageLevel;
		ELMap upgradeMap = storageProduct.getUpgradeInfo();
		SCVGUpgradeInfo upgradeInfo = (SCVGUpgradeInfo)(upgradeMap.getValueForKey((level + 1).ToString()));
		if (upgradeInfo == null)
		{
			upgradeInfo = (SCVGUpgradeInfo)(upgradeMap.getValueForKey(level.ToString
				()));
			info.setNextLevelExist(false);
		}
		else
		{
			info.setNextLevelExist(true);
		}
		if (upgradeInfo == null)
		{
			return;
		}
		if (upgradeInfo.isImageUpdateRequired())
		{
			string newImageName = imageFolderPath + upgradeInfo.getUpgradeLevel() + "/1";
		}
		
		// Holds the required item counts keyed by item key; the capacity after upgrade, current
		// capacity and used slots are set next.
		ELMap itemsMap = new ELMap();
		itemsMap.setKeyValue(upgradeInfo.getItem1Key(), new ELInt(upgradeInfo.getItem1Count()));
		itemsMap.setKeyValue(upgradeInfo.getItem2Key(), new ELInt(upgradeInfo.getItem2Count()));
        itemsMap.setKeyValue(upgradeInfo.getItem3Key(), new ELInt(upgradeInfo.getItem3Count()));
        info.setUpgradeItemsMap(itemsMap);
        info.setUpgradedCap(upgradeInfo.getUpgradeCapacity());
        info.setStorageCap(storage.getCurrentCapacity());
        info.setUsedCap(getConsumedStorageCapacity(uiObj));
	}

	/// <summary>
	/// Builds the same path as the current-image case, but the cast requires uiObj to be an
	/// SCUIStorage.
	/// </summary>
	private string getImageForCurrentLevel(SCUIObject uiObj)
	{
		if (uiObj == null)
			return "";
		SCStorage storage = (SCStorage)((SCUIStorage)uiObj).modelObject_;
		return storage.getFolderPath() + storage.getLastImgReplacedLevel() + "/1";
	}
}
