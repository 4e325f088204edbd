/*
 * Tracks the new-item count bubbles on the shop tabs, and turns gained experience points into
 * level-ups with their rewards. SCLevelManager.updateBubbleCountOnShopForLevel fills
 * bubbleCountMap_ with per-item and per-category counts. updateShopCountAndFlags reads the
 * category totals, sets the per-tab flags, copies the counts into shopTabBubbleCountMap and shows
 * the shop total; resetBubbleCountForTab later removes one tab's share. updateUserExperience and
 * updateExperienceLevel add XP and carry the overflow across each level threshold that
 * SCLevelManager reports. They call performLevelUpTasks once per level gained, which also moves
 * that level's unlocked outputs into central storage.
 */
using UnityEngine;
using System;

public class SCLevelController  {
	
	private static SCLevelController shared_instance;
	
	/// <summary>
	/// Keyed by the tab's enum name (ToString()), unlike bubbleCountMap_. It stays null until the
	/// first updateShopCountAndFlags and is set back to null once every tab flag is cleared.
	/// </summary>
	public ELMap shopTabBubbleCountMap;
	/// <summary>
	/// Keys are metaIds, the category words from getStringKeyForTab and getStringKeyForType, and
	/// "shopButton". SCLevelManager writes this map; this class reads and deletes its category
	/// entries.
	/// </summary>
	public ELMap bubbleCountMap_;
	
	/// <summary>
	/// Per-tab flags are read by toShowCountForTab. The habitant and patch tabs share
	/// isContainerUpdated.
	/// </summary>
	private bool isShopUpdated = false;
	private bool isTreeUpdated = false;
	private bool isMakerUpdated = false;
	private bool isAnimalUpdated = false;
	private bool isContainerUpdated = false;
	private bool isDecorationUpdated = false;
	
	/// <summary>
	/// Starts as the user's level when the singleton is built; only setFromUserLevel and
	/// getFromUserLevel touch it here.
	/// </summary>
	private int fromUserLevel_;
	
	
	public SCLevelController()
	{
		bubbleCountMap_ = new ELMap();
		shopTabBubbleCountMap = null;
		fromUserLevel_ = SCGameState.sharedGameState().getUser().getLevel();
	}
	public  void setFromUserLevel(int level)
	{
		fromUserLevel_ = level;
	}
	
	/// <summary>
	/// Builds the single instance lazily; passing false returns null if it has not been built yet.
	/// The constructor reads the current user through SCGameState, so that state must exist first.
	/// </summary>
	public static SCLevelController sharedSCLevelController(bool createInstanceIfNull = true) 
	{
		if(createInstanceIfNull && shared_instance == null)
		{
			shared_instance = new SCLevelController();
			
		}
		
		return shared_instance;
	}
	
	/// <summary>
	/// Maps a shop tab to the category word used as a key in bubbleCountMap_. The habitant and
	/// patch tabs both give "container", and an unlisted tab gives an empty string.
	/// </summary>
	private string getStringKeyForTab(kGShopsCategoryType selectedTab)
	{
		switch(selectedTab)
		{
		case kGShopsCategoryType.kGTreesShop:
			return "tree";
		case kGShopsCategoryType.kGMakersShop:
			return "maker";
		case kGShopsCategoryType.kGAnimalShop:
			return "animal";
		case kGShopsCategoryType.kGHabitantsShop:
		case kGShopsCategoryType.kGPatchShop:
			return "container";
		case kGShopsCategoryType.kGDecorationsShop:
			return "decoration";
		default:
			return "";
		}
	}
	/// <summary>
	/// The result comes only from bubbleCountMap_; the level and store-type arguments play no part
	/// in it. A positive count also raises the tab flag. Example: "tree" holding 3 returns 3 and
	/// sets isTreeUpdated.
	/// </summary>
	private int isTabUpdatedForLevel(int level , kGShopsCategoryType selectedTab, string itemStoreType)
	{
		
		string key = getStringKeyForTab(selectedTab);
		if(key == "")
			return 0;
		
		int val = bubbleCountMap_.getIntValueForKey(key);
		if(val > 0)
		{
			updateCountFlagForTab(selectedTab, true);
			return val;
		}
		
		return 0;
	}
	/// <summary>
	/// The habitant and patch tabs write the same flag, so clearing one clears the other.
	/// </summary>
	private void updateCountFlagForTab(kGShopsCategoryType tab, bool isUpdated)
	{
		switch(tab)
		{
		case kGShopsCategoryType.kGPatchShop:
			isContainerUpdated = isUpdated;
			break;
		case kGShopsCategoryType.kGTreesShop:
			isTreeUpdated = isUpdated;
			break;
		case kGShopsCategoryType.kGAnimalShop:
			isAnimalUpdated = isUpdated;
			break;
		case kGShopsCategoryType.kGMakersShop:
			isMakerUpdated = isUpdated;
			break;
		case kGShopsCategoryType.kGHabitantsShop:
			isContainerUpdated = isUpdated;
			break;
		case kGShopsCategoryType.kGDecorationsShop:
			isDecorationUpdated = isUpdated;
			break;
		}
	}
	
