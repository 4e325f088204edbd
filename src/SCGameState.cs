/*
 * Holds the game's shared session state as one lazily created instance: the current user, the game
 * mode, consumable counters and one instance of each feature manager, handed out through getters.
 * The constructor calls Initialize, which creates most of the managers. initializeManagers adds
 * the farm manager, the tree revival manager and the neighbor user, so these exist only after
 * loadGameStateFromServer has been given a response. That method feeds each section of the
 * response's data map to the matching manager and stops at the first section that fails to load.
 * Posting is passed on to the static SCGameStateHandler instance when one exists, and a fixing
 * flag set here makes that handler skip its saves.
 */
using UnityEngine;

public class SCGameState {
    /// <summary>
    /// Sets the mode to normal, sets both consumed counters to zero and assigns a fresh instance to
    /// every manager it creates, so any state held by earlier managers is dropped. The farm
    /// manager, tree revival manager and neighbor user are not created here and stay null on a new
    /// instance until initializeManagers runs.
    /// </summary>
    public void Initialize() {
        gameMode_       = sc_kGameMode.sc_kGameModeNormal;
        consumedAxeCount_ = 0;
        consumedDynamiteCount_    = 0;
        user_           = new SCUser();
        userState_      = new SCUserState();
        inventoryManager_   = new SCInventoryManager();
        popUpManager_   = new SCPopUpManager();
        truckOrderManager_ = new SCTruckOrderManager();
        makerOperationManager_ = new SCMakerOperationManager();
        makerOutputManager_ = new SCMakerOutputManager();
        tutorialManager = new SCTutorialManager();
        animalManager_ = new SCAnimalManager();
        questManager_ = new SCQuestManager();
        decorationItemSaleManager_= new SCDecorationItemSaleManager();
        customOfferManager_ =  new SCCustomOfferManager();
        petManager_ = new SCPetManager();
        petBowlManager_ = new SCPetBowlManager();
        rateUsManager_ = new SCRateUsManager();
        newsPanelManager_ = new SCNewsPanelManager();
		moleMineManager_ = new SCMoleMineManager ();
        DockManager = new SCDockManager();
        trainOrderManager_ = new SCTrainOrderManager();
        trainOrderJsonManager_ = new SCTrainOrderJsonManager();
        npcVisitorManager_ = new SCNpcVisitorManager();
        dailyLoginManager_ = new SCDailyLoginManager();
        starterPackManager_ = new SCStarterPackManager();
        multiplicationManager_ = new SCMultiplierPkgManager();
    }    

    public SCGameState()
    {
        Initialize();
    }

    /// <summary>
    /// Undoes one stopPosting call. The counter is clamped so that extra resumes never leave it
    /// below zero: 1 becomes 0, and a further call takes 0 to -1 and then back to 0.
    /// </summary>
    public void resumePosting() {
        pauseCounter_--;
        pauseCounter_ = pauseCounter_ <= 0 ? 0 : pauseCounter_;
    }

	public SCMoleMineManager getMoleMineManager()
	{
		return moleMineManager_;
	}

    public SCDockManager GetDockManager()
    {
        return DockManager;
    }
    /// <summary>
    /// Prefers the static instance that the handler registers in its Awake. Only when none is
    /// registered does it create a private handler, cache it in the gameStateHanlder_ field and
    /// return that.
    /// </summary>
    public SCGameStateHandler getGameStateHandler() {
        if(SCGameStateHandler.gameStateHanlder_ != null)
            return SCGameStateHandler.gameStateHanlder_;
        if(gameStateHanlder_ == null)
            gameStateHanlder_ = new SCGameStateHandler();
        return gameStateHanlder_;
    }

    public SCQuestManager getQuestManager() {
        return questManager_;
    }

    public SCInventoryManager getInventoryManager() {
        return inventoryManager_;
    }
    
    public SCRateUsManager getRateUsManager()
    {
        return rateUsManager_;
    }
    /// <summary>
    /// Builds a new object id from the chosen user: its id, an underscore, the current object max
    /// id, and then the current tick count cast to int, appended with no separator. Each call that
    /// finds a user raises that user's max id by one. For example, user id "u" with max id 5 gives
    /// "u_5" followed by the tick digits and leaves the max id at 6. The neighbor user is only
    /// created by initializeManagers, so before a load the neighbor branch returns an empty string.
    /// </summary>
    public string getClientId(bool forNeighbourUser) {
        SCUser user;
        if(forNeighbourUser) {
            user = neighborUser_;
        } else {
            user = user_;
        }
        
        if(user != null) {
            int randNumber = user.getObjectMaxId();
            user.setObjectMaxId(randNumber + 1);

            return user.getUserId() + "_" + randNumber + (int)System.DateTime.Now.Ticks;
        }
        return "";
    }
    public void stopPosting() {
        // Each call adds one pause. It pairs with resumePosting, and loadGameStateFromServer
        // resets the count to zero.
        pauseCounter_++;
    }

