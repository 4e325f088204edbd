/*
 * Tracks the player's quest progress across three stages per quest. Quest models live in two maps
 * keyed by meta id, one for time-based quests and one for the rest, while the quest catalogue is
 * filtered, sorted and grouped by action type up to the player's level. loadFromServer fills the
 * maps and then builds the catalogue. performQuestAction raises counts for the action's unlocked
 * quests and moves them from in progress to claimable, and claimRewardsOfQuest pays a stage and
 * advances it. A running flag records whether the time-based scheduler is on, and the completed
 * count drives the home building's texture.
 */
using System;
using UnityEngine;

public class SCQuestManager
{
    /// <summary>
    /// Catalogue index where the next append scan starts; refreshMetaModelsForQuestManager resets
    /// it to 0.
    /// </summary>
    int lastAppendedIndex;
    /// <summary>
    /// Three per catalogue item, set by sortQuestVGItems; getQuestsStatusString shows it next to
    /// the completed count.
    /// </summary>
    int totalAchievements;
    ELMap normalQuestsMap_;
    /// <summary>
    /// Completed stages, raised by loaded models' completed stage counts and by
    /// incrementCompletedAchievements.
    /// </summary>
    int completedAchievements;
    ELMap timeBasedQuestsMap_;
    /// <summary>
    /// The scheduler state is held only in this flag; runTimerSchedule sets it and
    /// unscheduleAllSchedulers clears it.
    /// </summary>
    bool isTimeSchedularRunning;
    ELArray sortedQuestVGItems_;
    /// <summary>
    /// Maps an action type number to the list of unlocked catalogue items of that type;
    /// performQuestAction looks quests up only through this map.
    /// </summary>
    ELMapI typeBasedUnlockedVGItems_; 

    public SCQuestManager()
    {
        lastAppendedIndex = 0;
        totalAchievements = 0;
        completedAchievements = 0;
        sortedQuestVGItems_ = null;
        isTimeSchedularRunning = false;
        sortedQuestVGItems_ = new ELArray();
        normalQuestsMap_ = new ELMap();
        timeBasedQuestsMap_ = new ELMap();
        typeBasedUnlockedVGItems_ = new ELMapI();
    }

    /// <summary>
    /// The texture changes only when the count equals a stage limit exactly, so counts added in
    /// loadFromServer, which bypass this method, never trigger it.
    /// </summary>
    void incrementCompletedAchievements()
    {
        completedAchievements++;
        string textureToSet = "";
        if (completedAchievements == SCGameConstants.sharedGameConstants(true).getLimitAchievementCompleteStageOne())
        {
            textureToSet = "2";
        }
        else if (completedAchievements == SCGameConstants.sharedGameConstants(true).getLimitAchievementCompleteStageTwo())
        {
            textureToSet = "3";
        }
        if (textureToSet != "")
        {
            updateAchievementBuildingTexture(textureToSet);
        }
    }

    /// <summary>
    /// The texture path is the home object's zip resource folder followed by the image name, such
    /// as "2"; nothing happens when there is no home feature item.
    /// </summary>
    void updateAchievementBuildingTexture(string imageName)
    {
        SCUIFeaturedItem uiObject = SCGameState.sharedGameState(true).getFarmManager().getFeatureItemForObjectType(sc_kObjectType.sc_kObjectTypeHome);
        if (uiObject)
        {
            string tResourceFolderName = SCUtil.getResourceFolderPath(uiObject.modelObject_.getVGObject(), kGResourceType.kGResourceTypeZip) + imageName;
            uiObject.updateSpriteTexture(tResourceFolderName);
        }
    }