	/// <summary>
	/// Only the habitant tab is queried for "container", so patch counts are neither added twice
	/// nor stored under a patch key. Example: container 2, tree 3 and the others 0 give a shop
	/// bubble of 5. Flags are only raised here; resetBubbleCountForTab clears them.
	/// </summary>
	public void updateShopCountAndFlags()
	{
		int count = 0;
		// Stays false, so this method never asks for the fairy bubble.
		bool showFairyCountBubble = false;
		int userLevel = SCGameState.sharedGameState().getUser().getLevel();
		
		//loop through all tabs and update count bubble
		
		int val = isTabUpdatedForLevel(userLevel, kGShopsCategoryType.kGHabitantsShop, "storeItems");
		// Created after the first query, so the map exists even when every tab reports zero.
		if(shopTabBubbleCountMap == null)
		{
			shopTabBubbleCountMap = new  ELMap ();
			
		}
		if(val > 0)
		{
			count += val;
			isContainerUpdated = true;
			ELInt count1 = new  ELInt (val);
			string key = kGShopsCategoryType.kGHabitantsShop.ToString();
			shopTabBubbleCountMap.setKeyValue(key, count1);
		}
		
		val = isTabUpdatedForLevel(userLevel , kGShopsCategoryType.kGTreesShop, "storeItems");
		if(val > 0)
		{
			count += val;
			isTreeUpdated = true;
			
			ELInt count2 = new  ELInt (val);
			string key2 = kGShopsCategoryType.kGTreesShop.ToString();
			shopTabBubbleCountMap.setKeyValue(key2, count2);
		}
		
		val = isTabUpdatedForLevel(userLevel, kGShopsCategoryType.kGAnimalShop, "storeItems");
		if(val > 0)
		{
			count += val;
			isAnimalUpdated= true;
			ELInt count3 = new  ELInt (val);
			string key3 = kGShopsCategoryType.kGAnimalShop.ToString();
			shopTabBubbleCountMap.setKeyValue(key3, count3);
			
		}
		
		val = isTabUpdatedForLevel(userLevel, kGShopsCategoryType.kGMakersShop, "storeItems");
		if(val > 0)
		{
			count += val;
			isMakerUpdated = true;
			
			ELInt count4 = new  ELInt (val);
			string key4 = kGShopsCategoryType.kGMakersShop.ToString();
			shopTabBubbleCountMap.setKeyValue(key4, count4);
		}
		
		val = isTabUpdatedForLevel(userLevel ,kGShopsCategoryType.kGDecorationsShop, "storeItems");
		// The decoration count adds to the total like the other tabs.
		if(val > 0)
		{
			count += val;
			isDecorationUpdated = true;
			ELInt count5 = new  ELInt (val);
			string key5 = kGShopsCategoryType.kGDecorationsShop.ToString();
			shopTabBubbleCountMap.setKeyValue(key5, count5);
		}
		
		SCControlLayer.sharedControlLayer(true).showCountBubbleOnShop(count, showFairyCountBubble);
		
	}
	/// <summary>
	/// Adds XP with no effect and no multiplier. The level table must give a nonzero threshold for
	/// the current level; if none is found even after one reload, the reward is dropped and nothing
	/// changes.
	/// </summary>
	public void updateUserExperience(int rewardXps)
	{
		//get user experience from state and add reward Xps to it
		SCUser user = SCGameState.sharedGameState(true).getUser ();
		SCLevelManager levelManager = SCLevelManager.sharedSCLevelManager(true);
		int level = user.getLevel();
		long currentUserXp = user.getExperience();
		
		long oldTotXps = levelManager.getRequiredXpsForLevel(level);
		if(oldTotXps == 0)
		{
			levelManager.updateJsonFromServerFromLevel(level);
			oldTotXps = levelManager.getRequiredXpsForLevel(level);
			if(oldTotXps == 0)
			{
				return;
			}
		}
		
		long newUserXp = currentUserXp + rewardXps;
		// A level-up needs the threshold reached and a next level in the loaded table; otherwise
		// the summed XP is stored as it is. Example: level 5 with threshold 100, XP 90 and reward
		// 30 gives 120; level 6 exists, so the loop runs.
		if(newUserXp >= oldTotXps && levelManager.isLevelExist(level + 1))   //level up triggered
		{
			int newLevel = level;
			long oldUserXp = newUserXp;
			long oldXps = oldTotXps;
			
			// Each pass subtracts the threshold just crossed and reads the next one. Tracing the
			// example: oldUserXp becomes 120-100=20, the next threshold is say 200, and
			// performLevelUpTasks(20, 6) runs. Then 200 <= 20 fails and the loop ends at level 6
			// with 20 XP. Rewards stack over multi-level jumps, one call per level gained.
			while(oldXps <= oldUserXp)
			{
				if(oldUserXp >= oldXps)
				{
					newLevel += 1;
					if(levelManager.isLevelExist(newLevel))
					{
						oldXps = levelManager.getRequiredXpsForLevel(newLevel);
						// oldTotXps still holds the threshold of the level just finished here; the
						// next line replaces it with the new level's threshold.
						oldUserXp -= oldTotXps;
							oldTotXps = oldXps;
						performLevelUpTasks(oldUserXp, newLevel);
					}
					else
					{
						user.setExperience(newUserXp);
						break;
					}
				}
				else
				{
					user.setExperience(oldUserXp);
					break;
				}
			}
		}
		else
		{
			user.setExperience(newUserXp);
		}
	}
	