    /// <summary>
    /// Creates the instance on first use. Passing false only checks for it and returns null if no
    /// instance has been created yet.
    /// </summary>
    public static SCGameState sharedGameState(bool createInstanceIfNull=true) {
        if(createInstanceIfNull == true && shared_instance == null) {
            shared_instance = new SCGameState();
        }
        return shared_instance;
    }

    public SCUser getNeighborUser( ) {
        return null;
    }

    public SCNpcVisitorManager getNPCVisitorManager() {
        return npcVisitorManager_;
    }
    public SCFarmManager getFarmManager() {
        return farmManager_;
    }
    public int getIsFollowing() {
        return 0;
    }
    public SCPetBowlManager getPetBowlManager() {
        return petBowlManager_;
    }
    public SCPetManager getPetManager() {
        return petManager_;
    }
    public SCTrainOrderJsonManager getTrainOrdersJsonManager() {
        return trainOrderJsonManager_;
    }

    public SCUser getUser() {
        return user_;
    }
    public SCTrainOrderManager getTrainOrdersManager() {
        return trainOrderManager_;
    }
    public SCTruckOrderManager getOrdersManager() {
        return truckOrderManager_;
    }
    public void stopPostMechanism() {
    }

	/// <summary>
	/// Once this flag is set, the handler's postGameState returns early without saving, and no
	/// method in this class clears the flag. The method also stores "NO" under the TreeUpdated
	/// player preference.
	/// </summary>
	public void SetFixingState()
	{
		fixingStateFlag = true;
		PlayerPrefs.SetString ("TreeUpdated", "NO");
	}

	public bool FixingState()
	{
		return fixingStateFlag;
	}

    public bool isPostingDisabled() {
        return false;
    }

    public SCUserState getUserStats() {
        return userState_;
    }

    public sc_kGameMode getGameMode() {
        return gameMode_;
    }

    /// <summary>
    /// Does nothing when no handler has registered itself, so a call made before the handler's
    /// Awake starts no scheduler.
    /// </summary>
    public void startPostMechanism() {
        if(SCGameStateHandler.gameStateHanlder_ != null) {
            SCGameStateHandler.gameStateHanlder_.startPostMechanism();
        }
    }

    /// <summary>
    /// When no handler is registered it reports None, not an in-progress or cannot-post state.
    /// </summary>
    public sc_kPostDataStatus getPostDataStatus() {
        if(SCGameStateHandler.gameStateHanlder_ != null) {
            return SCGameStateHandler.gameStateHanlder_.getPostDataStatus();
        }
        return sc_kPostDataStatus.sc_kPostDataStatusNone;
    }

    /// <summary>
    /// Creates only the objects that are still null, so managers already built by Initialize or by
    /// an earlier load keep their state across reloads. This is the only place where the farm
    /// manager, the tree revival manager and the neighbor user are created, so their getters return
    /// null until a load with a non-null response reaches this point.
    /// </summary>
    private void initializeManagers() {
        if(neighborUser_ == null)
            neighborUser_ = new SCUser();
        
        if(farmManager_ == null)
            farmManager_ = new SCFarmManager();
        
        if(decorationItemSaleManager_ == null)
            decorationItemSaleManager_ = new SCDecorationItemSaleManager();

        if(treeRevivalManager_ == null)
            treeRevivalManager_ = new SCTreeRevivalManager();

        if(trainOrderManager_ == null)
            trainOrderManager_ = new SCTrainOrderManager();

        if(starterPackManager_ == null)
            starterPackManager_ = new SCStarterPackManager();

        if(multiplicationManager_ == null)
            multiplicationManager_ = new SCMultiplierPkgManager();

    }
    
    public void setUserGainXpsOnNeighbour(long xps) {
    }
    public void setUserLevelBeforeVisitNeighbour(int level) {
        
    }

    public SCTreeRevivalManager getTreeRevivalManager() {
        return treeRevivalManager_;
    }
    
    public SCPopUpManager getPopUpManager() {
        return popUpManager_;
    }

    public bool canRemoveCurrentPopUp()
    {
        return popUpStack.getHead().canBeRemoved();
    }

    public SCMakerOperationManager getMakerOperationManager() {
        return makerOperationManager_;
    }