    /// <summary>
    /// Changes status only if the model is currently in fromStatus and the map for its kind holds
    /// an entry for its meta id that is not != to it, so a model never added through
    /// addQuestModelWR is left as it is. Reaching claimable shows the completion pop-up, also when
    /// fromStatus was already claimable.
    /// </summary>
    void changeQuestStatus(SCQuestModel model, sc_kQuestStatus fromStatus, sc_kQuestStatus toStatus)
    {
        if (model.getStatus() != ((int)fromStatus))
        {
            return;
        }
        SCQuestModel questModel;
        if (model.isTimeBasedQuest())
        {
            questModel = ((SCQuestModel)timeBasedQuestsMap_.getValueForKey(model.getMetaId()));
        }
        else
        {
            questModel = ((SCQuestModel)normalQuestsMap_.getValueForKey(model.getMetaId()));
        }
        if (questModel == null)
        {
            return;
        }

        if (questModel != model)
        {
            return;
        }

        model.updateStatus(toStatus);
        if (toStatus == sc_kQuestStatus.sc_kQuestStatusClaimable)
        {
            showAchievementStatusPopUp(model);
        }
    }

    /// <summary>
    /// The pop-up appears only if the quest's meta id is in the sorted catalogue; the title is the
    /// item name, a space and the stage number, such as "Name 2".
    /// </summary>
    void showAchievementStatusPopUp(SCQuestModel pQuestModel)
    {
        bool shouldShow = false;
        SCVGQuestItem visualModel = null;
        int totalCount = sortedQuestVGItems_.count();
        string questVGModelKeyToMatch = pQuestModel.getMetaId();
        for (int iWhile = 0; iWhile < totalCount; iWhile++)
        {
            visualModel = (SCVGQuestItem)(sortedQuestVGItems_.getValueAtIndex(iWhile));
            if (visualModel.getKey().Equals(questVGModelKeyToMatch))
            {
                shouldShow = true;
                break;
            }
        }
        if (shouldShow)
        {
            string titleString = visualModel.getName() + " " + ((int)pQuestModel.getStage());
            SCAchievementCompletePopUp.instance.ShowAchievementCompletePopUp(titleString);
            SCUIFeaturedItem uiFarmBuilding = SCGameState.sharedGameState(true).getFarmManager().getFeatureItemForObjectType(sc_kObjectType.sc_kObjectTypeHome);
            if (uiFarmBuilding)
            {
                uiFarmBuilding.showNotificationSprite(true, "awardIcon");
            }
        }
    }

    /// <summary>
    /// Stops at the first entry that fails to parse and returns false; models added before it stay
    /// in the maps and the catalogue is not rebuilt. The scheduler starts only if a time-based
    /// quest is still in progress.
    /// </summary>
    public bool loadFromServer(ELArray array)
    {
        bool hasTimeBasedAchievement = false;
        int count = array.count();
        for (int i = 0; i < count; i++)
        {
            ELMap json = (ELMap)array.getValueAtIndex(i);
            SCQuestModel tQuestModel = new SCQuestModel();
            if (!tQuestModel.populate(json))
            {
                return false;
            }
            completedAchievements += tQuestModel.getCompletedStagesCount();
            addQuestModelWR(tQuestModel);
            if (tQuestModel.isTimeBasedQuest() && tQuestModel.getStatus() == ((int)sc_kQuestStatus.sc_kQuestStatusInProgress))
            {
                hasTimeBasedAchievement = true;
            }
        }
        if (hasTimeBasedAchievement == true)
        {
            checkAndRunScheduler(0.0f);
        }
        populateSortedVGItems();
        return true;
    }

    /// <summary>
    /// Returns the catalogue index of the first claimable quest in sorted order, or -1 when no
    /// quest with a model is claimable.
    /// </summary>
    public int getFirstClaimableQuestIndex()
    {
        int claimableIndex = -1;
        int tCount = sortedQuestVGItems_.count();
        for (int iWhile = 0; iWhile < tCount; iWhile++)
        {
            SCVGQuestItem visualModel = (SCVGQuestItem)sortedQuestVGItems_.getValueAtIndex(iWhile);
            SCQuestModel ref_tModel = getModelForKey(visualModel.getKey());
            if (ref_tModel != null && ref_tModel.getStatus() == ((int)sc_kQuestStatus.sc_kQuestStatusClaimable))
            {
                claimableIndex = iWhile;
                break;
            }
        }
        return claimableIndex;
    }

