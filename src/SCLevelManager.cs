/*
 * Loads the bundled level table and caches, for a window of levels, two views of it.
 * levelAllUnlockItemMap_ holds each level's flattened values: XP threshold, rewards, order
 * settings and item counts. levelUnlockItemMap_ holds each level's differences from the previous
 * level. Lookups that miss reload around the user's current level. SCLevelController reads
 * thresholds and rewards while levelling up, and the differences drive the level-up item list, the
 * inventory grants and the shop counts written into SCLevelController.bubbleCountMap_.
 */
using UnityEngine;
using System;

public class SCLevelManager
{

	private static SCLevelManager shared_instance;
	
	/// <summary>
	/// Maps a level string such as "7" to a flat map of item metaId or setting name to an int;
	/// updateAllUnlockItemsMapForLevel fills it.
	/// </summary>
	private ELMap levelAllUnlockItemMap_;
	/// <summary>
	/// Maps a level string to category name to a map of metaId to a string value such as "N3" or
	/// "2"; updateUnlockItemsMapForLevel fills it.
	/// </summary>
	private ELMap levelUnlockItemMap_ ;
	/// <summary>
	/// The int is cast to sc_kObjectType. Animals and pets are counted by key through their
	/// managers, barn decorations by their stored count, and habitants, pet houses, makers and
	/// trees through the current farm. Patches give the farm's whole patch count whatever the key.
	/// Other decorations, storage, obstacles and unlisted types give 0.
	/// </summary>
	public int getStoreItemUsedCountForItemAndLevel(string itemKey ,int type)
	{
	switch((sc_kObjectType)type)
		{
		case sc_kObjectType.sc_kObjectTypeAnimal:
			return SCGameState.sharedGameState().getAnimalManager().getAnimalsCountByKey(itemKey);
		case sc_kObjectType.sc_kObjectTypePets:
			return SCGameState.sharedGameState().getPetManager().getAnimalsCountByKey(itemKey);
		case sc_kObjectType.sc_kObjectTypeDecoration :
		case sc_kObjectType.sc_kObjectTypeHome :
		case sc_kObjectType.sc_kObjectTypeSpecialDecoration :
			return 0;
		case sc_kObjectType.sc_kObjectTypeDecorationBarn:
			return SCCentralStorageWrapper.sharedStorageWrapper().getCountForKey(itemKey);
		case sc_kObjectType.sc_kObjectTypeDecorationStorage :
			return 0;
		case sc_kObjectType.sc_kObjectTypeHabitant :
		case sc_kObjectType.sc_kObjectTypePetHouse :
			return SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getStoreItemCount(itemKey, (sc_kObjectType)type);
		case sc_kObjectType.sc_kObjectTypePatch :
			return  SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getPatchesCount();
		case sc_kObjectType.sc_kObjectTypeMaker :
			return SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getStoreItemCount(itemKey, sc_kObjectType.sc_kObjectTypeMaker);
		case sc_kObjectType.sc_kObjectTypeTree :
			return SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getStoreItemCount(itemKey, sc_kObjectType.sc_kObjectTypeTree);
		case sc_kObjectType.sc_kObjectTypeObstacle :
				return 0;
		default :
			return 0;
		}
}
	 //	creates a map from levels to items unlocked at that level
	public SCLevelManager()
	{
		levelUnlockItemMap_ = new ELMap();
		levelAllUnlockItemMap_ = new ELMap();
		// The game state and user must already exist; the caches start out filled around the
		// user's level.
		int level = SCGameState.sharedGameState(true).getUser().getLevel();
		//load data from level json
		

		updateJsonFromServerFromLevel(level);
		
	}

	/// <summary>
	/// Builds the instance lazily; passing false returns null if none exists yet. Building it reads
	/// the level file.
	/// </summary>
	public static SCLevelManager sharedSCLevelManager(bool createInstanceIfNull = true)
	{
		if ( createInstanceIfNull && shared_instance == null )
		{
			shared_instance = new SCLevelManager();
			
		}
		
		return shared_instance;
	}
	
