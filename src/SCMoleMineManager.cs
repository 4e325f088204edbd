/*
 * Drives a mole mine on the farm grid: once the player reaches a configured unlock level, dynamite
 * starts a timed run that yields rewards to collect. loadMoleMine, loadModelFromServer or
 * unlockMoleMine creates the single SCMoleMineModel in modelObject_, and the other methods read or
 * change that shared model, so one of these must run first. startProcessing rolls rewards into the
 * model and marks it Processing. checkRemainingProcessTime, a tap or speedUpCurrentProcess then
 * moves the run to Completed through setMineOperationDone. awardUserWithMineOutputProduct pays one
 * reward per tap and returns the mine to Free after the last one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SCMoleMineManager
{
    /// <summary>
    /// The one model shared by all methods; it is null until loadMoleMine, loadModelFromServer or
    /// unlockMoleMine creates it, and most methods use it without a null check.
    /// </summary>
    public SCMoleMineModel modelObject_;

    public SCMoleMineManager()
    {
        modelObject_ = null;
    }

    /// <summary>
    /// The state starts at None and becomes Free only when the player level is at least the unlock
    /// level. A new model can only get one of those two states, so the processing check at the end
    /// matters only for a model already loaded from the server. Example: unlock level 8 with player
    /// level 7 leaves None.
    /// </summary>
    public void loadMoleMine()
    {
        kMoleMineState moleMineState = kMoleMineState.kMoleMineStateNone;

        int unlockLevel = getMoleMineUnlockLevel();

        int userLevel = SCGameState.sharedGameState(true).getUser().getLevel();

        int gameMode = (int)SCGameState.sharedGameState(true).getGameMode();

        if (userLevel >= unlockLevel)
        {
            moleMineState = kMoleMineState.kMoleMineStateFree;
        }
        if (modelObject_ == null)
        {
            // if you're loading the mole mine for the first time, initialize and store its state.
            modelObject_ = new SCMoleMineModel();
            modelObject_.setMineState(moleMineState);
        }
        else
        {
            // else the model is already loaded from the server, so keep its state.
            moleMineState = modelObject_.getMineState();
        }
        // The sprite is set up before the timer check, so checkRemainingProcessTime can find it to
        // schedule the countdown or play the completion animation.
        addMoleMineToGrid();
        if (moleMineState == kMoleMineState.kMoleMineStateProcessing)
        {
            checkRemainingProcessTime();
        }
    }

    /// <summary>
    /// An existing model is left untouched; only a missing one is created and filled from jsonMap.
    /// The result is true on every path, and a parse failure is only logged.
    /// </summary>
    public bool loadModelFromServer(ELMap jsonMap)
    {
        if (modelObject_ == null)
        {
            modelObject_ = new SCMoleMineModel();
            if (!modelObject_.populateMineModel(jsonMap))
            {
                //not parsed correctly
                SC.Log("loadModelFromServer -- Something went wrong and Model is not parsed");
            }
        }
        return true;
    }

    public void addMoleMineToGrid()
    {
        // The model's grid position is passed on as a 2D point, so its z value is dropped.
        Vector3 positionOnGrid = modelObject_.getPositionOnGrid();
        SCUIMoleMine mineSprite = SCMainController.sharedMainController(true).sCUIMoleMine;
        mineSprite.Initialize(modelObject_, new Vector2(positionOnGrid.x, positionOnGrid.y), 5041);
        mineSprite.replaceImagewithCCbi(true);
    }

    /// <summary>
    /// Marks the run Completed, plays the sprite animation if the sprite exists, and hands the
    /// model to the delta manager as a mole mine object.
    /// </summary>
    public void setMineOperationDone()
    {
        modelObject_.setMineState(kMoleMineState.kMoleMineStateCompleted);
        SCUIMoleMine mineSprite = SCMainController.sharedMainController(true).sCUIMoleMine;
        if (mineSprite)
        {
            mineSprite.playAnimation();
        }
        SCDeltaManager.sharedDeltaManager(true).addObject(modelObject_, sc_kObjectType.sc_kObjectTypeMoleMine);
    }

    /// <summary>
    /// Backdates the start time so that start plus wait time equals the current server time, which
    /// makes every later elapsed check see the run as finished. Example: server time 1000 and a
    /// wait of 300 for the model's dynamite count give a start time of 700.
    /// </summary>
    public void speedUpCurrentProcess()
    {
        long serverTime = VGGameLoader.sharedInstance().getServerTime();
        int processingTime = getWaitTime(modelObject_.getDynamiteCount());
        long newStartTime = serverTime - processingTime;

        modelObject_.setStartTime(newStartTime);

        SCMainController mainController = SCMainController.sharedMainController(true);

        SCUIMoleMine mineSprite = mainController.sCUIMoleMine;

        // The scene mole mine's countdown is unscheduled before the run is finished here.
        if (mineSprite != null)
        {
            SCMoleMine moleMine = mainController.sCMoleMine;
            if (moleMine)
            {
                moleMine.unScheduleMoleMine(0.0f);
            }
        }
        setMineOperationDone();
    }


    /**
     *this function will called when mole mine is tapped. In free state
     *it will show mining window, if mining has done, it will show collect
     *animation. In Mining state, it will handle tap by showing time remaining
     *in mining and provided an option on that same window to speed up the process
     */
    public void handleTouchOnMoleMine(Vector3 pixelPoint)
    {
        SCMainController mainController = SCMainController.sharedMainController(true);

        Vector3 labelTouchOnLocation = mainController.sCUIMoleMine.transform.position;

        // The bubble label sits 120 units above the sprite; the two-argument Vector3 constructor
        // sets z to 0.
        labelTouchOnLocation = new Vector3(labelTouchOnLocation.x, labelTouchOnLocation.y + 120f);

        int playerLevel = SCGameState.sharedGameState(true).getUser().getLevel();

        int unlockLevel = getMoleMineUnlockLevel();

        // Below the unlock level only the lock bubble naming the required level is shown, whatever
        // state the model is in.
        if (playerLevel < unlockLevel)
        {
            string lockBubbleString = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_MINE_UNLOCK_BUBBLE_MESSAGE), unlockLevel);

            mainController.addBubbleLabel(lockBubbleString,
                labelTouchOnLocation, 0.0f, 350f, false
            );
        }
        else
        {
            kMoleMineState mineState = modelObject_.getMineState();
            if (mineState == kMoleMineState.kMoleMineStateFree)
            {
                // Until the intro tutorial step is done, a tap in the Free state shows only the
                // intro pop-up and returns; the mining pop-up appears on taps after that step is
                // marked done.
                if (SCGameState.sharedGameState(true).getTutorialManager().isDone(kTutorialStep.kTutorialMoleMineIntro) == false)
                {
                    SCMoleMineIntroPopUp introPopUp = SCMoleMineIntroPopUp.getInstance();
                    if (introPopUp != null)
                    {
                        SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(introPopUp);
                    }
                    return;
                }

                SCMoleMinePopUp popUp = SCMoleMinePopUp.getInstance();
                SC.Log("MoleMine handleTouchOnMoleMine");
                if (popUp != null)
                {
                    SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(popUp);
                }
            }
            else if (mineState == kMoleMineState.kMoleMineStateCompleted)
            {
                awardUserWithMineOutputProduct();
            }
            else if (mineState == kMoleMineState.kMoleMineStateProcessing)
            {
                long serverTime = VGGameLoader.sharedInstance().getServerTime();
                long startTime = modelObject_.getStartTime();
                int processingTime = getWaitTime(modelObject_.getDynamiteCount());
                // A run whose end time has passed is finished on the tap itself, even if the
                // scheduled countdown has not fired yet; otherwise the attribute window opens at
                // the tapped point.
                if ((startTime + processingTime) <= serverTime)
                {
                    //handle
                    SCGameState.sharedGameState(true).stopPosting();
                    setMineOperationDone();
                    SCGameState.sharedGameState(true).resumePosting();
                }
                else
                {
                    //create window
                    SoundManager.sharedSoundManager(true).playMineSelectEffect();
                    mainController.createAttributeWindow(pixelPoint);
                }
            }
        }
    }

    /// <summary>
    /// A coroutine: its body runs only while the returned enumerator is iterated, for example by
    /// StartCoroutine, and since it never yields it completes in one step. Nothing happens without
    /// a model or while a run is already processing.
    /// </summary>
    public IEnumerator startProcessing(string pitemKey, int itemCount)
    {
        if (modelObject_ == null || modelObject_.getMineState() == kMoleMineState.kMoleMineStateProcessing)
        {
            yield break;
        }

        //get the probmap
        SCCustomProbabilyManager customManager = new SCCustomProbabilyManager();
        double sumProbRef = 0;
        ELMap outPutItemProbMap = getOutPutItemsProbMapR(sumProbRef);
        long processStartedI = VGGameLoader.sharedInstance().getServerTime();

        SCGameState.sharedGameState(true).stopPosting();
        
        // One reward is rolled per dynamite used. Each pick is reported with
        // updateItemsProbablityUsedCount before the next pass asks for an updated map. Example: a
        // picked key "x_y_3" adds reward "x_y" with count 3.
        for (int iWhile = 0; iWhile < itemCount; iWhile++)
        {
            ELMap updatedProbMap = customManager.getUpdatedProbMapAccordingToUsedCountR(outPutItemProbMap,
                kProbablityFeature.kProbablityFeatureMoleMine, sumProbRef, false);

            // A null updated map falls back to the base map from the constants; if that is also
            // null, no reward is rolled on this pass.
            if (updatedProbMap == null)
            {
                updatedProbMap = outPutItemProbMap;
            }

            if (updatedProbMap != null)
            {
                string itemKey = GetRandomItem(updatedProbMap);
                if (itemKey != "")
                {
                    customManager.updateItemsProbablityUsedCount(kProbablityFeature.kProbablityFeatureMoleMine, itemKey);

                    string truncatedItemKey = truncateAndGetItemKey(itemKey, "_");
                    int count = truncateAndGetItemCount(itemKey, "_");
                    // State, start time and dynamite count are set inside the loop, so they change
                    // only when at least one roll returns a non-empty key.
                    modelObject_.setMineState(kMoleMineState.kMoleMineStateProcessing);
                    modelObject_.addRewardMeta(truncatedItemKey, count);
                    modelObject_.setStartTime(processStartedI);
                    modelObject_.setDynamiteCount(itemCount);
                }
            }
        }
        SCUIMoleMine mine = SCMainController.sharedMainController(true).sCUIMoleMine;
        if (mine)
        {
            mine.playAnimation();
        }
        SCDeltaManager.sharedDeltaManager(true).addObject(
            modelObject_,
            sc_kObjectType.sc_kObjectTypeMoleMine
        );
        // Items leave storage after the model is updated and handed to the delta manager;
        // checkRemainingProcessTime then runs outside the posting bracket and, in normal game
        // mode, schedules the countdown for the new run.
        SCCentralStorageWrapper.sharedStorageWrapper(true).consumeItemForKey(pitemKey, itemCount);
        
        SCGameState.sharedGameState(true).resumePosting();
        checkRemainingProcessTime();
    }

    /// <summary>
    /// Picks one key uniformly at random from the map's keys; the probability values are not read
    /// here. Random.Range with int arguments excludes the upper bound, so the index lies in 0 to
    /// count minus 1. The fixed string is passed as the default for that lookup.
    /// </summary>
    private string GetRandomItem(ELMap itemPropMap)
    {
        ELArray allKeys = itemPropMap.getAllKeysN();
        int randomIndex = UnityEngine.Random.Range(0, allKeys.count());
        return allKeys.getStringValueAtIndex(randomIndex, "3_1_84_1");
    }

    /// <summary>
    /// Runs only in normal game mode. Elapsed time is server time minus start time; once it reaches
    /// the wait time the run finishes now, otherwise the scene mole mine is scheduled for the time
    /// still left. Example: start 100, wait 60 and server time 130 give a schedule of 30.
    /// </summary>
    public void checkRemainingProcessTime()
    {
        if (SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeNormal)
        {
            SCGameState.sharedGameState(true).stopPosting();
            long serverTime = VGGameLoader.sharedInstance().getServerTime();
            long startTime = modelObject_.getStartTime();
            int processingTime = getWaitTime(modelObject_.getDynamiteCount());

            long diff = serverTime - startTime;
            long endTime = startTime + processingTime;
            if (diff >= processingTime)
            {
                setMineOperationDone();
            }
            else
            {
                SCUIMoleMine mineSprite = SCMainController.sharedMainController(true).sCUIMoleMine;
                if (mineSprite != null)
                {
                    SCMoleMine moleMine = mineSprite.gameObject.GetComponentInChildren<SCMoleMine>();
                    if (moleMine)
                    {
                        moleMine.scheduleMoleMine(endTime - serverTime);
                    }
                }
            }
            SCGameState.sharedGameState(true).resumePosting();
        }
    }

    /// <summary>
    /// These returns come before stopPosting, so stopPosting and resumePosting stay paired.
    /// </summary>
    public void awardUserWithMineOutputProduct()
    {
        ELMap rewardMeta = modelObject_.getRewardMeta();
        if (rewardMeta == null)
        {
            return;
        }

        ELArray allRewardKeys = rewardMeta.getAllKeysN();
        if (allRewardKeys == null)
        {
            return;
        }

        bool isMineItemAwarded = false;
        int rewardCount = allRewardKeys.count();

        SCGameState.sharedGameState(true).stopPosting();

        // Only the first reward key is handled per call, so a run with several rewards needs one
        // tap for each; rewardCount is read before any deletion and tells whether this is the last
        // one.
        int index = 0;
        int itemCount = 0;
        string rewardKey = allRewardKeys.getStringValueAtIndex(index, "");
        // Reward keys are split on "-" here, not on "_" as in startProcessing, and the amount
        // comes from the reward map value rather than the key.
        string itemKey = truncateAndGetItemKey(rewardKey, "-");
        if (rewardKey.Length > 0)
        {
            itemCount = rewardMeta.getIntValueForKey(rewardKey, 0);
            Vector3 itemPointOnCell = modelObject_.getPositionOnGrid();
            itemPointOnCell = new Vector2(itemPointOnCell.x, itemPointOnCell.y);

            // The two fixed keys are paid straight out as gem or coin currency, with a star effect
            // starting from the mine cell; any other key goes to storage.
            if (itemKey == "2_1_1")
            {
                isMineItemAwarded = true;
                SoundManager.sharedSoundManager(true).playCoinsCollectEffect();
                SCBezierEffectControlLayer bezierEffectControlLayer = new GameObject().AddComponent(typeof(SCBezierEffectControlLayer)) as SCBezierEffectControlLayer;
                bezierEffectControlLayer.createBezierStars(itemPointOnCell, itemCount, kBezierEffectType.kBezierEffectTypeBuck,
                    "Common/gem_icon",1.2f);

                SCMainController.sharedMainController(true).updateAndLogCurrency("" ,itemCount, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem,"MINEREWARD", "");
            }
            else if (itemKey == "2_2_1")
            {
                isMineItemAwarded = true;
                SoundManager.sharedSoundManager(true).playCoinsCollectEffect();

                SCBezierEffectControlLayer bezierEffectControlLayer = new GameObject().AddComponent(typeof(SCBezierEffectControlLayer)) as SCBezierEffectControlLayer;
                bezierEffectControlLayer.createBezierStars(itemPointOnCell, itemCount, kBezierEffectType.kBezierEffectTypeCoin,
                    "Common/coin_icon", 1.2f);

                SCMainController.sharedMainController(true).updateAndLogCurrency("", itemCount, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "MINEREWARD", "");
            }
            else
            {
                // checkAndAddItem decides whether the item is awarded; when it returns false
                // nothing is deleted and the mine stays Completed, so a later tap tries again.
                isMineItemAwarded = SCCentralStorageWrapper.sharedStorageWrapper(true).checkAndAddItem(itemKey, itemCount, (Vector2)itemPointOnCell);
                if (isMineItemAwarded)
                {
                    SoundManager.sharedSoundManager(true).playCollectProductEffect();
                    SCGameState.sharedGameState(true).getQuestManager().performQuestAction(sc_kQuestAction.sc_kQuestActionCollectOreFromMine,
                            Constants.KEY_COLLECT_ACTION, 1);
                    SCMainController mainController = SCMainController.sharedMainController(true);
                    mainController.checkAndGenerateTool(new Vector2(itemPointOnCell.x, itemPointOnCell.y));

                    SCVGOperationProduct vgObjectProperties = (SCVGOperationProduct)VGObject.getObjectForKey(itemKey);
                    if (vgObjectProperties != null)
                    {
                        int completionXp = vgObjectProperties.getCompletionXp();
                        if (completionXp > 0)
                        {
                            // XP scales with the amount collected: completion XP 5 with 3 items
                            // gives 15.
                            SCLevelController.sharedSCLevelController(true).updateExperienceLevel(completionXp * itemCount, new Vector3(itemPointOnCell.x, itemPointOnCell.y));
                        }
                    }
                }
            }
        }
        if (isMineItemAwarded == true)
        {
            modelObject_.deleteRewardForKey(rewardKey);
            SCUIMoleMine mineSprite = SCMainController.sharedMainController(true).sCUIMoleMine;
            if (mineSprite)
            {
                bool showNotification = false;
                // With only one reward before deletion, the mine returns to Free and the confetti
                // call is told to show the notification; otherwise the state stays Completed for
                // the next tap.
                if (rewardCount <= 1)
                {
                    modelObject_.setMineState(kMoleMineState.kMoleMineStateFree);
                    // remove Outputicon and Play confetti effect
                    mineSprite.playAnimation();
                    showNotification = true;
                }
                mineSprite.removeOutPutIconAndPlayConfettiEffect(showNotification);
            }
        }
        // The model goes to the delta manager even when nothing was awarded.
        SCDeltaManager.sharedDeltaManager(true).addObject(
            modelObject_,
            sc_kObjectType.sc_kObjectTypeMoleMine
        );

        SCGameState.sharedGameState(true).resumePosting();
    }

    /// <summary>
    /// Creates the model when none exists; the new model gets only the Free state here.
    /// </summary>
    public void unlockMoleMine()
    {
        if (modelObject_ == null)
        {
            modelObject_ = new SCMoleMineModel();
        }
        modelObject_.setMineState(kMoleMineState.kMoleMineStateFree);
        SCUIMoleMine mineSprite = SCMainController.sharedMainController(true).sCUIMoleMine;
        if (mineSprite)
        {
            mineSprite.playAnimation();
        }
    }

    /// <summary>
    /// Looks up the mole mine constants, then "dynamite_and_cost_info", then the dynamite count as
    /// a decimal string (3 becomes key "3"), then "speed_up_cost"; the result is -1 if any level is
    /// missing.
    /// </summary>
    public int speedUpCost(int dynamiteCount)
    {
        string dynamiteCountString = dynamiteCount.ToString();
        ELMap moleMineConstants = SCUtil.getGameConstants().getMoleMineConstants();
        if (moleMineConstants == null)
        {
            return -1;
        }
        ELMap dynamiteAndCostInfo = (ELMap)moleMineConstants.getValueForKey("dynamite_and_cost_info");
        if (dynamiteAndCostInfo == null)
        {
            return -1;
        }
        ELMap dynamiteCountInfo = (ELMap)dynamiteAndCostInfo.getValueForKey(dynamiteCountString);
        if (dynamiteCountInfo == null)
        {
            return -1;
        }
        return dynamiteCountInfo.getIntValueForKey("speed_up_cost", -1);
    }

    /// <summary>
    /// Follows the same lookup path as speedUpCost but reads "wait_time". Callers add this value to
    /// a start time and compare it with server time, so it is in server time units, and a -1
    /// fallback reads as a run that is already over.
    /// </summary>
    public int getWaitTime(int dynamiteCount)
    {
        string dynamiteCountString = dynamiteCount.ToString();
        ELMap moleMineConstants = SCUtil.getGameConstants().getMoleMineConstants();
        if (moleMineConstants == null)
        {
            return -1;
        }
        ELMap dynamiteAndCostInfo = (ELMap)moleMineConstants.getValueForKey("dynamite_and_cost_info");
        if (dynamiteAndCostInfo == null)
        {
            return -1;
        }
        ELMap dynamiteCountInfo = (ELMap)dynamiteAndCostInfo.getValueForKey(dynamiteCountString);
        if (dynamiteCountInfo == null)
        {
            return -1;
        }
        return dynamiteCountInfo.getIntValueForKey("wait_time", -1);
    }

    /// <summary>
    /// Returns -1 when the constants are missing; callers compare the player level against it with
    /// &gt;=, so a -1 leaves the mine unlocked at any level of zero or more.
    /// </summary>
    public int getMoleMineUnlockLevel()
    {
        ELMap moleMineConstants = SCUtil.getGameConstants().getMoleMineConstants();
        if (moleMineConstants == null)
        {
            return -1;
        }
        return moleMineConstants.getIntValueForKey("unlock_level", -1);
    }

    /// <summary>
    /// Returns -1 when the constants or the "max_dynamite_limit" key are missing.
    /// </summary>
    public int getMaxDynamiteUseLimit()
    {
        ELMap moleMineConstants = SCUtil.getGameConstants().getMoleMineConstants();
        if (moleMineConstants == null)
        {
            return -1;
        }
        return moleMineConstants.getIntValueForKey("max_dynamite_limit", -1);
    }

    /// <summary>
    /// Returns -1 when the constants or the "min_dynamite_limit" key are missing.
    /// </summary>
    public int getMinDynamiteUseLimit()
    {
        ELMap moleMineConstants = SCUtil.getGameConstants().getMoleMineConstants();
        if (moleMineConstants == null)
        {
            return -1;
        }
        return moleMineConstants.getIntValueForKey("min_dynamite_limit", -1);
    }

    /// <summary>
    /// Returns the raw "items_prob_map" entry cast to ELMap, or null when there are no constants.
    /// </summary>
    public ELMap getOutPutItemsProbMap()
    {
        ELMap moleMineConstants = SCUtil.getGameConstants().getMoleMineConstants();
        if (moleMineConstants == null)
        {
            return null;
        }
        return (ELMap)moleMineConstants.getValueForKey("items_prob_map");
    }

    /// <summary>
    /// Builds a new map holding every non-empty key of the configured map with its probability as
    /// an ELDouble, using 0.0 when the value can't be read as a double. Returns null when the map
    /// or its key list is missing; the configured map is not changed.
    /// </summary>
    public ELMap getOutPutItemsProbMapR(double sumProbRef)
    {
        ELMap outPutProbMap = getOutPutItemsProbMap();
        if (outPutProbMap == null)
        {
            return null;
        }

        ELArray allItemsKeys = outPutProbMap.getAllKeysN();
        if (allItemsKeys == null)
        {
            return null;
        }
        ELMap mapToReturn = new ELMap();
        int totalItems = allItemsKeys.count();
        for (int iWhile = 0; iWhile < totalItems; iWhile++)
        {
            string itemKey = allItemsKeys.getStringValueAtIndex(iWhile, "");
            if (itemKey != "")
            {
                double itemProb = outPutProbMap.getDoubleValueForKey(itemKey, 0.0);
                sumProbRef += itemProb;
                mapToReturn.setKeyValue(itemKey, new ELDouble(itemProb));
            }
        }
        return mapToReturn;
    }

    public string getMoleMineName()
    {
        return ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_MOLE_MINE_NAME_TEXT);
    }

    public string getMoleMineImage()
    {
        return "Common/mole_icon";
    }

    public kGPremiumItemType getCurrencyType()
    {
        return kGPremiumItemType.kItemGem;
    }

    public SCMoleMineModel getMineModelObject()
    {
        return modelObject_;
    }

    /// <summary>
    /// Returns the part after the last separator parsed as an int, so "x_y_3" with "_" gives 3, and
    /// empty input gives 0. Without the separator the index falls back to 0, so parsing starts at
    /// the second character; int.Parse throws on text that is not a number.
    /// </summary>
    public int truncateAndGetItemCount(string itemKey, string separator)
    {
        if (itemKey == "")
        {
            return 0;
        }
        int separatorIndex = itemKey.LastIndexOf(separator);
        if (separatorIndex < 0)
        {
            separatorIndex = 0;
        }
        string substring = itemKey.Substring(separatorIndex + 1);
        if (substring == "")
        {
            return 0;
        }
        return int.Parse(substring);
    }

    /// <summary>
    /// Returns the part before the last separator, so "x_y_3" with "_" gives "x_y". Without the
    /// separator the index falls back to 0 and the result is an empty string.
    /// </summary>
    public string truncateAndGetItemKey(string itemKey, string separator)
    {
        if (itemKey == "")
        {
            return "";
        }
        int separatorIndex = itemKey.LastIndexOf(separator);
        if (separatorIndex < 0)
        {
            separatorIndex = 0;
        }
        string substring = itemKey.Substring(0, separatorIndex);
        return substring;
    }
}