    /// <summary>
    /// Does nothing if the meta id has no catalogue item; all rewards are read for the current
    /// stage before the stage changes.
    /// </summary>
    public void claimRewardsOfQuest(SCQuestModel questModel, Vector2 starAnimationStartPosition)
    {
        SCVGQuestItem tQuestVGModel = (SCVGQuestItem)VGObject.getObjectForKey(questModel.getMetaId());
        if (tQuestVGModel == null)
        {
            return;
        }
        int tCurrentStage = (int)questModel.getStage();

        int tXp = tQuestVGModel.getXP(tCurrentStage);
        int tRewardCurrencyType = tQuestVGModel.getCurrencyType(tCurrentStage);
        int tRewardCurrencyValue = tQuestVGModel.getCurrencyValue(tCurrentStage);
        string tRewardItemKey = tQuestVGModel.getRewardItemMetaKey(tCurrentStage);

        SCGameState.sharedGameState(true).stopPosting();

        if (tRewardCurrencyValue > 0)
        {
            string timgPath = null;
            kBezierEffectType timeBezierType;
            // Currency type 1 pays gems and any other type pays coins; only the gem log tag
            // carries the meta id and stage.
            if (tRewardCurrencyType == 1)
            { //Gem
                timgPath = "Common/gem_icon";
                timeBezierType = kBezierEffectType.kBezierEffectTypeBuck;
                SCMainController.sharedMainController(true).updateAndLogCurrency("", tRewardCurrencyValue, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem
                    , "QUESTREWARDS:" + questModel.getMetaId() + ":" + tCurrentStage, "");
            }
            else
            { //Coin
                timgPath = "Common/coin_icon";
                timeBezierType = kBezierEffectType.kBezierEffectTypeCoin;
                SCMainController.sharedMainController(true).updateAndLogCurrency("", tRewardCurrencyValue, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin
                    , "QUESTREWARDS", "");
            }

            SCBezierEffectControlLayer bezierEffectControlLayer = new GameObject().AddComponent(typeof(SCBezierEffectControlLayer)) as SCBezierEffectControlLayer;
            bezierEffectControlLayer.createBezierStars(starAnimationStartPosition, tRewardCurrencyValue, timeBezierType, timgPath, 0.0f);
        }

        if (tXp > 0)
        { //add xp
            SCLevelController.sharedSCLevelController(true).updateExperienceLevel(tXp, new Vector3(starAnimationStartPosition.x, starAnimationStartPosition.y));
        }

        if (!tRewardItemKey.Equals(""))
        { //add tool
            SCGameState.sharedGameState(true).getInventoryManager().addItemForKey(tRewardItemKey, 1, starAnimationStartPosition, true);
        }

        // Stage 3 is the last, so claiming it ends the quest as claimed; earlier stages advance
        // and then choose the next status.
        if (tCurrentStage == 3)
        {
            changeQuestStatus(questModel, sc_kQuestStatus.sc_kQuestStatusClaimable, sc_kQuestStatus.sc_kQuestStatusClaimed);
        }
        else
        {
            // tCurrentStage still holds the claimed stage, so tCurrentStage+1 is the target of the
            // new stage. Time-based quests call initiateQuestProgress and go back in progress.
            // Other quests go back in progress if their count is below the new target, or add a
            // completion and stay claimable if they already meet it, which shows the pop-up again.
            // Example: a count of 12 against a next target of 10 stays claimable.
            questModel.updateStageNum();
            if (tQuestVGModel.isTimeBased())
            {
                questModel.initiateQuestProgress();
                changeQuestStatus(questModel, sc_kQuestStatus.sc_kQuestStatusClaimable, sc_kQuestStatus.sc_kQuestStatusInProgress);
                reScheduleTimer();
            }
            else if (questModel.getCount() < tQuestVGModel.getCount(tCurrentStage+1))
            {
                changeQuestStatus(questModel, sc_kQuestStatus.sc_kQuestStatusClaimable, sc_kQuestStatus.sc_kQuestStatusInProgress);
            }
            else
            {
                incrementCompletedAchievements();
                changeQuestStatus(questModel, sc_kQuestStatus.sc_kQuestStatusClaimable, sc_kQuestStatus.sc_kQuestStatusClaimable);
            }
        }
        SCGameState.sharedGameState(true).resumePosting();
    }

