/*
 * Runs the harbour dock's life cycle: it loads or creates an SCDockModel, places the dock on the
 * grid, handles the paid repair, and handles timed processing runs that turn hook and bait items
 * into rewards. Taps enter through handleTouchOnDock, which branches first on the repair status
 * and then on the dock state (free, processing or completed). startProcessing moves the dock to
 * processing, checkRemainingProcessTime and speedUpCurrentProcess move it to completed, and
 * awardUserWithDockOutputProduct moves it back to free. Each state change is queued on
 * SCDeltaManager, and larger updates are wrapped in stopPosting/resumePosting calls.
 */
using System;
using System.Collections;
using UnityEngine;

public class SCDockManager
{
    /// <summary>
    /// Rebuilt from scratch on every getRepairTimerMap call; it holds only the latest timer
    /// description.
    /// </summary>
    private ELMap DockRepairStatsMap_;

    public SCDockManager()
    {
        modelObject_ = null;
    }

    /// <summary>
    /// Adds and shows the repair pop-up before asking it to refresh its UI state, then re-enables
    /// every control menu button.
    /// </summary>
    public void openTrainRepairPopUp()
    {
        SCPopUpManager popUpManager = SCGameState.sharedGameState().getPopUpManager();
        var popUpInstance = SCDockRepairPopUp.getInstance();
        popUpManager.addAndShowPopUp(popUpInstance);
        popUpInstance.updateUIStates();
        SCControlLayer.sharedControlLayer().controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableAllButtons);
    }

    /// <summary>
    /// Acts only once the repair has finished. It refreshes the dock sprites, plays the UI
    /// animation and sets the global Constants.IsDockReady flag.
    /// </summary>
    public void CheckDockImages()
    {
        if (modelObject_.getDockRepairStatus() == kGDockRepairModeType.kgTrainRepaired)
        {
            SCMainController.sharedMainController().sCDock.UpdateSprites();
            SCMainController.sharedMainController().sCUIDock.playAnimation();
            Constants.IsDockReady = true;
        }
    }

    /// <summary>
    /// The locked/free state worked out here is used only when no model exists yet; a model that is
    /// already loaded keeps its own state. If the unlock level is missing from the constants,
    /// getDockUnlockLevel returns -1, so every user level counts as unlocked.
    /// </summary>
    public void loadDock()
    {
        kDockState dockState = kDockState.kDockStateNone;

        int dockUnlockLevel = getDockUnlockLevel();

        int userCurrentLevel = SCGameState.sharedGameState().getUser().getLevel();

        sc_kGameMode gameplayMode = SCGameState.sharedGameState().getGameMode();

        if (userCurrentLevel >= dockUnlockLevel)
        {
            dockState = kDockState.kDockStateFree;
        }

        if (modelObject_ == null)
        {
            modelObject_ = new SCDockModel();
            modelObject_.setDockState(dockState);
        }
        else
        {
            dockState = modelObject_.getDockState();
        }

        // The model must exist before this call, because addDockToGrid reads its grid position.
        addDockToGrid();

        // A run that was still processing when the game loaded gets its timer resumed, or is
        // marked done if its wait time has already passed.
        if (dockState == kDockState.kDockStateProcessing)
        {
            checkRemainingProcessTime();
        }

        CheckDockImages();
    }

    /// <summary>
    /// Parses the server data only when no model exists yet; later calls leave the current model as
    /// it is. It returns true whether or not parsing succeeded.
    /// </summary>
    public bool loadModelFromServer(ELMap jsonMap)
    {
        if (modelObject_ == null)
        {
            modelObject_ = new SCDockModel();
            if (!modelObject_.populateDockModel(jsonMap))
            {
                SC.Log("loadModelFromServer -- Something went wrong and Model is not parsed");
            }
        }

        return true;
    }

    /// <summary>
    /// Reads the position from modelObject_, so this fails if the model is null.
    /// </summary>
    public void addDockToGrid()
    {
        Vector3 positionOnGrid = modelObject_.getPositionOnGrid();

        SCUIDock uiDock = SCMainController.sharedMainController().sCUIDock;

        uiDock.Initialize(modelObject_, positionOnGrid, 5041);
        uiDock.replaceImagewithCCbi(true);
    }

    /// <summary>
    /// Marks the run completed, so the next tap on the dock collects the rewards. The model is then
    /// queued for syncing.
    /// </summary>
    public void setdockOperationDone()
    {
        modelObject_.setDockState(kDockState.kDockStateCompleted);
        SCUIDock uiDock = SCMainController.sharedMainController().sCUIDock;
        if (uiDock)
        {
            uiDock.playAnimation();
        }
        SCDeltaManager.sharedDeltaManager().addObject(modelObject_, sc_kObjectType.sc_kObjectTypeDock);
    }

    /// <summary>
    /// Builds the maker record at grid cell (84, 42), the same cell that handleTouchOnDock later
    /// checks. The id and creation time both come from the current server time, and the state field
    /// is set to 3.
    /// </summary>
    private void Add_SeaFoodShop()
    {
        ELMap makerData = new ELMap();
        makerData.setKeyValue("cid", new ELString(VGGameLoader.sharedInstance().getServerTime().ToString()));
        makerData.setKeyValue("meta_id", new ELString("1_6_21"));
        makerData.setKeyValue("pos_x", new ELInt(84));
        makerData.setKeyValue("pos_y", new ELInt(42));
        makerData.setKeyValue("available_slots", new ELInt(2));
        makerData.setKeyValue("orientation", new ELInt(0));
        makerData.setKeyValue("started_at", new ELLong(0L));
        makerData.setKeyValue("created_at", new ELLong(VGGameLoader.sharedInstance().getServerTime()));
        makerData.setKeyValue("state", new ELInt(3));
        makerData.setKeyValue("boostUpStartTime", new ELLong(0L));
        makerData.setKeyValue("isBoostUpON", new ELBool(false));
        SCMaker maker = new SCMaker();
        maker.setObjectType(sc_kObjectType.sc_kObjectTypeMaker);
        maker.populate(makerData);
        // The main controller is given the shared object for the key and the grid position, not
        // the SCMaker instance built above.
        SCMainController.sharedMainController().AddSeaFood(VGObject.getObjectForKey("1_6_21"), sc_kObjectType.sc_kObjectTypeMaker, new Vector2(84, 42));
    }

    /// <summary>
    /// Moves the start time back by exactly one wait time, so startTime + wait equals the server
    /// time and every later check sees the run as finished. For example, with server time 5000 and
    /// a wait of 300, the start time becomes 4700.
    /// </summary>
    public void speedUpCurrentProcess()
    {
        long serverTime = VGGameLoader.sharedInstance().getServerTime();

        int WaitTime = getWaitTime(modelObject_.getDynamiteCount());

        long startTime = serverTime - WaitTime;
        modelObject_.setStartTime(startTime);

        SCMainController cmc = SCMainController.sharedMainController();
        if (cmc.sCUIDock != null)
        {
            SCDock moleDock = cmc.sCDock;
            if (moleDock)
            {
                // Cancels the countdown scheduled by checkRemainingProcessTime before the run is
                // marked done.
                moleDock.unScheduleDock(0);
            }
        }

        setdockOperationDone();
    }

    public void handleTouchOnDock(Vector3 pixelPoint)
    {
        SCMainController mainController = SCMainController.sharedMainController();

        Vector3 uiPos = mainController.sCUIDock.transform.position;
        // The bubble anchor sits 120 units above the dock, and the lock bubble below adds another
        // 750.
        uiPos = new Vector3(uiPos.x, uiPos.y + 120);
        // A dock marked disabled ignores every tap.
        if (mainController.sCDock.isDiabled)
        {
            return;
        }
        int Level = SCGameState.sharedGameState().getUser().getLevel();
        int unLockLevel = getDockUnlockLevel();
        string lockMessage = null;
        if (Level < unLockLevel)
        {
            lockMessage = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_DOCK_UNLOCK_BUBBLE_MESSAGE), unLockLevel);
            mainController.addBubbleLabel(lockMessage, uiPos + new Vector3(0, 750, 0), 0, 350);
            return;
        }

        // Repair status is checked before dock state, so while the dock is unrepaired or
        // repairing, taps never reach the processing flow.
        if (modelObject_.getDockRepairStatus() == kGDockRepairModeType.kgTrainReadyToRepair)
        {
            modelObject_.setDockRepairStatus(kGDockRepairModeType.kgTrainReadyToRepair);
            SCDeltaManager.sharedDeltaManager().addObject(modelObject_, sc_kObjectType.sc_kObjectTypeDock);
            openTrainRepairPopUp();
        }
        else if (modelObject_.getDockRepairStatus() == kGDockRepairModeType.kgTrainRepairing)
        {
            SCMainController.sharedMainController().createTimerWindow(sc_kObjectType.sc_kObjectTypeDock);
        }
        else
        {
            kDockState dockState = modelObject_.getDockState();

            if (dockState == kDockState.kDockStateFree)
            {
                // Checks the maker at the cell used by Add_SeaFoodShop. If a maker is there and
                // its state is not 3, the tap is ignored and the processing pop-up does not open.
                SCUIMaker objectAtModelPoint = (SCUIMaker)SCMainController.sharedMainController().getGridController().getUIObjectAtModelPoint(new GridPoint(84, 42));
                if (objectAtModelPoint && objectAtModelPoint.getState() != 3)
                {
                    return;
                }

                SCDockPopUp popUp = SCDockPopUp.getInstance();

                SC.Log("MoleDock handleTouchOnMoleDock");

                if (popUp != null)
                {
                    SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(popUp);
                }
            }
            else if (dockState == kDockState.kDockStateCompleted)
            {
                awardUserWithDockOutputProduct();
            }
            else if (dockState == kDockState.kDockStateProcessing)
            {
                long serverTime = VGGameLoader.sharedInstance().getServerTime();

                long startTime = modelObject_.getStartTime();

                int WaitTime = getWaitTime(modelObject_.getDynamiteCount());

                // Same finish test as checkRemainingProcessTime. If the timer has not fired yet, a
                // tap after the deadline ends the run here.
                if (startTime + WaitTime <= serverTime)
                {
                    SCGameState.sharedGameState().stopPosting();

                    setdockOperationDone();

                    SCGameState.sharedGameState().resumePosting();
                }
                else
                {
                    SoundManager.sharedSoundManager().playMineSelectEffect();

                    mainController.createAttributeWindow(pixelPoint);
                }
            }
        }
    }
    /// <summary>
    /// Records the server time at which the repair began; performDockRepairTask and
    /// getRepairTimerMap later read this start time.
    /// </summary>
    public void RepairDock()
    {
        modelObject_.setDockRepairStatus(kGDockRepairModeType.kgTrainRepairing);
        modelObject_.setDockRepairStartTime(VGGameLoader.sharedInstance().getServerTime());

        SCDeltaManager.sharedDeltaManager().addObject(modelObject_, sc_kObjectType.sc_kObjectTypeDock);
        SCAnalyticsManager.sharedSCAnalyticsManager().LogScreen("Dock_Unlocked");
    }

    /// <summary>
    /// Spends DockSpeedUpCost gems to finish the repair early; once its time is up it finishes
    /// free. Nothing changes if the gems cannot be paid.
    /// </summary>
    public void performDockRepairTask()
    {
        SCResourceChecker rCheck = new SCResourceChecker();
        int price = modelObject_.getDockRepairStartTime() + Constants.DockRepairTime > VGGameLoader.sharedInstance().getServerTime() ? Constants.DockSpeedUpCost : 0;

        // A price of 0 means the repair time has passed. The same purchase path then finishes the
        // repair without charging gems.
        if (rCheck.canPurchaseItemWithPrice(price, kGPremiumItemType.kItemGem, true))
        {
            SCMainController.sharedMainController().removeTimerWindow();
            rCheck.performPurchaseActionWithPrice("", price, kGPremiumItemType.kItemGem, "DockSpeedUpCost");

            modelObject_.setDockRepairStatus(kGDockRepairModeType.kgTrainRepaired);

            SCDeltaManager.sharedDeltaManager().addObject(modelObject_, sc_kObjectType.sc_kObjectTypeDock);

            CheckDockImages();
            // Once the repair is done, the maker is created and five items each of the hook and
            // bait keys are added to storage.
            Add_SeaFoodShop();
            SCCentralStorageWrapper.sharedStorageWrapper().addItem(SCGameConstants.sharedGameConstants().getHookKey(), 5, new Vector2(0, 0), true, 1.5f);
            SCCentralStorageWrapper.sharedStorageWrapper().addItem(SCGameConstants.sharedGameConstants().getBaitKey(), 5, new Vector2(0, 0), true, 1.5f);

            SCAnalyticsManager.sharedSCAnalyticsManager().LogScreen("Dock_Repaired");
        }
    }

    /// <summary>
    /// Runs only until the tutorial step is marked done. It closes the current pop-up only when the
    /// pop-up manager allows that.
    /// </summary>
    public void playTutorial()
    {
        SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
        if (!tutorialManager.isDone(kTutorialStep.kTutorialTrainOrderDone))
        {
            SCPopUpManager popUpManager = SCGameState.sharedGameState().getPopUpManager();
            if (popUpManager.shouldRemovePopUp() && popUpManager.canRemoveCurrentPopUp())
            {
                popUpManager.removeCurrentPopUp();
            }
            tutorialManager.setDone(kTutorialStep.kTutorialTrainOrderDone, 1f);
        }
    }

    /// <summary>
    /// Contains no yield except the early exit, so everything runs on the first MoveNext. Calls
    /// made while the dock is already processing, or while there is no model, do nothing.
    /// </summary>
    public IEnumerator startProcessing(string HookKey, string BaitKey, int itemCount)
    {
        if (modelObject_ == null || (modelObject_.getDockState() == kDockState.kDockStateProcessing))
        {
            yield break;
        }

        SCCustomProbabilyManager customProbabilityManager = new SCCustomProbabilyManager();

        double sumOfAllProbability = 0.0;

        ELMap itemPropMap = getOutPutItemsProbMapR(sumOfAllProbability);

        long serverStartTime = VGGameLoader.sharedInstance().getServerTime();

        SCGameState.sharedGameState().stopPosting();
        // Draws one reward per item. For each draw, the state, start time and dynamite count are
        // set again to the same values, and one reward entry is added through addRewardMeta.
        for (int i = 0; i < itemCount; i++)
        {

            ELMap updatedProbMap = customProbabilityManager.getUpdatedProbMapAccordingToUsedCountR(itemPropMap, kProbablityFeature.kProbablityFeatureMoleMine, sumOfAllProbability, false);
            // Falls back to the unadjusted map when the probability manager returns null.
            if (updatedProbMap == null)
            {
                updatedProbMap = itemPropMap;
            }

            if (updatedProbMap != null)
            {
                string item = GetRandomItem(updatedProbMap);
                // The drawn key is split at its last underscore. For a key such as "a_b_7", the
                // reward key is "a_b" and the count is 7.
                if ("" != item)
                {
                    customProbabilityManager.updateItemsProbablityUsedCount(kProbablityFeature.kProbablityFeatureMoleMine, item, 1);

                    string itemKeyName = truncateAndGetItemKey(item, "_");
                    int rewardCount = truncateAndGetItemCount(item, "_");

                    modelObject_.setDockState(kDockState.kDockStateProcessing);
                    modelObject_.addRewardMeta(itemKeyName, rewardCount);
                    modelObject_.setStartTime(serverStartTime);
                    modelObject_.setDynamiteCount(itemCount);
                }
            }
        }

        SCUIDock uiDock = SCMainController.sharedMainController().sCUIDock;
        if (uiDock)
        {
            uiDock.playAnimation();
        }

        SCDeltaManager.sharedDeltaManager().addObject(modelObject_, sc_kObjectType.sc_kObjectTypeDock);

        // Hook and bait are used up one of each per item, and only after the rewards have been
        // recorded.
        SCCentralStorageWrapper.sharedStorageWrapper().consumeItemForKey(HookKey, itemCount, new Vector2());
        SCCentralStorageWrapper.sharedStorageWrapper().consumeItemForKey(BaitKey, itemCount, new Vector2());

        SCGameState.sharedGameState().resumePosting();

        // Schedules the countdown for the new run, or completes it at once if the wait time is not
        // positive.
        checkRemainingProcessTime();

        SCAnalyticsManager.sharedSCAnalyticsManager().LogScreen("Dock_Processing");
    }

    /// <summary>
    /// Every key has an equal chance; the probability values stored in the map are not read here.
    /// </summary>
    private string GetRandomItem(ELMap itemPropMap)
    {
        ELArray allKeys = itemPropMap.getAllKeysN();
        int index = UnityEngine.Random.Range(0, allKeys.count());
        return allKeys.getStringValueAtIndex(index, "3_1_84_1");
    }

    /// <summary>
    /// Does nothing outside normal game mode. For example, with a start time of 1000, a wait of 300
    /// and a server time of 1200, 200 seconds have passed, so the countdown is scheduled for 1300 -
    /// 1200 = 100. At a server time of 1300 or later, the run is marked done instead.
    /// </summary>
    public void checkRemainingProcessTime()
    {
        if (SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeNormal)
        {
            return;
        }

        SCGameState.sharedGameState().stopPosting();

        long serverTime = VGGameLoader.sharedInstance().getServerTime();

        long startTime = modelObject_.getStartTime();

        int WaitTime = getWaitTime(modelObject_.getDynamiteCount());

        long timeInLocalTime = (serverTime - startTime);

        long startTimeRefVal = startTime + WaitTime;

        if (timeInLocalTime >= WaitTime)
        {
            setdockOperationDone();
        }
        else
        {
            SCUIDock uiDock = SCMainController.sharedMainController().sCUIDock;

            if (uiDock != null)
            {
                SCDock moleDock = uiDock.gameObject.GetComponentInChildren<SCDock>();
                if (moleDock)
                {
                    moleDock.scheduleDock(startTimeRefVal - serverTime);
                }
            }
        }

        SCGameState.sharedGameState().resumePosting();
    }

    /// <summary>
    /// Collects only the first reward entry on each call, so a dock with several entries needs one
    /// tap per entry. The model is queued for syncing even when nothing was awarded.
    /// </summary>
    public void awardUserWithDockOutputProduct()
    {
        ELMap rewardMeta = modelObject_.getRewardMeta();

        if (rewardMeta == null)
        {
            return;
        }

        ELArray allKeys = rewardMeta.getAllKeysN();

        if (allKeys == null)
        {
            return;
        }

        bool awarded = false;

        int count = allKeys.count();

        SCGameState.sharedGameState().stopPosting();

        int i = 0;
        int itemCount = 0;
        string itemKeyTemp = allKeys.getStringValueAtIndex(i, "");
        // Reward keys here are split at their last hyphen, not an underscore. A key with no hyphen
        // gives an empty item key.
        string itemKey = truncateAndGetItemKey(itemKeyTemp, "-");

        if (itemKeyTemp.Length > 0)
        {
            itemCount = rewardMeta.getIntValueForKey(itemKeyTemp);
            Vector3 position = modelObject_.getPositionOnGrid();
            position = new Vector3(position.x, position.y);

            // Two specific keys go to gem or coin currency with a flying-icon effect; every other
            // key goes to central storage.
            if (itemKey == "2_1_1")
            {
                awarded = true;

                SoundManager.sharedSoundManager().playCoinsCollectEffect();
                ((SCBezierEffectControlLayer)new GameObject().AddComponent(typeof(SCBezierEffectControlLayer))).createBezierStars(position, itemCount, kBezierEffectType.kBezierEffectTypeBuck, "Common/gem_icon");
                SCMainController.sharedMainController().updateAndLogCurrency("", itemCount, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "DockREWARD");
            }
            else if (itemKey == "2_2_1")
            {
                awarded = true;

                SoundManager.sharedSoundManager().playCoinsCollectEffect();
                ((SCBezierEffectControlLayer)new GameObject().AddComponent(typeof(SCBezierEffectControlLayer))).createBezierStars(position, itemCount, kBezierEffectType.kBezierEffectTypeCoin, "Common/coin_icon");
                SCMainController.sharedMainController().updateAndLogCurrency("", itemCount, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "DockREWARD");
            }
            else
            {
                // The reward entry is removed below only when awarded is true. If storage refuses the
                // item, the reward stays and can be collected later.
                awarded = SCCentralStorageWrapper.sharedStorageWrapper().checkAndAddItem(itemKey, itemCount, position);

                if (awarded)
                {
                    SoundManager.sharedSoundManager().playCollectProductEffect();

                    SCMainController.sharedMainController().checkAndGenerateTool(new Vector2(position.x, position.y));

                    SCVGOperationProduct product = (SCVGOperationProduct)VGObject.getObjectForKey(itemKey);
                    if (product != null)
                    {
                        int experience = product.getCompletionXp();
                        if (experience > 0)
                        {
                            // The experience gained is the product's completion XP times the
                            // count; for example, 4 XP × 3 items gives 12.
                            SCLevelController.sharedSCLevelController().updateExperienceLevel(experience * itemCount, new Vector3(position.x, position.y));
                        }
                    }
                }
            }
        }

        if (awarded)
        {
            modelObject_.deleteRewardForKey(itemKeyTemp);

            SCUIDock uiDock = SCMainController.sharedMainController().sCUIDock;
            if (uiDock)
            {
                bool stopAnimation = false;

                // The count was taken before the entry was deleted, so a value of 1 or less means
                // that entry was the last one. The dock then returns to free and its output
                // animation stops.
                if (count <= 1)
                {
                    modelObject_.setDockState(kDockState.kDockStateFree);
                    uiDock.playAnimation();
                    stopAnimation = true;
                }

                uiDock.removeOutPutIconAndPlayConfettiEffect(stopAnimation);
            }
        }

        SCDeltaManager.sharedDeltaManager().addObject(modelObject_, sc_kObjectType.sc_kObjectTypeDock);

        SCGameState.sharedGameState().resumePosting();
    }

    /// <summary>
    /// Creates an empty model when none exists, then forces the dock to free whatever its state was
    /// before.
    /// </summary>
    public void unlockMoleDock()
    {
        if (modelObject_ == null)
        {
            modelObject_ = new SCDockModel();
        }

        modelObject_.setDockState(kDockState.kDockStateFree);

        SCUIDock uiDock = SCMainController.sharedMainController().sCUIDock;
        if (uiDock)
        {
            uiDock.playAnimation();
        }
    }

    /// <summary>
    /// Reads dock constants, then "dynamite_and_cost_info", then the entry keyed by the count as a
    /// string (3 gives "3"), then "speed_up_cost". It returns -1 if any level of that lookup is
    /// missing.
    /// </summary>
    public int speedUpCost(int dynamiteCount)
    {
        string dmiter = dynamiteCount.ToString();

        ELMap dockConstants = SCUtil.getGameConstants().getDockConstants();

        if (dockConstants == null)
        {
            return -1;
        }

        ELMap dynamiteAndCostInfoPropMap = (ELMap)dockConstants.getValueForKey("dynamite_and_cost_info");

        if (dynamiteAndCostInfoPropMap == null)
        {
            return -1;
        }

        ELMap perDynamiteCountOperations = (ELMap)dynamiteAndCostInfoPropMap.getValueForKey(dmiter);

        if (perDynamiteCountOperations == null)
        {
            return -1;
        }

        int speedUpCost = perDynamiteCountOperations.getIntValueForKey("speed_up_cost", -1);

        return speedUpCost;
    }

    /// <summary>
    /// Uses the same lookup path as speedUpCost but reads "wait_time". A -1 result flows straight
    /// into the finish checks, which then treat the run as already over.
    /// </summary>
    public int getWaitTime(int dynamiteCount)
    {
        string dmiter = dynamiteCount.ToString();

        ELMap dockConstants = SCUtil.getGameConstants().getDockConstants();

        if (dockConstants == null)
        {
            return -1;
        }

        ELMap dynamiteAndCostInfoPropMap = (ELMap)dockConstants.getValueForKey("dynamite_and_cost_info");

        if (dynamiteAndCostInfoPropMap == null)
        {
            return -1;
        }

        ELMap perDynamiteCountOperations = (ELMap)dynamiteAndCostInfoPropMap.getValueForKey(dmiter);

        if (perDynamiteCountOperations == null)
        {
            return -1;
        }

        int WaitTime = perDynamiteCountOperations.getIntValueForKey("wait_time", -1);

        return WaitTime;
    }

    /// <summary>
    /// Returns -1 when the dock constants are missing, and loadDock treats that as unlocked at any
    /// level.
    /// </summary>
    public int getDockUnlockLevel()
    {
        ELMap dockConstants = SCUtil.getGameConstants().getDockConstants();

        if (dockConstants == null)
        {
            return -1;
        }

        int levelUnlock = dockConstants.getIntValueForKey("unlock_level", -1);

        return levelUnlock;
    }

    public int getMaxDynamiteUseLimit()
    {
        ELMap dockConstants = SCUtil.getGameConstants().getDockConstants();

        if (dockConstants == null)
        {
            return -1;
        }

        int maxDynamiteLimit = dockConstants.getIntValueForKey("max_dynamite_limit", -1);

        return maxDynamiteLimit;
    }

    public int getMinDynamiteUseLimit()
    {
        ELMap dockConstants = SCUtil.getGameConstants().getDockConstants();
        if (dockConstants == null)
        {
            return -1;
        }

        int minDynamiteLimit = dockConstants.getIntValueForKey("min_dynamite_limit", -1);

        return minDynamiteLimit;
    }

    public ELMap getOutPutItemsProbMap()
    {
        ELMap dockConstants = SCUtil.getGameConstants().getDockConstants();

        if (dockConstants == null)
        {
            return null;
        }

        ELMap itemsProbMap = (ELMap)dockConstants.getValueForKey("items_prob_map");

        return itemsProbMap;
    }

    /// <summary>
    /// Copies each non-empty key from the constants map into a new map, with its probability stored
    /// as a double. The sum parameter is a value copy, so the caller's variable is not changed.
    /// </summary>
    public ELMap getOutPutItemsProbMapR(double sumProbRef)
    {
        ELMap itemsProbMap = getOutPutItemsProbMap();

        if (itemsProbMap == null)
        {
            return null;
        }

        ELArray allKeys = itemsProbMap.getAllKeysN();

        if (allKeys == null)
        {
            return null;
        }
        ELMap itemProbMap = new ELMap();

        int count = allKeys.count();
        for (int i = 0; i < count; i++)
        {
            string key = allKeys.getStringValueAtIndex(i, "");
            if ("" != key)
            {
                double prob = itemsProbMap.getDoubleValueForKey(key);
                sumProbRef += prob;
                itemProbMap.setKeyValue(key, new ELDouble(prob));
            }
        }

        return itemProbMap;
    }

    public string getDockName()
    {
        return ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_MOLE_MINE_NAME_TEXT);
    }

    public string getDockImage()
    {
        return "Common/Captain_icon";
    }

    public kGPremiumItemType getCurrencyType()
    {
        return kGPremiumItemType.kItemGem;
    }

    public SCDockModel getDockModelObject()
    {
        return modelObject_;
    }

    /// <summary>
    /// Returns the number after the last separator; for example, "x_y_12" with "_" gives 12. With
    /// no separator, everything after the first character is parsed instead. int.Parse throws if
    /// the text is not an integer.
    /// </summary>
    public int truncateAndGetItemCount(string itemKey, string separator)
    {
        if ("" == itemKey)
        {
            return 0;
        }

        int sepIndex = itemKey.LastIndexOf(separator);
        if (sepIndex < 0)
        {
            sepIndex = 0;
        }

        string itemCountString = itemKey.Substring(sepIndex + 1);
        if ("" == itemCountString)
        {
            return 0;
        }

        return int.Parse(itemCountString); ;
    }

    /// <summary>
    /// Returns the text before the last separator. With no separator it returns an empty string,
    /// because the substring length is 0.
    /// </summary>
    public string truncateAndGetItemKey(string itemKey, string separator)
    {
        if ("" == itemKey)
        {
            return "";
        }

        int sepIndex = itemKey.LastIndexOf(separator);
        if (sepIndex < 0)
        {
            sepIndex = 0;
        }

        return itemKey.Substring(0, sepIndex);
    }

    public ELMap getRepairTimerMap()
    {
        if (DockRepairStatsMap_ != null)
        {
            DockRepairStatsMap_ = null;
        }

        DockRepairStatsMap_ = new ELMap();
        ELMap ELMap_Timer = new ELMap();
        // The repair start time is cast to int for the timer map.
        int StartTime = ((int)(modelObject_.getDockRepairStartTime()));

        int ToatlTime = Constants.DockRepairTime;
        ELInt ELInt_Value;
        ELString ELString_Value = new ELString("harbour_Ok");
        ELMap_Timer.setKeyValue("imageName", ELString_Value);

        ELInt_Value = new ELInt(StartTime);
        ELMap_Timer.setKeyValue("Start_Time", ELInt_Value);

        ELInt_Value = new ELInt(ToatlTime);
        ELMap_Timer.setKeyValue("Total_Time_required", ELInt_Value);

        ELString_Value = new ELString(ELLocaleManager.EL_LOCAL_VALUE_CHAR("FINISH_NOW_LABEL"));
        ELMap_Timer.setKeyValue("Status_Text", ELString_Value);

        ELString_Value = new ELString(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_STATION_TEXT));
        ELMap_Timer.setKeyValue("Window_Title", ELString_Value);

        ELLong ELLong_Value = new ELLong(Constants.DockSpeedUpCost);
        ELMap_Timer.setKeyValue("SpeedUp_Cost", ELLong_Value);

        ELInt_Value = new ELInt(1);
        ELMap_Timer.setKeyValue("SpeedUp_Currency_Type", ELInt_Value);

        DockRepairStatsMap_.setKeyValue("Timer", ELMap_Timer);

        return DockRepairStatsMap_;
    }



    /// <summary>
    /// Public, so other code can replace the model directly. Most methods here assume it is not
    /// null, apart from the checks in loadDock, loadModelFromServer, startProcessing and
    /// unlockMoleDock.
    /// </summary>
    public SCDockModel modelObject_;
}