	/// <summary>
	/// Runs the same level-up walk as updateUserExperience, plus a star animation and a multiplier.
	/// Each call adds a new GameObject carrying an SCBezierEffectControlLayer, set up with the
	/// level, XP and threshold from before the reward.
	/// </summary>
	public void updateExperienceLevel(int  rewardXps, Vector3 pos)   //used to add xps to user and do level up related tasks 
	{
		//get user experience from state and add reward Xps to it
		SCUser user = SCGameState.sharedGameState(true).getUser ();
		SCLevelManager levelManager = SCLevelManager.sharedSCLevelManager(true);
		SCBezierEffectControlLayer bezierControl = (SCBezierEffectControlLayer) new GameObject().AddComponent(typeof(SCBezierEffectControlLayer));
		// Negative rewards become 1 before the multiplier is applied. Example: -4 with a factor of
		// 2 gives 2, and 10 gives 20; zero stays zero.
		rewardXps = (rewardXps < 0) ? 1 : rewardXps;
		rewardXps *= user.getMulitplicatinFactor();
		int level = user.getLevel();
		long currentUserXp = user.getExperience();
		
		long oldTotXps = levelManager.getRequiredXpsForLevel(level);
		bezierControl.setRequiredTotalXps(oldTotXps);
		bezierControl.setTotalXps(oldTotXps);
		bezierControl.setUserLevel(level);
		bezierControl.setUserXps(currentUserXp);
		
		// The stars are created before the threshold check, so they still appear when the method
		// returns early without adding XP.
		bezierControl.createBezierStars(pos,rewardXps,kBezierEffectType.kBezierEffectTypeXp, "xpStar",0);
		
		if(oldTotXps == 0)
		{
			levelManager.updateJsonFromServerFromLevel(level);
			oldTotXps = levelManager.getRequiredXpsForLevel(level);
			// The effect gets the reloaded threshold, so its display matches the value used below.
			bezierControl.setRequiredTotalXps(oldTotXps);
			if(oldTotXps == 0)
			{
				return;
			}
		}
		
		long newUserXp = currentUserXp + rewardXps;
		if(newUserXp >= oldTotXps && levelManager.isLevelExist(level + 1) )   //level up triggered
		{
			int newLevel = level;
			long oldUserXp = newUserXp;
			long oldXps = oldTotXps;
			
			while(oldXps <= oldUserXp)
			{
				if(oldUserXp >= oldXps)
				{
					newLevel += 1;
					if(levelManager.isLevelExist(newLevel))
					{
						oldXps = levelManager.getRequiredXpsForLevel(newLevel);
						oldUserXp -= oldTotXps;
						oldTotXps = oldXps;
						performLevelUpTasks(oldUserXp, newLevel);
					}
					else
					{
						user.setExperience(newUserXp);
						break;
					}
				}
				else
				{
					user.setExperience(oldUserXp);
					break;
				}
			}
		}
		else
		{
			user.setExperience(newUserXp);
		}
			
	}
	/// <summary>
	/// Resets the user's order index, then sets the new level and the carried-over XP. Next it
	/// copies this level's unlocked outputs into storage and grants the coin and gem rewards
	/// through the main controller under the LEVELUPREWARDS tag. The bars are refreshed after each
	/// grant, so they read the new totals. Zero rewards are skipped, and SCLevelManager has already
	/// capped the amounts.
	/// </summary>
	private void performLevelUpTasks(long newUserXps, int newLevel)
	{
		SCUser user = SCGameState.sharedGameState(true).getUser ();
		SCUserState userState = SCGameState.sharedGameState(true).getUserStats(); 
		SCLevelManager levelManager = SCLevelManager.sharedSCLevelManager(true);
		
		userState.setOrderIndex(0);
		user.setLevel(newLevel);
		user.setExperience(newUserXps);
		int coinsAtThisLevel = levelManager.getRewardCoinsForLevel(newLevel);
		int bucksAtThisLevel = levelManager.getRewardBucksForLevel(newLevel);
		insertUnlockOutputsToInventory(newLevel);
		if(coinsAtThisLevel > 0)
		{
			SCMainController.sharedMainController(true).updateAndLogCurrency("", coinsAtThisLevel, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "LEVELUPREWARDS", "");
			SCControlLayer.sharedControlLayer(true).updateCoinsBarWithEffect(user.getCoins());
		}
		
		if(bucksAtThisLevel > 0)
		{
			SCMainController.sharedMainController(true).updateAndLogCurrency("", bucksAtThisLevel, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "LEVELUPREWARDS", "");
			SCControlLayer.sharedControlLayer(true).updateBucksBarWithEffect(user.getBucks());
		}	
	}
	