    /// <summary>
    /// Looks in the normal map first, then in the time-based map; null if neither holds the key.
    /// </summary>
    public SCQuestModel getModelForKey(string metaKey)
    {
        SCQuestModel tMWrapper = (SCQuestModel)normalQuestsMap_.getValueForKey(metaKey);
        if (tMWrapper == null)
        {
            tMWrapper = (SCQuestModel)timeBasedQuestsMap_.getValueForKey(metaKey);
        }
        return tMWrapper;
    }

    public string getQuestsStatusString()
    {
        return (completedAchievements + " / " + totalAchievements);
    }

    /// <summary>
    /// Adding the same meta id again replaces the earlier model in that map.
    /// </summary>
    public void addQuestModelWR(SCQuestModel model)
    {
        if (model.isTimeBasedQuest())
        {
            timeBasedQuestsMap_.setKeyValue(model.getMetaId(), model);
        }
        else
        {
            normalQuestsMap_.setKeyValue(model.getMetaId(), model);
        }
    }

    /// <summary>
    /// The catalogue must be sorted before appending, since the append scan walks the sorted list
    /// from lastAppendedIndex.
    /// </summary>
    public void populateSortedVGItems()
    {
        sortQuestVGItems();
        appendQuestItemsUptoCurrentLevel();
        if (VGGameConfig.sharedInstance().isAmazonBuild() && SCGameState.sharedGameState(true).getGameMode() == sc_kGameMode.sc_kGameModeNormal)
        {
            loadGameCircleAchievement();
        }
    }

    /// <summary>
    /// Adds catalogue items the player's level allows, grouped by action type. The scan restarts at
    /// lastAppendedIndex; items already in their group are not appended again.
    /// </summary>
    public void appendQuestItemsUptoCurrentLevel()
    {
        int tVGModelsCount = sortedQuestVGItems_.count();
        // Returns once lastAppendedIndex is at or past the last index, so lists with fewer than
        // two items add nothing.
        if (lastAppendedIndex >= (tVGModelsCount - 1))
        {
            return;  // No elements to be appended
        }
        int tUserLevel = SCGameState.sharedGameState(true).getUser().getLevel();
        // lastAppendedIndex follows only the unbroken run of unlocked items from where the scan
        // starts, and it is set to i rather than past it. Unlocked items after the first locked
        // one are still added but get scanned again next time, and containsQuestItem keeps out
        // duplicates. Example: unlock levels 1, 1, 5, 2 at player level 3 add items 0, 1 and 3 and
        // leave the index at 1.
        bool contiguous = true;
        for (int i = lastAppendedIndex; i < tVGModelsCount; i++)
        {
            SCVGQuestItem tQuestVGModel = (SCVGQuestItem)(sortedQuestVGItems_.getValueAtIndex(i));
            int tQuestUnlockLevel = tQuestVGModel.getUnlockLevel();
            int tQuestType = tQuestVGModel.getType();
            if (tUserLevel >= tQuestUnlockLevel)
            {
                if (contiguous)
                {
                    lastAppendedIndex = i;
                }
                ELArray tItemsArray = (ELArray)typeBasedUnlockedVGItems_.getValueForKey(tQuestType);
                if (tItemsArray == null)
                {
                    tItemsArray = new ELArray();
                    typeBasedUnlockedVGItems_.setKeyValue(tQuestType, tItemsArray);
                }
                if (!containsQuestItem(tItemsArray, tQuestVGModel))
                {
                    tItemsArray.addValue(tQuestVGModel);
                }
            }
            else
            {
                contiguous = false;
            }
        }
    }