	// Method gets the experience to be met to achieve the next level.
	public int  getRequiredXpsForLevel(int level)
	{
		ELMap levelUpInfoMap = getLevelUpInfoForLevel(level );
		
		if(levelUpInfoMap == null)
			return 0;
		// -1 marks a missing "xps" entry and gives 0, which callers treat as no known threshold.
		int xps = levelUpInfoMap.getIntValueForKey("xps" , -1);
		
		if(xps != -1)
			return xps;
		
		return 0;
	}
	
	/// <summary>
	/// On a cache miss this reloads around the user's current level, not the requested one. A level
	/// that is neither within one of the user's level nor cached by an earlier load gives null.
	/// </summary>
	private ELMap getLevelUpInfoForLevel(int level)
	{
		string key = "" + level;
		ELMap levelUpInfoMap = (ELMap) levelAllUnlockItemMap_.getValueForKey(key );
		if(levelUpInfoMap == null)
		{
			updateJsonFromServerFromLevel(SCGameState.sharedGameState().getUser().getLevel());
			levelUpInfoMap = (ELMap) levelAllUnlockItemMap_.getValueForKey(key );
			if(levelUpInfoMap == null)
				return null;
			
		}
		return levelUpInfoMap;
	}
	
	//------------- Method to update json map at levels ------------------
	public void updateJsonFromServerFromLevel(int level)
	{
		string jsonPath = ELFileUtil.getBundledPathWithFile ( SCUtil.getResourceFolderPath( 
			(SCVGMetaJson)VGObject.getObjectForKey("2_4_1"), kGResourceType.kGResourceTypeZip) + "level");	
		
		string gameJsonString =	"";
		TextAsset ta = SCUtil.LoadTextAsset (jsonPath);
		if(ta!=null)
		{
			gameJsonString = ta.text;
			populateLevelUpInfo(gameJsonString,level);
		}
	}
	