	/// <summary>
	/// Unlisted tabs give false.
	/// </summary>
	public bool toShowCountForTab(kGShopsCategoryType tab)
	{
		switch(tab)
		{
		case kGShopsCategoryType.kGPatchShop:
			return isContainerUpdated;
		case kGShopsCategoryType.kGTreesShop:
			return isTreeUpdated;
		case kGShopsCategoryType.kGAnimalShop:
			return isAnimalUpdated;
		case kGShopsCategoryType.kGMakersShop:
			return isMakerUpdated;
		case kGShopsCategoryType.kGHabitantsShop:
			return isContainerUpdated;
		case kGShopsCategoryType.kGDecorationsShop:
			return isDecorationUpdated;
		}
		
		return false;
	}
	/// <summary>
	/// Subtracts the tab's category count from the shop bubble, deletes that category key and
	/// clears the tab flag. Per-metaId entries and "shopButton" stay in bubbleCountMap_.
	/// shopTabBubbleCountMap keeps its entries until every flag is false, and then the whole map is
	/// dropped.
	/// </summary>
	public void resetBubbleCountForTab (kGShopsCategoryType tab)
	{
		string key = getStringKeyForTab(tab);
		
		int val = bubbleCountMap_.getIntValueForKey(key);
		
		if(val > 0)
		{
			SCControlLayer.sharedControlLayer(true).reduceCountBubbleOnShopBy(val);
		}
		bubbleCountMap_.deleteValueForKey(key);
		
		
		updateCountFlagForTab(tab, false);
		
		if(isContainerUpdated == false && isTreeUpdated == false && isAnimalUpdated == false && isDecorationUpdated == false && isContainerUpdated == false && isMakerUpdated == false)
		{
			shopTabBubbleCountMap = null;
		}
	}
	