    /// <summary>
    /// Matches by key and skips null entries.
    /// </summary>
    private static bool containsQuestItem(ELArray items, SCVGQuestItem item)
    {
        int tCount = items.count();
        for (int i = 0; i < tCount; i++)
        {
            SCVGQuestItem tExisting = (SCVGQuestItem)items.getValueAtIndex(i);
            if (tExisting != null && tExisting.getKey().Equals(item.getKey()))
            {
                return true;
            }
        }
        return false;
    }

    public ELArray getOrderedVGItems()
    {
        return sortedQuestVGItems_;
    }

    void loadGameCircleAchievement()
    {
    }

    /// <summary>
    /// When the flag is off it starts the schedule and returns; otherwise it refreshes time slots
    /// first and restarts only if that left the schedule running. dt is not read.
    /// </summary>
    void checkAndRunScheduler(float dt)
    {
        if (!isTimeSchedularRunning)
        {
            runTimerSchedule();
            return;
        }
        updateTimeBasedQuestsSlots();
        if (isTimeSchedularRunning)
        {
            runTimerSchedule();
        }
    }

    /// <summary>
    /// Updates the slots of in-progress time-based quests; the schedule stops when none is in
    /// progress or every updated one ends in reset count.
    /// </summary>
    void updateTimeBasedQuestsSlots()
    {
        ELArray allAchievements = timeBasedQuestsMap_.getAllValuesN();
        int tWorkingCount = allAchievements.count();
        bool allComplete = true;
        for (int i = 0; i < tWorkingCount; i++)
        {
            SCQuestModel tQuestModel = (SCQuestModel)allAchievements.getValueAtIndex(i);
            if (tQuestModel.getStatus() == ((int)sc_kQuestStatus.sc_kQuestStatusInProgress))
            {
                tQuestModel.updateTimeSlotMap();
                if (tQuestModel.getStatus() != ((int)sc_kQuestStatus.sc_kQuestStatusResetCount))
                {
                    allComplete = false;
                }
            }
        }
        if (allComplete)
        {
            unscheduleAllSchedulers();
        }
    }

    void unscheduleAllSchedulers()
    {
        isTimeSchedularRunning = false;
    }

    /// <summary>
    /// Clearing the flag first makes checkAndRunScheduler take its start path.
    /// </summary>
    void reScheduleTimer()
    {
        if (isTimeSchedularRunning)
        {
            unscheduleAllSchedulers();
        }
        checkAndRunScheduler(0.0f);
    }