	/// <summary>
	/// SCLevelController uses isLevelExist(level + 1) as its level-up guard, so the top of the
	/// table, or a level outside the loaded window, stops the levelling.
	/// </summary>
	public bool isLevelExist(int level)
	{
		ELMap levelUpInfoMap = getLevelUpInfoForLevel(level);
		if(levelUpInfoMap != null)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Example: level 7 reads the JSON entries "6", "7" and "8". Each flat entry is built only if
	/// it is not cached yet. Differences are built for 7 against 6 and for 8 against 7 when both
	/// sides exist. Existing cache entries are never replaced.
	/// </summary>
	private void populateLevelUpInfo(string json, int level)
	{
		
		ELMap aMap = ELJsonUtil.createELMapFromString(json);
		if(aMap == null)
			return;
		
		string currentLevelKey = "" + (level -1);
		string nextLevelKey =  "" + level;
		string nextNextLevelKey = "" + (level + 1);
		
		ELMap lastLevelInfo = (ELMap) aMap.getValueForKey(currentLevelKey);
		ELMap currentLevelInfo = (ELMap) aMap.getValueForKey(nextLevelKey);
		ELMap nextLevelInfo = (ELMap) aMap.getValueForKey(nextNextLevelKey);
		
		if(levelUnlockItemMap_ == null)
			levelUnlockItemMap_ = new ELMap();
		if(levelAllUnlockItemMap_ == null)
			levelAllUnlockItemMap_ = new ELMap();

		if(lastLevelInfo!=null&&levelAllUnlockItemMap_.getValueForKey(currentLevelKey)==null)
			updateAllUnlockItemsMapForLevel(lastLevelInfo,level-1);
		if(currentLevelInfo!=null&&levelAllUnlockItemMap_.getValueForKey(nextLevelKey)==null)
			updateAllUnlockItemsMapForLevel(currentLevelInfo,level);
		if(nextLevelInfo!=null&&levelAllUnlockItemMap_.getValueForKey(nextNextLevelKey)==null)
			updateAllUnlockItemsMapForLevel(nextLevelInfo,level+1);

	
		if(lastLevelInfo != null && currentLevelInfo!=null && levelUnlockItemMap_.getValueForKey(nextLevelKey)==null)
			updateUnlockItemsMapForLevel(currentLevelInfo, lastLevelInfo, level);
		if(currentLevelInfo != null && nextLevelInfo!=null && levelUnlockItemMap_.getValueForKey(nextNextLevelKey)==null)
			updateUnlockItemsMapForLevel(nextLevelInfo, currentLevelInfo, level+1);
	}
	
	/// <summary>
	/// Flattens one level entry. For category keys, each item's int count is lifted to the top
	/// level; -1000 marks an unreadable count, which is skipped. Other keys such as "xps", "coins"
	/// or "orders" are copied as ints, or 0 when unreadable. Nothing is stored when the result is
	/// empty.
	/// </summary>
	private void updateAllUnlockItemsMapForLevel(ELMap  map, int level)
	{
		ELArray arr = map.getAllKeysN();
		if(arr==null)
			return;
		int count=arr.count();
		ELMap retMap=new ELMap();
		for(int i=0;i<count;++i)
		{
			string categoryKey = arr.getStringValueAtIndex(i,"");
			if(isValidKeyForUnlockItems(categoryKey))
			{
			    ELMap itemsMap = (ELMap) map.getValueForKey(categoryKey);
			    if(itemsMap !=null && itemsMap.count()>0)
				{
					ELArray keys=itemsMap.getAllKeysN();
					if(keys!=null)
					{
						for(int j=0;j<keys.count();++j)
						{
							string key=keys.getStringValueAtIndex(j,"");
							if(key!="")
							{
								int count1=itemsMap.getIntValueForKey(key,-1000);
								if(count1!=-1000)
									retMap.setKeyValue(key,new ELInt(count1));
							}
						}
					}
				}	
			}
			else
			{
				int count1=map.getIntValueForKey(categoryKey,0);
				retMap.setKeyValue(categoryKey,new ELInt(count1));
			}
		}
		
	
		
		if(retMap!=null && retMap.count() >0)
		{
			string levelValKey = "" + level;
			levelAllUnlockItemMap_.setKeyValue(levelValKey, retMap);
		}
		
	}
	
	
	/// <summary>
	/// Lists the category names whose values are nested item maps; every other key in a level entry
	/// is read as a single int.
	/// </summary>
	private bool isValidKeyForUnlockItems(string key)
	{
		if(key == "siloItems" || key == "storeItems" || key == "obstacles" || key == "Treeoutputs" || key == "makeroutputs" || key == "Animalfeed" || key == "animaloutputs")
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Builds the per-category difference between a level and the previous one. Items with no meta
	/// object, or outside the bundled version range, are dropped. Example: a count of 3 now and 1
	/// before stores "2"; a count of 3 now with none or zero before stores "N3", where N marks a
	/// first unlock. Only positive results are kept, so an unchanged count disappears. Non-category
	/// keys are copied as ints.
	/// </summary>
	private void updateUnlockItemsMapForLevel(ELMap storeItems, ELMap storeItemsPrev, int level)
	{
		string levelValKey = "" + level;
		
		if(storeItems == null || storeItems.count() <= 0)
			return;
		
		ELArray keys = storeItems.getAllKeysN();
		
		if(keys == null)
			return;
		
		string prevLevelKey = "" + (level - 1);
		
		if(storeItemsPrev == null || storeItemsPrev.count() <= 0)
			return;
		
		ELMap dict = new ELMap();
		
		
		for(int i= 0; i < keys.count(); i++)
		{
			string key = keys.getStringValueAtIndex(i,"");
			if(isValidKeyForUnlockItems(key))
			{
				ELMap innerMap1 = (ELMap) storeItems.getValueForKey(key);
				ELMap innerMap2 = (ELMap) storeItemsPrev.getValueForKey(key);
				ELArray innerkeys = innerMap1.getAllKeysN();
				
				if(innerkeys != null)
				{
					ELMap cleanedTable =new ELMap();
					for(int j = innerkeys.count(), k = 0; k < j; k++)
					{
						string metaId = innerkeys.getStringValueAtIndex(k,"");
						int toBeUnLockedCount = innerMap1.getIntValueForKey(metaId, -1000);
						
						VGProduct newProd = (VGProduct) VGObject.getObjectForKey(metaId);
						if(newProd == null)
							continue;
						                                                  
						if(!SCUtil.doVersionExistsBetween(ELUtil.getBundledVersion(),newProd.getMinVersion(),newProd.getMaxVersion()))
							continue;
						
						string resPath = VGLoadUtil.getResourcePath(newProd, newProd.getResourceCheckPath(1));
						int tempCount = toBeUnLockedCount; 
						
						
						bool isUnlockedItem = false;

						// If the category is absent from the previous level, the item is neither
						// marked new nor reduced, so its full count is stored without an N.
						if(innerMap2 != null)
						{
							// Both -1000 (missing) and any value up to 0 count as absent in the
							// previous level.
							int prodValInPrevLevel = innerMap2.getIntValueForKey(metaId, -1000);
							if(prodValInPrevLevel <= 0)
								isUnlockedItem = true;
							else
							{
								tempCount =tempCount - prodValInPrevLevel;
								isUnlockedItem = false;
							}
						}
						
						if(tempCount > 0)
						{
							string newVal = ((isUnlockedItem)?"N": "") + tempCount ;
							cleanedTable.setKeyValue(metaId, new ELString(newVal));
						}
						
						
					}
					
					dict.setKeyValue(key, cleanedTable);
				}
				
			}
			else
			{
				int val = storeItems.getIntValueForKey(key, 0);
				dict.setKeyValue(key, new ELInt(val));
			}				
		}
		levelUnlockItemMap_.setKeyValue(levelValKey, dict);
		
	}
	
	// ------------- Method gets Count info Map ------------- //
	// Method receives a metaId, a level and the store category it belongs to 
	// Method checks in the big hash if the item revcd is present in that level 
	// Method returns its count.
	// Method returns -1 if the item is not found, 0 if the level is not found.
	public int  getStoreItemCountForItemAndLevel(string itemKey, int level,  string itemStoreType)
	{
		if(levelAllUnlockItemMap_ != null)
		{
			string levelValKey = "" + level;
			
			ELMap levelSpecificMap =(ELMap) levelAllUnlockItemMap_.getValueForKey(levelValKey);
			if(levelSpecificMap != null)
			{
				// Reads from the flat cache, so the result is the total count allowed at that
				// level, not the increase over the previous one.
				int count = levelSpecificMap.getIntValueForKey(itemKey, -1);
				if(count != -1)
				{ 
					return count;
				}
				return -1;
			}
			
			
		}
		
		return 0;
		
	}
	
	
	/// <summary>
	/// Adds the level's newly unlocked store items to SCLevelController.bubbleCountMap_, growing
	/// both the metaId's entry and its category entry by the item's count. Example: a tree unlocked
	/// with count 2 while "tree" holds 3 leaves "tree" at 5. Items whose type maps to no category
	/// add only to their own key and not to the total. "shopButton" is overwritten with this call's
	/// total rather than added to.
	/// </summary>
	public void updateBubbleCountOnShopForLevel(int level)
	{
		ELMap items =   getStoreItemsInfoForLevel(level, "storeItems")   ;
		if(items == null || items.count() <= 0)
			return;
		
		int count = 0;
		
		ELArray itemKeys =  items.getAllKeysN();
		
		if(itemKeys == null)
			return ;
		
		for( int i =0; i < itemKeys.count() ; i++)
		{
			
			string key = itemKeys.getStringValueAtIndex(i,"");
			
			if(key == "")
				continue;
			
			string val= items.getStringValueForKey(key,"");
			SCLevelUpCellInfo info = getInfoObjFromCountMap(val, key);
			
			if(info == null)
				continue;
			string metaId = info.getMetaId();
			SCVGGridProduct product = (SCVGGridProduct) VGObject.getObjectForKey(metaId);
			if(product ==null)
				continue;
			
			int toBeUnLockedCount = info.getCount();
			string resPath = VGLoadUtil.getResourcePath(product, product.getResourceCheckPath(1));
			
			
			
			int tempCount = toBeUnLockedCount;
			if(tempCount > 0)
			{
				int storedCount = SCLevelController.sharedSCLevelController().bubbleCountMap_.getIntValueForKey(metaId, 0);
				int tempcount = tempCount + storedCount;
				SCLevelController.sharedSCLevelController().bubbleCountMap_.setKeyValue(metaId, new ELInt(tempcount));
				
				string key1 = SCLevelController.sharedSCLevelController().getStringKeyForType(product.getType());
				
				if(key1 != "")
				{
					storedCount = SCLevelController.sharedSCLevelController().bubbleCountMap_.getIntValueForKey(key1, 0);
					tempCount = tempCount + storedCount;
					count += toBeUnLockedCount;
					SCLevelController.sharedSCLevelController().bubbleCountMap_.setKeyValue(key1, new ELInt(tempCount));
				}
			}
			
		}
		
		SCLevelController.sharedSCLevelController().bubbleCountMap_.setKeyValue("shopButton", new ELInt(count));
		
	}
	
	/// <summary>
	/// Compares flat totals: true only if the item has a positive count at level and a missing,
	/// zero or negative count at fromLevel. When the two levels are equal, the previous level is
	/// used; for example ("x", 7, 7) checks 7 against 6. A level missing from the cache gives
	/// false.
	/// </summary>
	public bool isItemNewForLevel(string itemKey, int level, int fromLevel)
	{
		string levelValKey = "" + level;
		
		ELMap  thisLevelMap = (ELMap) levelAllUnlockItemMap_.getValueForKey(levelValKey);
		if(thisLevelMap == null || thisLevelMap.count() <= 0)
			return false;
		
		if(fromLevel == level)
			fromLevel--;
		string fromLevelKey = ""  + fromLevel;
		
		ELMap prevLevelMap = (ELMap) levelAllUnlockItemMap_.getValueForKey(fromLevelKey);
		if(prevLevelMap == null || prevLevelMap.count() <= 0)
			return false;

		int currentLevelCount = thisLevelMap.getIntValueForKey(itemKey, -1000);
		
		int previousLevelCount = prevLevelMap.getIntValueForKey(itemKey, -1000);

		if(currentLevelCount > 0 && previousLevelCount <= 0)
			return true;

		return false;
		
	}
	
	/// <summary>
	/// Gives 0 when the level is not loaded or the value is missing, zero or negative.
	/// </summary>
	public int getMaxImpossibleOrdersCountForLevel(int level)
	{
		ELMap levelUpInfoMap = getLevelUpInfoForLevel(level );
		
		if(levelUpInfoMap == null)
			return 0;
		
		int maxImpossibleOrders = levelUpInfoMap.getIntValueForKey("max_impossible_orders", 0);
		if(maxImpossibleOrders > 0)
			return maxImpossibleOrders;
		
		return 0;
		
	}
	
	/// <summary>
	/// Here and in the next two getters, -1 marks a missing value and gives 0; any other value,
	/// even a negative one, is returned as is.
	/// </summary>
	public int getOrdersCountForLevel(int level)
	{
		
		ELMap levelUpInfoMap = getLevelUpInfoForLevel(level );
		
		if(levelUpInfoMap == null)
			return 0;
		
		int orders = levelUpInfoMap.getIntValueForKey("orders", -1);
		
		if(orders != -1)
			return orders;
		return 0;
	}
	public int getOrderDeleteTimeForLevel(int level)
	{	
		ELMap levelUpInfoMap = getLevelUpInfoForLevel(level );
		
		if(levelUpInfoMap == null)
			return 0;
		
		int time = levelUpInfoMap.getIntValueForKey("Delete_Order_Time", -1);
		
		if(time != -1)
			return time;
		return 0;
	}
	
	public int getOrderSpeedupCostForLevel(int level)
	{
		ELMap levelUpInfoMap = getLevelUpInfoForLevel(level );
		
		if(levelUpInfoMap == null)
			return 0;
		
		int cost = levelUpInfoMap.getIntValueForKey("Speedup_cost", -1);
		
		if(cost != -1)
			return cost;
		return 0;
	}
	
	/// <summary>
	/// Any value other than -1 or 0 is capped by SCGameConstants' coin value for the level.
	/// Example: a reward of 500 with a cap of 300 gives 300. A missing or zero reward gives 0.
	/// </summary>
	public int getRewardCoinsForLevel(int level)
	{
		ELMap levelUpInfoMap = getLevelUpInfoForLevel(level );
		
		if(levelUpInfoMap == null)
			return 0;
		
		int reward = levelUpInfoMap.getIntValueForKey("coins" , -1);
		
		
		if(reward != -1 && reward!=0)
		{
			
			int thresh = (int)SCGameConstants.sharedGameConstants().getCoinsValueForLevel(level);
		    return Mathf.Min(reward,thresh);
		}

		return 0;
	}
	/// <summary>
	/// Follows the same rule as coins, but capped by the gem value for the level.
	/// </summary>
	public int getRewardBucksForLevel(int level)
	{
		ELMap levelUpInfoMap = getLevelUpInfoForLevel(level );
		
		if(levelUpInfoMap == null)
			return 0;
		
		int reward = levelUpInfoMap.getIntValueForKey("bucks" , -1);
		if(reward != -1&&reward!=0)
		{
			int thresh = (int)SCGameConstants.sharedGameConstants().getGemsValueForLevel(level);
				return Mathf.Min(reward,thresh);
		}
		
		return 0;
	}
	
	/// <summary>
	/// Merges six category difference maps of the level into one map from metaId to
	/// SCLevelUpCellInfo. The order is store items, maker outputs, tree outputs, feed, silo items,
	/// obstacles, and a metaId found in several categories keeps the last one. Returns null only
	/// when no differences have been built at all; otherwise the map may be empty.
	/// </summary>
	public ELMap getUnlockedDtoItemsForLevelR(int level)
	{
		if(levelUnlockItemMap_ == null || levelUnlockItemMap_.count() <= 0)
			return null;
		
		ELMap cleanedTable = new ELMap();
		
		ELMap items = getStoreItemsInfoForLevel(level, "storeItems");
		
		ELMap inputip=getStoreItemsInfoForLevel(level, "Animalfeed");
		
		ELMap outputMap=getStoreItemsInfoForLevel(level,"siloItems");
		
		ELMap obstacles=getStoreItemsInfoForLevel(level,"obstacles");
		
		ELMap mkops=getStoreItemsInfoForLevel(level,"makeroutputs");
		
		ELMap treeops=getStoreItemsInfoForLevel(level,"Treeoutputs");
		
		if(items != null)
		{
			ELArray keys = items.getAllKeysN();
		
		
			string key;
		
			if(keys != null)
			{
				for(int i= 0; i < keys.count(); i++)
				{
					key = keys.getStringValueAtIndex(i,"");
					if(key == "")
						continue;
					
					string val =items.getStringValueForKey(key,"");
					SCLevelUpCellInfo info = getInfoObjFromCountMap(val, key);
					
					if(info == null)
						continue;
					cleanedTable.setKeyValue(key, info);
				}
			}	
		}
		
		if(mkops != null)
		{
			ELArray keys = mkops.getAllKeysN();
			
			
			string key;
			
			if(keys != null)
			{
				for(int i= 0; i < keys.count(); i++)
				{
					key = keys.getStringValueAtIndex(i,"");
					if(key == "")
						continue;
					// Maker outputs are always listed as new with a count of 0, whatever value is
					// stored.
					string val = "N0";
					
					SCLevelUpCellInfo info = getInfoObjFromCountMap(val, key);
					
					if(info == null)
						continue;
					cleanedTable.setKeyValue(key, info);
				}
			}	
		}
		
		if(treeops != null)
		{
			ELArray keys = treeops.getAllKeysN();
			
			string key;
			
			if(keys != null)
			{
				for(int i= 0; i < keys.count(); i++)
				{
					key = keys.getStringValueAtIndex(i,"");
					if(key == "")
						continue;
					string val = treeops.getStringValueForKey(key);
					SCLevelUpCellInfo info = getInfoObjFromCountMap(val, key);
					
					if(info == null)
						continue;
					cleanedTable.setKeyValue(key, info);
				}
			}
		}
		
		if(inputip != null)
		{
			ELArray  keys2 = inputip.getAllKeysN();
			
			string key;
			
			if(keys2 != null)
			{
				for(int i= 0; i < keys2.count(); i++)
				{
					key = keys2.getStringValueAtIndex(i,"");
					if(key == "")
						continue;
					string val = inputip.getStringValueForKey(key);
					SCLevelUpCellInfo info = getInfoObjFromCountMap(val, key);
					
					if(info == null)
						continue;
					cleanedTable.setKeyValue(key, info);
				}
			}
			
		}
		if(outputMap != null)
		{
			ELArray  keys2 = outputMap.getAllKeysN();
			
			string key;
			
			if(keys2 != null)
			{
				for(int i= 0; i < keys2.count(); i++)
				{
					key = keys2.getStringValueAtIndex(i,"");
					if(key == "")
						continue;
					string val = outputMap.getStringValueForKey(key);
					SCLevelUpCellInfo info = getInfoObjFromCountMap(val, key);
					
					if(info == null)
						continue;
					cleanedTable.setKeyValue(key, info);
				}
			}
		}
		if(obstacles != null)
		{
			ELArray  keys2 = obstacles.getAllKeysN();
			
			string key;
			
			if(keys2 != null)
			{
				for(int i= 0; i < keys2.count(); i++)
				{
					key = keys2.getStringValueAtIndex(i,"");
					if(key == "")
						continue;
					string val = obstacles.getStringValueForKey(key);
					SCLevelUpCellInfo info = getInfoObjFromCountMap(val, key);
					
					if(info == null)
						continue;
					cleanedTable.setKeyValue(key, info);
				}
			}
		}
		
		
		return cleanedTable;
		
	}
	
	/// <summary>
	/// Returns null when no differences exist, when the level has none, or when the category is
	/// missing.
	/// </summary>
	public ELMap getStoreItemsInfoForLevel(int level, string itemStoreType)
	{
		if(levelUnlockItemMap_ == null)
			return null;
		
		string levelValKey = "" + level;
		
		ELMap levelMap =(ELMap) levelUnlockItemMap_.getValueForKey(levelValKey);
		
		if(levelMap == null)
			return null;
		
		ELMap retValue = (ELMap) levelMap.getValueForKey(itemStoreType);
		
		if(retValue != null)
		{
			return retValue;
		}
		return null;
		
	}
	
	/// <summary>
	/// Turns a difference value into a display record. A leading N sets the new flag and is skipped
	/// before parsing, so "N3" gives a new item with count 3 and "2" gives count 2, not new.
	/// Unknown metaIds or empty inputs give null. Text after the marker that is not an integer
	/// makes Int32.Parse throw.
	/// </summary>
	private SCLevelUpCellInfo getInfoObjFromCountMap(string val, string key)
	{
		if(val == "" || key == "")
			return null;
		
		VGObject prod = VGObject.getObjectForKey(key);
		if(prod != null)
		{
			bool isNewItem = false;
			
			int index = val.IndexOf('N');
			
			if(index < 0)
			{
				index = 0;
			}
			else
			{	
				index++;
				isNewItem = true;
			}
			
			int itemVal = System.Int32.Parse(val.Substring(index));
			
			string filePath = VGLoadUtil.getResourcePath(prod, prod.getResourceCheckPath(1));
			
			return new SCLevelUpCellInfo(itemVal, prod.getName(), filePath, isNewItem,key);
		}
		
		return null;
	}
	
}