    public SCTutorialManager getTutorialManager()
    {
        return tutorialManager;
    }

    public SCNewsPanelManager getNewsPanelmanager(){
        return newsPanelManager_;
    }

    public SCMakerOutputManager getMakerOutputManager() {
        return makerOutputManager_;
    }

    public SCTruckOrderManager getTruckOrderManager() {
        return truckOrderManager_;
    }
    public SCAnimalManager getAnimalManager() {
        return animalManager_;
    }

    public int getConsumedAxeCount() {
        return consumedAxeCount_;
    }
    public int getConsumedDynamiteCount() {
        return consumedDynamiteCount_;
    }

    /// <summary>
    /// A negative count is stored as zero, so -3 becomes 0; any other value is kept as given.
    /// </summary>
    public void setConsumedAxeCount(int newCount) {
        if(newCount < 0) {
            consumedAxeCount_ = 0;
        } else {
            consumedAxeCount_ = newCount;
        }
    }
    /// <summary>
    /// Uses the same clamp as the axe counter.
    /// </summary>
    public void setConsumedDynamiteCount(int newCount) {
        if(newCount < 0) {
            consumedDynamiteCount_ = 0;
        } else {
            consumedDynamiteCount_ = newCount;
        }
    }

    public SCMultiplierPkgManager getMultiplicationOfferManager() {
        return multiplicationManager_;
    }

    public SCSponsorPayOffersManager getSponsorPayManager() {
        return sponsorPayManager_;
    }

    public SCStarterPackManager getStarterPackManager() {
        return starterPackManager_;
    }

    public SCDailyLoginManager getDailyLoginManager() {
        return dailyLoginManager_;
    }

    public SCOfferPackManager getOfferPackManager() {
        return offerPackManager_;
    }
     public SCCustomOfferManager getCustomOfferManager()
    {
        return customOfferManager_;
    }