    /// <summary>
    /// Bubble sort used
    /// </summary>
	void sortQuestVGItems()
	{
        // The list is rebuilt from scratch from category (2, 3) on each call.
        VGCategory questCategory = VGObject.getCategory(2, 3);
        sortedQuestVGItems_ = new ELArray();
        ELArray tItemKeys = questCategory.getItems().getAllValuesN();
        int tVGItemCount = tItemKeys.count();
        for (int i = 0; i < tVGItemCount; i++)
        {
            SCVGQuestItem tQuestVGModel = (SCVGQuestItem)tItemKeys.getValueAtIndex(i);
            // Items are kept only if the bundled app version lies between their minimum and
            // maximum; time-based items also need a timer above 0 for each of stages 1 to 3.
            if (SCUtil.doVersionExistsBetween(ELUtil.getBundledVersion(), tQuestVGModel.getMinimumVersion(), tQuestVGModel.getMaximumVersion()))
            {
                if (tQuestVGModel.isTimeBased() == false)
                {
                    sortedQuestVGItems_.addValue(tQuestVGModel);
                }
                else
                {
                    if (tQuestVGModel.isTimeBased() == true && tQuestVGModel.getTimerMinutes(1) > 0 && tQuestVGModel.getTimerMinutes(2) > 0 && tQuestVGModel.getTimerMinutes(3) > 0)
                    {
                        sortedQuestVGItems_.addValue(tQuestVGModel);
                    }
                }
            }
        }

        // Bubble sort
        int n = 0;
        // Each pass moves the largest remaining sorting order to the end, so the scanned range
        // shrinks by one (limit - n), and sorting stops after a pass with no swap. Equal orders
        // are never swapped, so they keep catalogue order.
        bool swapped = true;
        int limit = sortedQuestVGItems_.count();
        while (swapped)
        {
            n++;
            swapped = false;
            for (int i = 0; i < limit - n; i++)
            {
                SCVGQuestItem switchOne = (SCVGQuestItem)sortedQuestVGItems_.getValueAtIndex(i);
                int firstInt = switchOne.getSortingOrder();

                SCVGQuestItem switchTwo = (SCVGQuestItem)sortedQuestVGItems_.getValueAtIndex(i + 1);
                int secondInt = switchTwo.getSortingOrder();

                if (firstInt > secondInt)
                { // Replacing the whole object, so just keep the swapping and don't care about sort values
                    sortedQuestVGItems_.replaceValueAtIndex(i, switchTwo);
                    sortedQuestVGItems_.replaceValueAtIndex((i + 1), switchOne);
                    swapped = true;
                }
            }
        }
        // Three stages per item: 10 items give a total of 30.
        totalAchievements = sortedQuestVGItems_.count() * 3;
    }

    /// <summary>
    /// Clears and sets the flag, then computes the shortest remaining time.
    /// </summary>
    void runTimerSchedule()
    {
        unscheduleAllSchedulers();
        isTimeSchedularRunning = true;
        int timeToSetSchedule = getTimeToSetSchedule();
    }

    /// <summary>
    /// Returns the smallest remaining time among in-progress time-based quests, cast to int, or
    /// 99999 when none is in progress or all are longer.
    /// </summary>
    int getTimeToSetSchedule()
    {
        ELArray allAchievements = timeBasedQuestsMap_.getAllValuesN();
        int tMinTimeLeftR = 99999;
        int tWorkingCount = allAchievements.count();
        for (int i = 0; i < tWorkingCount; i++)
        {
            SCQuestModel pQuestModel = (SCQuestModel)allAchievements.getValueAtIndex(i);
            if (pQuestModel.getStatus() == ((int)sc_kQuestStatus.sc_kQuestStatusInProgress))
            {
                long tTimeR = pQuestModel.getRemainingTime();
                if (tTimeR < tMinTimeLeftR)
                {
                    tMinTimeLeftR = (int)tTimeR;
                }
            }
        }

        return tMinTimeLeftR;
    }