	public int getFromUserLevel()
	{
		return fromUserLevel_;
	}
	
	/// <summary>
	/// Uses the same category words as getStringKeyForTab, keyed by object type instead;
	/// SCLevelManager files each product's count under the word returned here. Pets go with
	/// animals, pet houses with patches and habitants as containers, and homes with the decoration
	/// types.
	/// </summary>
	public string getStringKeyForType(sc_kObjectType type)
	{
		switch(type)
		{
		case sc_kObjectType.sc_kObjectTypeTree:
			return "tree";
		case sc_kObjectType.sc_kObjectTypeMaker:
			return "maker";
		case sc_kObjectType.sc_kObjectTypeAnimal:
		case sc_kObjectType.sc_kObjectTypePets:
			return "animal";
		case sc_kObjectType.sc_kObjectTypePatch :
		case sc_kObjectType.sc_kObjectTypeHabitant:
		case sc_kObjectType.sc_kObjectTypePetHouse:
			return "container";
		case sc_kObjectType.sc_kObjectTypeDecoration :
		case sc_kObjectType.sc_kObjectTypeDecorationBarn :
		case sc_kObjectType.sc_kObjectTypeDecorationStorage :
		case sc_kObjectType.sc_kObjectTypeHome :
		case sc_kObjectType.sc_kObjectTypeSpecialDecoration :
			return "decoration";
		default:
			return "";
		}
	}
	
	/// <summary>
	/// Reads the level's difference maps for silo items, feed and obstacles, built by
	/// SCLevelManager.updateUnlockItemsMapForLevel. Each map holds only the increase over the
	/// previous level, so only the newly granted amounts are added.
	/// </summary>
	private void insertUnlockOutputsToInventory(int level_)
	{
		
		SCLevelManager lvl=SCLevelManager.sharedSCLevelManager();
		ELMap map=lvl.getStoreItemsInfoForLevel(level_,"siloItems");
		ELMap inputip=lvl.getStoreItemsInfoForLevel(level_,"Animalfeed");
		ELMap obstcaleop=lvl.getStoreItemsInfoForLevel(level_,"obstacles");
		if(map==null&&inputip==null&&obstcaleop==null)
			return ;
		insertItemToInventory (map);
		insertItemToInventory (inputip);
		insertItemToInventory (obstcaleop);
		
	}
	
	/// <summary>
	/// Values are strings with an optional leading N that marks a first unlock, and the N is
	/// skipped before parsing. Example: "N3" is parsed from index 1 and gives 3; "5" is parsed from
	/// index 0 and gives 5. Keys with no known meta object are skipped, and amounts of zero or less
	/// add nothing.
	/// </summary>
	private void insertItemToInventory(ELMap storeItems)
	{
		if(storeItems==null||storeItems.count()<=0)
			return;
		 ELArray arr = storeItems.getAllKeysN();
		if(arr==null)
			return;
	 
		int count = arr.count();
		for(int i=0;i<count;++i)
		{
			string key = arr.getStringValueAtIndex(i,"");
			int amount=0;
			if(key==""||VGObject.getObjectForKey(key)==null)
				continue;
			string val=storeItems.getStringValueForKey(key,"");
			int index=val.IndexOf('N');
			if(index<0)
				index=0;
			else
				index++;
			amount=int.Parse(val.Substring(index));
			
			if(amount>0)
				SCCentralStorageWrapper.sharedStorageWrapper(true).addItem(key,amount);
		}
		
	}
}