    /// <summary>
    /// Logs and returns false when the response, its data map or its user map is missing, or when
    /// any section that is present fails to load. Sections loaded before a failure stay loaded.
    /// Most absent sections are simply skipped. In visiting-neighbor mode only the checks and the
    /// manager creation run, and the method returns true without loading any section.
    /// </summary>
    public bool loadGameStateFromServer(ELMap responseMap) {
        
        if(responseMap == null) {
            UnityEngine.Debug.LogError("Responce Map Not Parsed");
            return false;
        }
        // A fresh load clears any outstanding stopPosting pauses, even if the data map check below
        // then fails.
        pauseCounter_ = 0;
        initializeManagers();
        ELMap dataMap = (ELMap)responseMap.getValueForKey("data");
        if(dataMap == null) {
            UnityEngine.Debug.LogError("data Not Parsed"); 
            return false;
        }
        
        ELMap userMap = (ELMap)dataMap.getValueForKey("user");
        if(userMap == null) {
            UnityEngine.Debug.LogError("user Not Parsed"); 
            return false;
        }

        if(gameMode_ != sc_kGameMode.sc_kGameModeVisitingNeighbor) {
            user_.loadFromServerMap(userMap);

            ELMap starterPackMap = (ELMap)dataMap.getValueForKey("starter_pack_model");
            if(starterPackMap != null)
            {
                starterPackManager_.loadStarterPackModelFromServer(starterPackMap);
            }

            ELMap mulitplierPackMap = (ELMap)dataMap.getValueForKey("muliplier_pack");
            if(mulitplierPackMap != null)
            {
                multiplicationManager_.loadMultiPackModelFromServer(mulitplierPackMap);
            }

            // Unlike the other sections, this value is passed on even when the key is absent, so
            // the custom offer manager receives null in that case.
            customOfferManager_.loadModelFromServer((ELMap)dataMap.getValueForKey(Constants.KEY_MEGA_SALE_PACK));

            if(gameMode_ != sc_kGameMode.sc_kGameModeVisitingNeighbor) {

                // Barn and silo storage are emptied before they are refilled, so a response
                // without barn_items or silo_items leaves them empty instead of keeping their old
                // contents.
                SCBarnManager.sharedBarnManager(true).emptyStorage();
                SCStorageManager.sharedStorageManager(true).emptyStorage();
                
                ELArray barnItemsArr = (ELArray)dataMap.getValueForKey("barn_items");
                if(barnItemsArr != null && SCBarnManager.sharedBarnManager(true).loadFromServer(barnItemsArr) == false) {
                    UnityEngine.Debug.LogError("barn_items Not Parsed"); 
                    return false;
                }

                ELArray silosItemsArr = (ELArray)dataMap.getValueForKey("silo_items");
                if(silosItemsArr != null && SCStorageManager.sharedStorageManager(true).loadFromServer(silosItemsArr) == false) {
                    UnityEngine.Debug.LogError("silo_items Not Parsed"); 
                    return false;
                }

                ELMap peddlerMap = (ELMap)dataMap.getValueForKey("peddler");
                if(peddlerMap != null && !SCPeddlerManager.getInstance().loadPeddlerFromServer(peddlerMap))
                {
                    UnityEngine.Debug.LogError("peddler Not Parsed"); 
                    return false;
                }
            }
            
            // User info, train, truck orders and inventory load only in normal mode; any other
            // mode that is not visiting-neighbor skips them.
            if(gameMode_ == sc_kGameMode.sc_kGameModeNormal) {

                ELMap infoMap = (ELMap)dataMap.getValueForKey("user_info");
                if(infoMap != null) {
                    userState_.loadFromServerMap(infoMap);
                } else {
                    // When user_info is missing, the user state still receives a map, an empty
                    // one, so its load runs on every normal-mode load.
                    infoMap = new ELMap();
                    userState_.loadFromServerMap(infoMap);
                }
               
                ELMap trainDataMap = (ELMap)dataMap.getValueForKey("train");
                if(trainDataMap != null && trainOrderManager_.populateTrainModel(trainDataMap) == false) {
                    UnityEngine.Debug.LogError("train Not Parsed");
                    return false;
                }
                ELArray trainOrdersArr = (ELArray)dataMap.getValueForKey("train_orders");
                if(trainOrdersArr != null && trainOrderManager_.populateTrainOrders(trainOrdersArr) == false) {
                    UnityEngine.Debug.LogError("train_orders Not Parsed");
                    return false;
                }
                ELArray ordersArr = (ELArray)dataMap.getValueForKey("orders");
                if(ordersArr != null && truckOrderManager_.loadArrayFromServer(ordersArr, false) == false) {
                    UnityEngine.Debug.LogError("orders Not Parsed"); 
                    return false;
                }
                ELMap truckMap = (ELMap)dataMap.getValueForKey("truck");
                if(truckMap != null && truckOrderManager_.populateTruckOrder(truckMap) == false) {
                    UnityEngine.Debug.LogError("truck Not Parsed"); 
                    return false;
                }
                ELArray inventoryArr = (ELArray)dataMap.getValueForKey("inventory");
                if(inventoryArr != null && inventoryManager_.loadFromServer(inventoryArr) == false) {
                    UnityEngine.Debug.LogError("inventory Not Parsed"); 
                    return false;
                }
            }

            {
                // When achievements are absent, the quest manager builds its sorted list without
                // server data instead of the section being skipped.
                ELArray allQuestsArr = (ELArray)dataMap.getValueForKey(GConstants.kG_KEY_ACHIEVEMENTS);
                if(allQuestsArr != null) {
                    if(questManager_.loadFromServer(allQuestsArr) == false) {
                        UnityEngine.Debug.LogError("achievements Not Parsed");
                        return false;
                    }
                } else {
                    questManager_.populateSortedVGItems();
                }
            }

            {
                ELArray petsItemsArr = (ELArray)dataMap.getValueForKey("pet");
                if(petsItemsArr != null && petManager_.loadPetsArrayFromServer(petsItemsArr) == false) {
                    UnityEngine.Debug.LogError("pet Not Parsed"); 
                    return false;
                }
            }

            {
                ELArray petBowlItemsArr = (ELArray)dataMap.getValueForKey("pet_house_bowl");
                if(petBowlItemsArr != null && petBowlManager_.loadPetsBowlsArrayFromServer(petBowlItemsArr) == false) {
                    UnityEngine.Debug.LogError("pet_house_bowl Not Parsed"); 
                    return false;
                }
            }

            {
                ELArray animalItemsArr = (ELArray)dataMap.getValueForKey(GConstants.kG_KEY_ANIMALS);
                if(animalItemsArr != null && animalManager_.loadAnimalsArrayFromServer(animalItemsArr) == false) {
                    UnityEngine.Debug.LogError( GConstants.kG_KEY_ANIMALS + " Not Parsed"); 
                    return false;
                }
            }

            {
                ELArray makerOperationsItemsArr = (ELArray)dataMap.getValueForKey(GConstants.kG_KEY_MAKER_OPERATIONS);
                if(makerOperationsItemsArr != null && makerOperationManager_.loadArrayFromServer(makerOperationsItemsArr) == false) {
                    UnityEngine.Debug.LogError(GConstants.kG_KEY_MAKER_OPERATIONS + " Not Parsed"); 
                    return false;
                }
            }
            
            {
                ELArray makerOutputItemsArr = (ELArray)dataMap.getValueForKey(GConstants.kG_KEY_MAKER_OUTPUTS);
                if(makerOutputItemsArr != null && makerOutputManager_.loadArrayFromServer(makerOutputItemsArr) == false) {
                    UnityEngine.Debug.LogError(GConstants.kG_KEY_MAKER_OUTPUTS + " Not Parsed"); 
                    return false;
                }
            }
            
            {
                // Grid objects go to farmManager_, which exists at this point because
                // initializeManagers ran near the start of this method.
                ELMap farmGridObjectsMap = (ELMap)dataMap.getValueForKey(GConstants.kG_KEY_GRID_OBJECTS);
                if(farmGridObjectsMap != null && farmManager_.loadGridObjectsFromServer(farmGridObjectsMap) == false) {
                    UnityEngine.Debug.LogError(GConstants.kG_KEY_GRID_OBJECTS + " Not Parsed"); 
                    return false;
                } 
            }
            
            ELArray visitorsArr = (ELArray)dataMap.getValueForKey("npc_visitors");
            if(visitorsArr != null && npcVisitorManager_.loadArrayFromServer(visitorsArr) == false) {
                UnityEngine.Debug.LogError(GConstants.kG_KEY_NPC_VISITORS + " Not Parsed"); 
                return false;
            }

            if(gameMode_ != sc_kGameMode.sc_kGameModeVisitingNeighbor) {
                ELArray gameMsgs = (ELArray)dataMap.getValueForKey("game_messages");
            }
        }

        return true;
    }