    public void performQuestAction(sc_kQuestAction actionType, string actionItemKey, int count = 1)
    {
        // Only unlocked catalogue items grouped under this action type are considered; a type with
        // no unlocked items returns at once.
        ELArray tquestItems = (ELArray)typeBasedUnlockedVGItems_.getValueForKey((int)actionType);
        if (tquestItems == null)
        {
            return;
        }
        int tWorkingCount = tquestItems.count();
        for (int i = 0; i < tWorkingCount; i++)
        {
            SCVGQuestItem tQuestVGModel = (SCVGQuestItem)tquestItems.getValueAtIndex(i);
            if (tQuestVGModel != null)
            {
                bool freshCreationFlag = false;
                string tBaseId = tQuestVGModel.getKey();
                SCQuestModel ref_tQuestModel = getModelForKey(tBaseId);
                if (ref_tQuestModel == null)
                {
                    freshCreationFlag = true;
                    // A quest with no model gets a new one, which is added to the maps only if the
                    // action matches further down.
                    ref_tQuestModel = new SCQuestModel(tBaseId);
                }
                int tCurrentStage = (int)ref_tQuestModel.getStage();
                if (tCurrentStage == 0)
                { // no stage of this achievement has been completed.
                    continue;
                }
                int tCurrentStatus = ref_tQuestModel.getStatus();
                // Claimed quests and quests with no status never count actions.
                if (tCurrentStatus == ((int)sc_kQuestStatus.sc_kQuestStatusClaimed) || tCurrentStatus == ((int)sc_kQuestStatus.sc_kQuestStatusNone))
                {
                    continue;
                }
                bool isTimeBasedQuest = tQuestVGModel.isTimeBased();
                // Claimable time-based quests are skipped; claimable normal quests keep counting
                // until they reach the stage 3 target, carrying progress into later stages.
                if (tCurrentStatus == ((int)sc_kQuestStatus.sc_kQuestStatusClaimable))
                {
                    if (isTimeBasedQuest)
                    {
                        continue;
                    }
                    else
                    {
                        if (ref_tQuestModel.getCount() >= tQuestVGModel.getCount(3))
                        {
                            continue;
                        }
                    }
                }

                int subType = tQuestVGModel.getSubType();
                // Specific quests need actionItemKey to equal the item id, while "all" quests
                // count any item; anything else is logged and skipped.
                if ((subType == ((int)sc_kQuestActionSubType.sc_kQuestActionSubTypeSpecific) && actionItemKey == tQuestVGModel.getItemId()) || (subType == ((int)sc_kQuestActionSubType.sc_kQuestActionSubTypeAll)))
                {
                    if (freshCreationFlag)
                    {
                        // for quests which are not initiated for a new user
                        addQuestModelWR(ref_tQuestModel);
                        if (isTimeBasedQuest)
                        {
                            reScheduleTimer();
                        }
                    }
                    // A time-based quest in reset count calls initiateQuestProgress and goes back
                    // in progress; since tCurrentStatus still holds reset count, it cannot become
                    // claimable in this same call.
                    if (isTimeBasedQuest && !freshCreationFlag && tCurrentStatus == ((int)sc_kQuestStatus.sc_kQuestStatusResetCount))
                    {
                        ref_tQuestModel.initiateQuestProgress();
                        changeQuestStatus(ref_tQuestModel, sc_kQuestStatus.sc_kQuestStatusResetCount, sc_kQuestStatus.sc_kQuestStatusInProgress);
                        reScheduleTimer();
                    }
                    ref_tQuestModel.incrementCount(count);
                    VGGameConfig.sharedInstance().isAmazonBuild();
                    // Completion needs the count to reach the current stage target and the status
                    // read before the increment to be in progress. Example: target 5, count 4 and
                    // an action count of 1 give 5 and make the quest claimable.
                    if (ref_tQuestModel.getCount() >= tQuestVGModel.getCount(tCurrentStage) && tCurrentStatus == ((int)sc_kQuestStatus.sc_kQuestStatusInProgress))
                    {
                        incrementCompletedAchievements();
                        changeQuestStatus(ref_tQuestModel, sc_kQuestStatus.sc_kQuestStatusInProgress, sc_kQuestStatus.sc_kQuestStatusClaimable);
                        if (isTimeBasedQuest)
                        {
                            reScheduleTimer();
                        }
                    }
                }
                else
                {
                    SC.Log("wrong sub type");
                    continue;
                }
            }
        }
    }

    public int getCompletedAchievementsCount()
    {
        return completedAchievements;
    }

    /// <summary>
    /// Rebuilds the unlocked groups from the start of a freshly sorted catalogue; the quest models
    /// themselves are kept.
    /// </summary>
    public void refreshMetaModelsForQuestManager()
    {
        lastAppendedIndex = 0;
        typeBasedUnlockedVGItems_ = new ELMapI();
        populateSortedVGItems();
    }
}