    //  Variables
    private SCUser user_;
    private SCUserState userState_;
    /// <summary>
    /// Initialize sets this to normal, and nothing in this class changes it afterwards, yet the
    /// loading branches all depend on it.
    /// </summary>
    private sc_kGameMode gameMode_;

    private SCAnimalManager animalManager_;

    /// <summary>
    /// Initialize sets both counters to zero, and their setters keep them non-negative.
    /// </summary>
    private int consumedAxeCount_;
    private int consumedDynamiteCount_;
    
    private SCInventoryManager inventoryManager_;
    private SCMakerOperationManager makerOperationManager_;
    private SCMakerOutputManager makerOutputManager_;
    private SCDecorationItemSaleManager decorationItemSaleManager_;

	private SCPopUpContainer popUpStack;
    private SCPopUpManager popUpManager_;
    private SCTutorialManager tutorialManager;
    private SCTruckOrderManager truckOrderManager_;

    private SCNewsPanelManager newsPanelManager_;
    /// <summary>
    /// Counts outstanding stopPosting calls; resumePosting never leaves it below zero.
    /// </summary>
    private int pauseCounter_;

    private string json_;

    private bool neighbourLiked = false;
    private SCUser neighborUser_;
    
    /// <summary>
    /// Holds the single instance returned by sharedGameState.
    /// </summary>
    private static SCGameState shared_instance = null;
    
    private int friendNeighborIndex_;

    private ELMap postData_;

    private bool socialPostInProgress_ = false;
    private int isLiked_ = 0;
    private int following_ = 0;
    private int followCount_ = 0;

    private ELMap inventoryMap_;

    private SCQuestManager questManager_;

    private Coroutine scheduler_;

    private SCPetBowlManager petBowlManager_;
    private SCFarmManager farmManager_;
    private SCPetManager petManager_;
    /// <summary>
    /// Holds the handler that getGameStateHandler creates when no static one is registered. It is
    /// separate from the static field of the same name on SCGameStateHandler.
    /// </summary>
    public SCGameStateHandler gameStateHanlder_;
	private SCMoleMineManager moleMineManager_;
    private SCDockManager DockManager;
    private SCTreeRevivalManager treeRevivalManager_;
    private SCMultiplierPkgManager multiplicationManager_;

    private SCSponsorPayOffersManager sponsorPayManager_;
    private SCOfferPackManager offerPackManager_;
    private SCDailyLoginManager dailyLoginManager_;
    private SCCustomOfferManager customOfferManager_;
    private SCStarterPackManager starterPackManager_;
    private SCRateUsManager rateUsManager_;
    private SCTrainOrderManager trainOrderManager_;
    private SCTrainOrderJsonManager trainOrderJsonManager_;
    private SCNpcVisitorManager npcVisitorManager_;

    /// <summary>
    /// Set by SetFixingState and read through FixingState.
    /// </summary>
    private bool fixingStateFlag = false;
}
