/*
 * Runs the farm game's step-by-step tutorial. A table of SCTutorialModel entries is rebuilt on
 * construction and on every language change; each entry gives a step its successor, a repetition
 * count and its text. playTutorial stores a step on the user and schedules a handler after a
 * delay. performDelayedExecution reads the stored step back, shows the matching popup,
 * Tutorial_Racoon guide or Tutorial_Arrow, and records each piece it shows in a bool flag. Game
 * code reports progress through updateCounter and setDone, which write a per-step bit into one of
 * two user flag words, hide the flagged pieces, take farm objects out of tutorial mode and play
 * the successor when there is one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BitBenderGames;
using UnityEngine;

public class SCTutorialManager
{
    /// <summary>
    /// Upper bound for step values kept in the second user flag word; isDone, embedTutorialBit and
    /// playTutorial all compare step values against it. The bit index is the step value modulo 32,
    /// so a step valued 40 would use bit 8 of that word.
    /// </summary>
    private const int TUTORIAL_STEP_LAST_FLAG_BIT = 63;

    /// <summary>
    /// Step table keyed by the int value of each kTutorialStep. loadTutorialMeta empties and
    /// refills it, and every lookup in this class casts the stored value back to SCTutorialModel.
    /// </summary>
    private ELMapI
        tutorialModels;

    /// <summary>
    /// Each flag records that performDelayedExecution put that piece on screen, so
    /// removeAndCleanObjects and removeObjectsOnGameReset hide only what is really showing and then
    /// clear the flag. arrowObj also gates placeArrowOnGrid and updateArrowPosition, and racoonObj
    /// gates the text refresh in updateTutorialDialogMessage.
    /// </summary>
    private bool
    
    arrowObj,
    racoonObj,
    tutorialPopUp,
    messagePopUp,
    commonPopUp,
    cropHarvesting,
    buyChicken,
    breadMaker;

    /// <summary>
    /// Cached by setPositionsForTutorialArrow from the first plow patch, the hen and the orders
    /// board. GridPoint is a struct, so until that method runs these hold zero coordinates, and the
    /// guide and arrows placed relative to them are offset from the grid origin.
    /// </summary>
    private GridPoint
    
    patchGridPosition,
    chickenPenGridPosition,
    orderBoardGridPosition;

    /// <summary>
    /// Builds the step table immediately, so playTutorial, setDone, updateCounter and the other
    /// lookups have models from their first call.
    /// </summary>
    public SCTutorialManager()
    {
         loadTutorialMeta();
    }

    /// <summary>
    /// Rebuilds the step table with freshly localized text; performLanguageChangedTasks calls it
    /// again so the messages follow a language switch. Each model is created with its step, the
    /// step that setDone plays after it (kTutorialNone ends a chain), the repetition count that
    /// updateCounter must reach, a layer constant, a message and a title. Visual steps carry a
    /// title and no message, while note and action steps carry a message and no title.
    /// </summary>
    private void loadTutorialMeta()
    {
        SC.Log("load tutorial meta");

        // The map is created only once; later calls reuse the same instance.
        if(tutorialModels == null)
        {
            tutorialModels = new ELMapI();
        }

        // Clearing first means a reload keeps no entry from an earlier build, for example the
        // train steps that are added only inside the reskin check below.
        tutorialModels.emptyMap();

        string welcomeNote = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_WELCOME_NOTE);
        // The introduction story carries no text and leads straight to the welcome note.
        // performDelayedExecution has no case for it, and its repetition count of 0 makes the
        // dialog update return early, so playing it shows nothing.
        SCTutorialModel tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialIntroductionStory, kTutorialStep.kTutorialWelcomeNote, 0, " ", "", "");

        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialIntroductionStory, tutorialModel);

        // First chain: welcome note, crop harvesting visual and action, seeding visual and action,
        // growing-time note, multiply visual, explore note, chicken purchase, chicken feeding, egg
        // speed-up and egg collection, ending in kTutorialNone. The two crop actions need 6
        // repetitions each, and the chicken and egg actions need 3 each.
        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialWelcomeNote, kTutorialStep.kTutorialCropsHarvestingVisual, 0, Constants.TUTORIAL_MESSAGE_LAYER, welcomeNote, "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialWelcomeNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialCropsHarvestingVisual, kTutorialStep.kTutorialCropsHarvestingAction, 0, Constants.TUTORIAL_CROPS_SEEDING, "", ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CROPS_HARVESTING_TITLE));
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialCropsHarvestingVisual, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialCropsHarvestingAction, kTutorialStep.kTutorialCropsSeedingVisual, 6, Constants.TUTORIAL_RACOON, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CROPS_HARVESTING_ACTION), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialCropsHarvestingAction, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialCropsSeedingVisual, kTutorialStep.kTutorialCropsSeedingAction, 0, Constants.TUTORIAL_CROPS_SEEDING, "", ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CROPS_SEEDING_TITLE));
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialCropsSeedingVisual, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialCropsSeedingAction, kTutorialStep.kTutorialCropsTakeTimeNote, 6, Constants.TUTORIAL_RACOON, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CROPS_SEEDING_ACTION), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialCropsSeedingAction, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialCropsTakeTimeNote, kTutorialStep.kTutorialCropsMultiplyVisual, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CROPS_TAKETIME_NOTE), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialCropsTakeTimeNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialCropsMultiplyVisual, kTutorialStep.kTutorialExploreNote, 0, Constants.TUTORIAL_CROPS_MULTIPLY, "", ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CROPS_MULTIPLY_TITLE));
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialCropsMultiplyVisual, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialExploreNote, kTutorialStep.kTutorialChickenPurchaseVisual, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_EXPLORE_FARM_NOTE), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialExploreNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialChickenPurchaseVisual, kTutorialStep.kTutorialChickenPurchaseAction, 0, Constants.TUTORIAL_CHICKEN_PURCHASE, "", ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_TITLE));
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialChickenPurchaseVisual, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialChickenPurchaseAction, kTutorialStep.kTutorialChickenFeedVisual, 3, Constants.TUTORIAL_RACOON, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_ACTION), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialChickenPurchaseAction, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialChickenFeedVisual, kTutorialStep.kTutorialChickenFeedAction, 0, Constants.TUTORIAL_CHICKEN_FEEDING, "", ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CHICKEN_FEED_TITLE));
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialChickenFeedVisual, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialChickenFeedAction, kTutorialStep.kTutorialSpeedUpEggAction, 3, Constants.TUTORIAL_RACOON, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CHICKEN_FEED_ACTION), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialChickenFeedAction, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialSpeedUpEggAction, kTutorialStep.kTutorialEggCollectVisual, 3, Constants.TUTORIAL_RACOON, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_SPEED_UP_EGG_ACTION), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialSpeedUpEggAction, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialEggCollectVisual, kTutorialStep.kTutorialEggCollectAction, 0, Constants.TUTORIAL_EGG_COLLECT, "", ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_EGG_COLLECT_TITLE));
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialEggCollectVisual, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialEggCollectAction, kTutorialStep.kTutorialNone, 3, Constants.TUTORIAL_RACOON, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_EGG_COLLECT_ACTION), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialEggCollectAction, tutorialModel);

        // Second chain: bread making note, buy the maker, speed up its construction, remove its
        // cover, bread maker visual, make bread, speed up the bread, then the truck arrival, order
        // board, shipping, truck return and collection steps, the thank-you note and the guest
        // user note. Every action in this chain needs a single repetition.
        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialBreadMakingNote, kTutorialStep.kTutorialBuyBreadMakerAction, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_BREAD_MAKING_NOTE), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialBreadMakingNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialBuyBreadMakerAction, kTutorialStep.kTutorialSpeedUpMakerConsAction, 1, Constants.TUTORIAL_RACOON, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_BUY_BREAD_MAKER_ACTION), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialBuyBreadMakerAction, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialSpeedUpMakerConsAction, kTutorialStep.kTutorialRemoveCoverAction, 1, Constants.TUTORIAL_RACOON, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_SPEEDUP_MAKER_CONSTRUCTION_ACTION), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialSpeedUpMakerConsAction, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialRemoveCoverAction, kTutorialStep.kTutorialBreadMakingVisual, 1, Constants.TUTORIAL_RACOON, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_REMOVE_MAKER_COVER_ACTION), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialRemoveCoverAction, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialBreadMakingVisual, kTutorialStep.kTutorialBreadMakingAction, 0, Constants.TUTORIAL_BREAD_MAKER, "", ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_BREAD_MAKER_TITLE));
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialBreadMakingVisual, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialBreadMakingAction, kTutorialStep.kTutorialSpeedUpBreadAction, 1, Constants.TUTORIAL_RACOON, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_BREAD_MAKING_ACTION), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialBreadMakingAction, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialSpeedUpBreadAction, kTutorialStep.kTutorialTruckArrivalStart, 1, Constants.TUTORIAL_RACOON, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_BREAD_SPEED_UP_ACTION), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialSpeedUpBreadAction, tutorialModel);

        // Truck arrival start has no layer and no text. performDelayedExecution uses it only to
        // pan the camera and reset the truck before the arrival note follows.
        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialTruckArrivalStart, kTutorialStep.kTutorialTruckArrivalNote, 0, "", "", "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialTruckArrivalStart, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialTruckArrivalNote, kTutorialStep.kTutorialOrderBoardInfoNote, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_TRUCK_ARRIVAL_NOTE), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialTruckArrivalNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialOrderBoardInfoNote, kTutorialStep.kTutorialOrderBoardTapAction, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_ORDER_BOARD_INFO_NOTE), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialOrderBoardInfoNote, tutorialModel);

        // This text and the daily login note's text are fetched through
        // SCUtil.getLocalizedStringForReskin instead of directly through ELLocaleManager.
        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialOrderBoardTapAction, kTutorialStep.kTutorialOrderShipNote, 1, Constants.TUTORIAL_RACOON, SCUtil.getLocalizedStringForReskin(Constants.LOCALIZE_KEY_TUTORIAL_ORDER_BOARD_TAP_ACTION), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialOrderBoardTapAction, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialOrderShipNote, kTutorialStep.kTutorialTruckReturnWaitAction, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_ORDER_SHIP_NOTE), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialOrderShipNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialTruckReturnWaitAction, kTutorialStep.kTutorialTruckCollectAction, 1, Constants.TUTORIAL_RACOON, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_TRUCK_RETURN_WAIT_ACTION), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialTruckReturnWaitAction, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialTruckCollectAction, kTutorialStep.kTutorialThankYouNote, 1, Constants.TUTORIAL_RACOON, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_TRUCK_COLLECT_ACTION), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialTruckCollectAction, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialThankYouNote, kTutorialStep.kTutorialGuestUserNote, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_THANK_YOU_NOTE), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialThankYouNote, tutorialModel);

        // The guest user note ends the second chain. playTutorial never displays it and marks it
        // done at once; embedTutorialBit then schedules the daily login note if that note is not
        // yet done.
        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialGuestUserNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_GUEST_USER_NOTE), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialGuestUserNote, tutorialModel);

        // From here on the entries are standalone notes whose successor is kTutorialNone, so
        // calling setDone on one of them starts nothing further.
        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialDailyLoginNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, SCUtil.getLocalizedStringForReskin(Constants.LOCALIZE_KEY_TUTORIAL_DAILY_LOGIN_NOTE), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialDailyLoginNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialRegistrationNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_REGISTRATION_INTRO), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialRegistrationNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialRegistrationRemainderNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_REGISTRATION_REAMAINDER), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialRegistrationRemainderNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialShopIntroductionNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_SHOP_INTRO), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialShopIntroductionNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialShopPriceAndQuantityNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_SHOP_ADJUST_PRICE), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialShopPriceAndQuantityNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialShopPostSaleNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_SHOP_POST_SALE), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialShopPostSaleNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialNewspaperAdIntroNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_NEWSPAPER_AD_INTRO), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialNewspaperAdIntroNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialSocialIntroFriendNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_SOCIAL_FRIEND_INTRO), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialSocialIntroFriendNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialSocialIntroFollowerNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_SOCIAL_FOLLOWER_INTRO), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialSocialIntroFollowerNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialNeigbourLikeAndFollowNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_VISITING_LIKE), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialNeigbourLikeAndFollowNote, tutorialModel);

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialAchievementIntroNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_ACHIEVEMENT_INTRO), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialAchievementIntroNote, tutorialModel);

        // The two train intro steps exist only under this reskin, with the NPC step leading to the
        // station step. In other builds they have no model, so performDelayedExecution returns at
        // its null check for them.
        if(VGGameConfig.sharedInstance().isGreenAcresReskin())
        {
            tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialTrainIntroNPC, kTutorialStep.kTutorialTrainIntroStation, 1, Constants.TUTORIAL_RACOON, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_RACOON), "");
            tutorialModels.setKeyValue((int)kTutorialStep.kTutorialTrainIntroNPC, tutorialModel);

            tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialTrainIntroStation, kTutorialStep.kTutorialNone, 1, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO_CONTINUED), "");
            tutorialModels.setKeyValue((int)kTutorialStep.kTutorialTrainIntroStation, tutorialModel);
        }

        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialTrainOrderIntroNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_TRAIN_ORDERS_INTRO), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialTrainOrderIntroNote, tutorialModel);
        
        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialDeadTreeIntroNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_DEAD_TREE_INTRO), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialDeadTreeIntroNote, tutorialModel);
        
        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialBarnSiloItemSaleNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER, ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_BARNSILO_ITEM_SALE), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialBarnSiloItemSaleNote, tutorialModel);
        
        tutorialModel = new SCTutorialModel(kTutorialStep.kTutorialGiftCatalogIntroNote, kTutorialStep.kTutorialNone, 0, Constants.TUTORIAL_MESSAGE_LAYER,  ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_GIFT_CATALOG_INTRO), "");
        tutorialModels.setKeyValue((int)kTutorialStep.kTutorialGiftCatalogIntroNote, tutorialModel);
    }

    /// <summary>
    /// Shows the UI for the step stored on the user rather than for a passed-in step, so it relies
    /// on playTutorial having written that step first. Each case shows popups, the guide or the
    /// arrow and sets the matching flag. After the switch, the guide's text is refreshed with the
    /// remaining repetition count, unless a case returned early.
    /// </summary>
    private void performDelayedExecution()
    {
        SCGameState gameState = SCGameState.sharedGameState();
        SCMainController mainController = SCMainController.sharedMainController();
        string messageString = " ";
        int currentTutorialStep = gameState.getUser().getTutorialStep();
        // A missing model ends the call with nothing shown. This happens for kTutorialNone, for
        // steps never registered and for train steps outside the reskin.
        SCTutorialModel tutorialModel = (SCTutorialModel)tutorialModels.getValueForKey(currentTutorialStep);

        if (tutorialModel == null)
        {
            return;
        }

        // The visual steps use this title; the note and action steps read getMessageString
        // instead.
        messageString = tutorialModel.getTitleLable();
        // Cleared before the switch so that afterwards the flag reflects only an arrow shown for
        // this step. Clearing it does not hide an arrow already on screen.
        arrowObj = false;

        switch (currentTutorialStep)
        {
        case (int)kTutorialStep.kTutorialTruckArrivalStart:
            {
                // Closes any open attribute window, pans over one second to a fixed grid point and
                // puts the order truck into its pre-turn tutorial state. No popup or flag is set
                // for this step.
                mainController.removeAttributeWindow();
                GridPoint destinationGridPoint;
                destinationGridPoint.x = 32;
                destinationGridPoint.y = 45;
                mainController.moveLayerToModelPoint(destinationGridPoint, 1f);
                SCOrderTruck.sharedInstance().resetTruckPosition(SCOrderTruck.kTruckStates.kSCTruckTutorialB4Turn);
                break;
            }

        case (int)kTutorialStep.kTutorialDeadTreeIntroNote:
            {
                // The harvest frequency of the tree object stored under this key is passed as the
                // numeric argument of SetDescription. The other note cases pass 0.
                int currentHarvestCount = ((SCVGTreeProduct)VGObject.getObjectForKey("1_5_1")).getHarvestFrequency();
                SCControlLayer.Instance.Tutorial_MessageLayer.SetDescription(tutorialModel.getMessageString(), currentHarvestCount, "");
                SCControlLayer.Instance.Tutorial_MessageLayer.showPopUp();
                messagePopUp = true;
                break;
            }

        case (int)kTutorialStep.kTutorialOrderShipNote:
            {
                SCControlLayer.Instance.Tutorial_MessageLayer.SetDescription(tutorialModel.getMessageString(), 0, "");
                SCControlLayer.Instance.Tutorial_MessageLayer.showPopUp();
                messagePopUp = true;
                SCGameState.sharedGameState().getStarterPackManager();
                break;
            }

        case (int)kTutorialStep.kTutorialWelcomeNote:
            {
                // The localized game name is passed as the third argument of SetDescription; every
                // other message case passes an empty string there.
                string bundleName = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_GAME_NAME);
                SCControlLayer.Instance.Tutorial_MessageLayer.SetDescription(tutorialModel.getMessageString(), 0, bundleName);
                SCControlLayer.Instance.Tutorial_MessageLayer.showPopUp();
                messagePopUp = true;
                break;
            }

        // All these notes share the single message layer popup, filled with their plain stored
        // text.
        case (int)kTutorialStep.kTutorialCropsTakeTimeNote:
        case (int)kTutorialStep.kTutorialExploreNote:
        case (int)kTutorialStep.kTutorialBreadMakingNote:
        case (int)kTutorialStep.kTutorialTruckArrivalNote:
        case (int)kTutorialStep.kTutorialOrderBoardInfoNote:
        case (int)kTutorialStep.kTutorialThankYouNote:
        case (int)kTutorialStep.kTutorialDailyLoginNote:
        case (int)kTutorialStep.kTutorialGuestUserNote:
        case (int)kTutorialStep.kTutorialGiftCatalogIntroNote:
        case (int)kTutorialStep.kTutorialRegistrationNote:
        case (int)kTutorialStep.kTutorialRegistrationRemainderNote:
        case (int)kTutorialStep.kTutorialShopIntroductionNote:
        case (int)kTutorialStep.kTutorialShopPriceAndQuantityNote:
        case (int)kTutorialStep.kTutorialShopPostSaleNote:
        case (int)kTutorialStep.kTutorialNewspaperAdIntroNote:
        case (int)kTutorialStep.kTutorialSocialIntroFriendNote:
        case (int)kTutorialStep.kTutorialSocialIntroFollowerNote:
        case (int)kTutorialStep.kTutorialNeigbourLikeAndFollowNote:
        case (int)kTutorialStep.kTutorialAchievementIntroNote:
        case (int)kTutorialStep.kTutorialTrainOrderIntroNote:
        case (int)kTutorialStep.kTutorialBarnSiloItemSaleNote:
            {
                SCControlLayer.Instance.Tutorial_MessageLayer.SetDescription(tutorialModel.getMessageString(), 0, "");
                SCControlLayer.Instance.Tutorial_MessageLayer.showPopUp();
                messagePopUp = true;
                break;
            }

        case (int)kTutorialStep.kTutorialCropsHarvestingVisual:
            {
                // The harvest visual has its own dedicated popup and flag, separate from the
                // common popup used by the other visual steps.
                SCControlLayer.Instance.Tutorial_HarvestCrop.SetTitle(messageString);
                SCControlLayer.Instance.Tutorial_HarvestCrop.showPopUp();
                cropHarvesting = true;
                break;
            }
            
        case (int)kTutorialStep.kTutorialTrainIntroNPC:
            {
                // The transition time is set before focusing so that the 0.5 s duration applies to
                // this move. The target is a fixed world position.
                Vector3 endLockPosition = new Vector3(2456f, -831f, 0);
                FocusCameraOnItem.Instance.TransitionDuration = 0.5f;
                FocusCameraOnItem.Instance.FocusCameraOnTarget(endLockPosition);
                
                SCControlLayer.Instance.Tutorial_MessageLayer.SetDescription(tutorialModel.getMessageString(), 0, "");
                SCControlLayer.Instance.Tutorial_MessageLayer.showPopUp();
                messagePopUp = true;
                break;
            }
            
        case (int)kTutorialStep.kTutorialTrainIntroStation:
            {
                // If the train repair state is already kgTrainCalled, the station note is skipped
                // and no flag is set, but the dialog refresh after the switch still runs.
                if(SCGameState.sharedGameState().getTrainOrdersManager().getTrainRepairStatus() != kGTrainRepairModeType.kgTrainCalled)
                {
                    SCControlLayer.Instance.Tutorial_MessageLayer.SetDescription(tutorialModel.getMessageString(), 0, "");
                    SCControlLayer.Instance.Tutorial_MessageLayer.showPopUp();
                    messagePopUp = true;
                }
                
                break;
            }

        case (int)kTutorialStep.kTutorialCropsHarvestingAction:
        case (int)kTutorialStep.kTutorialCropsSeedingAction:
            {
                // Both pieces are placed relative to the cached patch. For a patch at (20, 30) the
                // guide sits at (19, 25) and the arrow at grid (18, 27), converted to a screen
                // position. Both crop actions pass kTutorialCropsHarvestingAction as the arrow's
                // kind.
                SCControlLayer.Instance.Tutorial_Racoon.setDescription(tutorialModel.getMessageString());
                SCControlLayer.Instance.Tutorial_Racoon.setPositionByGridPoint(
                    new GridPoint(patchGridPosition.x - 1, patchGridPosition.y - 5));
                SCControlLayer.Instance.Tutorial_Racoon.showPopUp();
                racoonObj = true;

                SCControlLayer.Instance.Tutorial_Arrow.ShowPopUp(kTutorialStep.kTutorialCropsHarvestingAction,
                    (Vector3)SCSettings.GetPositionAtGridPoint(new GridPoint(patchGridPosition.x - 2, patchGridPosition.y - 3)));
                arrowObj = true;
                break;
            }

        case (int)kTutorialStep.kTutorialCropsMultiplyVisual:
            {
                SCControlLayer.Instance.Tutorial_CommonPopUp.setTitle(messageString);
                // The shared popup is told which step it is showing; the seeding, chicken feeding
                // and egg collection visuals reuse it in the same way.
                SCControlLayer.Instance.Tutorial_CommonPopUp.showPopUp(kTutorialStep.kTutorialCropsMultiplyVisual);
                commonPopUp = true;
                break;
            }

        case (int)kTutorialStep.kTutorialCropsSeedingVisual:
            {
                SCControlLayer.Instance.Tutorial_CommonPopUp.setTitle(messageString);
                SCControlLayer.Instance.Tutorial_CommonPopUp.showPopUp(kTutorialStep.kTutorialCropsSeedingVisual);
                commonPopUp = true;
                break;
            }

        case (int)kTutorialStep.kTutorialChickenPurchaseVisual:
            {
                SCControlLayer.Instance.Tutorial_BuyChicken.setTitle(messageString);
                SCControlLayer.Instance.Tutorial_BuyChicken.showPopUp();
                buyChicken = true;
                break;
            }

        case (int)kTutorialStep.kTutorialEggCollectVisual:
            {
                SCControlLayer.Instance.Tutorial_CommonPopUp.setTitle(messageString);
                SCControlLayer.Instance.Tutorial_CommonPopUp.showPopUp(kTutorialStep.kTutorialEggCollectVisual);
                commonPopUp = true;
                break;
            }

        case (int)kTutorialStep.kTutorialChickenFeedVisual:
            {
                SCControlLayer.Instance.Tutorial_CommonPopUp.setTitle(messageString);
                SCControlLayer.Instance.Tutorial_CommonPopUp.showPopUp(kTutorialStep.kTutorialChickenFeedVisual);
                commonPopUp = true;
                break;
            }

        case (int)kTutorialStep.kTutorialChickenPurchaseAction:
            {
                // The guide sits by the cached hen position, as in the feeding steps. The arrow
                // instead points at the shop button, in screen coordinates taken from the control
                // layer.
                SCControlLayer.Instance.Tutorial_Racoon.setDescription(tutorialModel.getMessageString());
                SCControlLayer.Instance.Tutorial_Racoon.setPositionByGridPoint(
                    new GridPoint(chickenPenGridPosition.x - 1, chickenPenGridPosition.y - 5));
                SCControlLayer.Instance.Tutorial_Racoon.showPopUp();
                racoonObj = true;

                Vector2 positionForShopButton = new Vector2(
                    SCControlLayer.sharedControlLayer().getShopButtonPosition().x,
                    SCControlLayer.sharedControlLayer().getShopButtonPosition().y
                );
                SCControlLayer.Instance.Tutorial_Arrow.ShowPopUp(kTutorialStep.kTutorialChickenPurchaseAction,
                    positionForShopButton);
                arrowObj = true;
                break;
            }

        case (int)kTutorialStep.kTutorialChickenFeedAction:
        case (int)kTutorialStep.kTutorialSpeedUpEggAction:
        case (int)kTutorialStep.kTutorialEggCollectAction:
            {
                // The guide sits at offset (-1, -5) from the hen. The camera pans over one second
                // to offset (-4, -4), which is the same point the arrow marks.
                SCControlLayer.Instance.Tutorial_Racoon.setDescription(tutorialModel.getMessageString());
                SCControlLayer.Instance.Tutorial_Racoon.setPositionByGridPoint(
                    new GridPoint(chickenPenGridPosition.x - 1, chickenPenGridPosition.y - 5));
                SCControlLayer.Instance.Tutorial_Racoon.showPopUp();
                racoonObj = true;

                mainController.moveLayerToModelPoint(
                    new GridPoint(chickenPenGridPosition.x - 4, chickenPenGridPosition.y - 4), 1f
                );

                // The speed-up arrow is used only when the step is the egg speed-up and an open
                // attribute window reports a speed-up option. Every other case, including the
                // speed-up step with no window open, shows the arrow with the egg collection kind
                // at the same grid spot.
                SCAttributeWindow attributeWindow = mainController.attributeWindow_;
                bool isSpeedUpEgg = (currentTutorialStep == (int)kTutorialStep.kTutorialSpeedUpEggAction);
                bool isSpeedupOptionAvailableForEgg = (attributeWindow != null)
                                                && (attributeWindow.isSpeedUpOptionAvailable());
                if (isSpeedUpEgg && isSpeedupOptionAvailableForEgg)
                {
                    SCControlLayer.Instance.Tutorial_Arrow.ShowPopUp(kTutorialStep.kTutorialSpeedUpEggAction,
                                                                        (Vector3)SCSettings.GetPositionAtGridPoint(
                                                                            new GridPoint(chickenPenGridPosition.x - 4,
                                                                                          chickenPenGridPosition.y - 4)
                                                                        )
                                            );
                    arrowObj = true;
                }
                else
                {
                    SCControlLayer.Instance.Tutorial_Arrow.ShowPopUp(kTutorialStep.kTutorialEggCollectAction,
                                                                        (Vector3)SCSettings.GetPositionAtGridPoint(
                                                                            new GridPoint(chickenPenGridPosition.x - 4,
                                                                                          chickenPenGridPosition.y - 4)
                                                                        )
                                            );
                    arrowObj = true;
                }

                break;
            }

        case (int)kTutorialStep.kTutorialBreadMakingVisual:
            {
                SCControlLayer.Instance.Tutorial_BreadMaker.setTitle(messageString);
                SCControlLayer.Instance.Tutorial_BreadMaker.ShowPopUp();
                breadMaker = true;
                break;
            }

        case (int)kTutorialStep.kTutorialRemoveCoverAction:
        case (int)kTutorialStep.kTutorialBreadMakingAction:
        case (int)kTutorialStep.kTutorialSpeedUpMakerConsAction:
        case (int)kTutorialStep.kTutorialSpeedUpBreadAction:
            {
                SCControlLayer.Instance.Tutorial_Racoon.setDescription(tutorialModel.getMessageString());

                // With no bread maker the method returns here. The guide text has already been set
                // but the guide is never shown, and the dialog refresh at the end is skipped as
                // well.
                SCUIMaker makerObject = SCGameState.sharedGameState().getFarmManager().getMakerForKey(Constants.KEY_BREAD_MAKER);
                if (makerObject == null)
                {
                    return;
                }

                GridPoint makerGridPosition = makerObject.modelObject_.getLocation();

                // For a maker at (40, 20) the guide goes to (37, 14), and any grid-based arrow
                // below goes to (36, 16).
                GridPoint racoonGridPoint = new GridPoint(makerGridPosition.x - 3, makerGridPosition.y - 6);
                SCControlLayer.Instance.Tutorial_Racoon.setPositionByGridPoint(racoonGridPoint);
                SCControlLayer.Instance.Tutorial_Racoon.showPopUp();
                racoonObj = true;

                SCAttributeWindow breadMakerAttributeWindow = mainController.attributeWindow_;
                bool isSpeedupOptionAvailable = (breadMakerAttributeWindow != null)
                                          && (breadMakerAttributeWindow.isSpeedUpOptionAvailable());

                // The two speed-up steps point at the attribute window's speed-up button when one
                // is available. Making bread points at the maker's grid spot. Every other path,
                // including a speed-up step with no available button, shows the remove-cover arrow
                // at that same spot.
                if ((
                    (currentTutorialStep == (int)kTutorialStep.kTutorialSpeedUpMakerConsAction)
                        || (currentTutorialStep == (int)kTutorialStep.kTutorialSpeedUpBreadAction)
                    ) && (isSpeedupOptionAvailable))
                {
                    if (currentTutorialStep == (int)kTutorialStep.kTutorialSpeedUpBreadAction)
                    {
                        SCControlLayer.Instance.Tutorial_Arrow.ShowPopUp(kTutorialStep.kTutorialSpeedUpBreadAction,
                            breadMakerAttributeWindow.getPositionForComponent(kAttributeWindowComponentType.kComponentSpeedUpButton));
                    }
                    else
                    {
                        SCControlLayer.Instance.Tutorial_Arrow.ShowPopUp(kTutorialStep.kTutorialSpeedUpMakerConsAction,
                            breadMakerAttributeWindow.getPositionForComponent(kAttributeWindowComponentType.kComponentSpeedUpButton));
                    }

                }
                else if (currentTutorialStep == (int)kTutorialStep.kTutorialBreadMakingAction)
                {
                    SCControlLayer.Instance.Tutorial_Arrow.ShowPopUp(kTutorialStep.kTutorialBreadMakingAction,
                        (Vector3)SCSettings.GetPositionAtGridPoint(new GridPoint(makerGridPosition.x - 4, makerGridPosition.y - 4)));
                }
                else
                {
                    SCControlLayer.Instance.Tutorial_Arrow.ShowPopUp(kTutorialStep.kTutorialRemoveCoverAction,
                        (Vector3)SCSettings.GetPositionAtGridPoint(new GridPoint(makerGridPosition.x - 4, makerGridPosition.y - 4)));
                }

                arrowObj = true;
                // The maker is put into tutorial mode for all four steps.
                // resetTutorialModeOnTutorialObjects turns it off again for the cover and speed-up
                // steps.
                makerObject.setTutorialMode(true);

                break;
            }

        case (int)kTutorialStep.kTutorialOrderBoardTapAction:
            {
                // Truck taps are enabled here. The guide stands on the board's own grid point with
                // no offset, while the camera and the arrow use the point (-4, -4) from it.
                SCOrderTruck.sharedInstance().setTouchable(true);
                SCControlLayer.Instance.Tutorial_Racoon.setDescription(tutorialModel.getMessageString());
                SCControlLayer.Instance.Tutorial_Racoon.setPositionByGridPoint(
                    new GridPoint(orderBoardGridPosition.x, orderBoardGridPosition.y));
                SCControlLayer.Instance.Tutorial_Racoon.showPopUp();
                racoonObj = true;

                SCOrdersBoard ordersBoard = SCGameState.sharedGameState().getOrdersManager().getSCOrdersBoard();
                Vector2 destinationScreenPosition = SCSettings.GetPositionAtGridPoint(new GridPoint(
                    orderBoardGridPosition.x - 4,
                    orderBoardGridPosition.y - 4));

                FocusCameraOnItem.Instance.FocusCameraOnTarget(destinationScreenPosition);

                SCControlLayer.Instance.Tutorial_Arrow.ShowPopUp(
                    kTutorialStep.kTutorialOrderBoardTapAction, (Vector3)destinationScreenPosition);
                arrowObj = true;
                break;
            }

        case (int)kTutorialStep.kTutorialBuyBreadMakerAction:
            {
                SCControlLayer.Instance.Tutorial_Racoon.setDescription(tutorialModel.getMessageString());
                // One fixed grid point serves as both the guide position and the camera focus; the
                // arrow points at the shop button instead.
                SCControlLayer.Instance.Tutorial_Racoon.setPositionByGridPoint(new GridPoint(50, 25));
                SCControlLayer.Instance.Tutorial_Racoon.showPopUp();
                FocusCameraOnItem.Instance.FocusCameraOnTarget((Vector3)SCSettings.GetPositionAtGridPoint(new GridPoint(50, 25)));
                racoonObj = true;

                Vector2 shopButton = new Vector2(SCControlLayer.sharedControlLayer().getShopButtonPosition().x,
                                                  SCControlLayer.sharedControlLayer().getShopButtonPosition().y);
                SCControlLayer.Instance.Tutorial_Arrow.ShowPopUp(kTutorialStep.kTutorialBuyBreadMakerAction, shopButton);
                arrowObj = true;
                break;
            }

        case (int)kTutorialStep.kTutorialTruckCollectAction:
            {
                // Asks the game state's tutorial manager whether collection is already done, and
                // shows no arrow if it is. Otherwise the arrow sits at the truck's position
                // shifted by 50 on each axis.
                if (!SCGameState.sharedGameState().getTutorialManager().isDone(kTutorialStep.kTutorialTruckCollectAction))
                {
                    Vector2 truckScreenPosition = SCOrderTruck.sharedInstance().getTruckPosition();
                    truckScreenPosition = new Vector2(truckScreenPosition.x + 50.0f, truckScreenPosition.y + 50.0f);

                    SCControlLayer.Instance.Tutorial_Arrow.ShowPopUp(kTutorialStep.kTutorialTruckCollectAction, (Vector3)truckScreenPosition);
                    arrowObj = true;

                }
                break;
            }
        case (int)kTutorialStep.kTutorialTruckReturnWaitAction:
            {
                // Truck taps are enabled, and the guide is placed by the bread maker as in the
                // bread steps. With no maker the call returns before showing anything. The camera
                // transition is set to 1 s before focusing on the maker's (-4, -4) point.
                SCOrderTruck.sharedInstance().setTouchable(true);
                SCControlLayer.Instance.Tutorial_Racoon.setDescription(tutorialModel.getMessageString());
                SCUIMaker makerObject = SCGameState.sharedGameState().getFarmManager().getMakerForKey(Constants.KEY_BREAD_MAKER);
                if (makerObject == null)
                {
                    return;
                }
                GridPoint makerGridPosition = makerObject.modelObject_.getLocation();
                GridPoint racoonGridPoint = new GridPoint(makerGridPosition.x - 3, makerGridPosition.y - 6);
                SCControlLayer.Instance.Tutorial_Racoon.setPositionByGridPoint(racoonGridPoint);
                SCControlLayer.Instance.Tutorial_Racoon.showPopUp();
                racoonObj = true;
                SCUtil.convertLayerPointToGridPoint(SCOrderTruck.sharedInstance().getTruckPosition());
                Vector2 destinationScreenPosition = SCSettings.GetPositionAtGridPoint(new GridPoint(
                    makerGridPosition.x - 4,
                    makerGridPosition.y - 4));

                FocusCameraOnItem.Instance.TransitionDuration = 1f;
                FocusCameraOnItem.Instance.FocusCameraOnTarget(destinationScreenPosition);
                SCControlLayer.Instance.Tutorial_Arrow.ShowPopUp(kTutorialStep.kTutorialTruckReturnWaitAction,
                    (Vector3)SCSettings.GetPositionAtGridPoint(new GridPoint(makerGridPosition.x - 4, makerGridPosition.y - 4)));
                arrowObj = true;
                break;
            }
        }

        // Reached only by paths that did not return early; it updates the guide's text with the
        // remaining repetition count.
        updateTutorialDialogMessage((kTutorialStep)currentTutorialStep);
    }

    private void unscheduleAllSchedulers()
    {
        return;
    }

    /// <summary>
    /// Returns the first unfinished truck step, checking return wait before collection, or
    /// kTutorialNone once both bits are set. updateTutorialDialogMessage relies on it when called
    /// with kTutorialNone.
    /// </summary>
    private kTutorialStep getCurrentActiveAction()
    {

        kTutorialStep currentStepValue = kTutorialStep.kTutorialNone;

        if (!isDone(kTutorialStep.kTutorialTruckReturnWaitAction))
        {
            currentStepValue = kTutorialStep.kTutorialTruckReturnWaitAction;
        }
        else if (!isDone(kTutorialStep.kTutorialTruckCollectAction))
        {
            currentStepValue = kTutorialStep.kTutorialTruckCollectAction;
        }

        return currentStepValue;
    }


    /// <summary>
    /// Steps from the gift catalog note to the dead tree note in enum order hide only the message
    /// popup and leave any guide, arrow or other popup in place. Every other step hides each piece
    /// whose flag is set and clears that flag.
    /// </summary>
    private void removeAndCleanObjects(kTutorialStep tutorialStep)
    {
        if ((kTutorialStep.kTutorialGiftCatalogIntroNote <= tutorialStep) && (tutorialStep <= kTutorialStep.kTutorialDeadTreeIntroNote))
        {
            if (messagePopUp)
            {
                SCControlLayer.Instance.Tutorial_MessageLayer.hidePopUp();
                messagePopUp = false;
            }
            return;
        }


        if (racoonObj)
        {
            SCControlLayer.Instance.Tutorial_Racoon.hidePopUp();
            racoonObj = false;
        }
        if (messagePopUp)
        {
            SCControlLayer.Instance.Tutorial_MessageLayer.hidePopUp();
            messagePopUp = false;
        }
        if (breadMaker)
        {
            SCControlLayer.Instance.Tutorial_BreadMaker.HidePopUp();
            breadMaker = false;
        }
        if (tutorialPopUp)
        {
            tutorialPopUp = false;
        }
        if (cropHarvesting)
        {
            SCControlLayer.Instance.Tutorial_HarvestCrop.hidePopUp();
            cropHarvesting = false;
        }
        if (arrowObj)
        {
            SCControlLayer.Instance.Tutorial_Arrow.HidePopUp();
            arrowObj = false;
        }

        if (commonPopUp)
        {
            SCControlLayer.Instance.Tutorial_CommonPopUp.hidePopUp();
            commonPopUp = false;
        }

        if (buyChicken)
        {
            SCControlLayer.Instance.Tutorial_BuyChicken.hidePopUp();
            buyChicken = false;
        }
    }

    /// <summary>
    /// On a game reset only the arrow is taken down; the other flagged pieces stay as they are.
    /// </summary>
    private void removeObjectsOnGameReset()
    {
        if (arrowObj)
        {
            SCControlLayer.Instance.Tutorial_Arrow.HidePopUp();
            arrowObj = false;
        }
    }

    /// <summary>
    /// For a real step this needs a registered model, because the lookup is cast and used directly.
    /// remaining = repetitions - stored counter. For example, harvesting with 6 repetitions and a
    /// counter of 2 gives 4, which is formatted into the harvest-more text. With a counter of 0 the
    /// remaining count equals the total and the method returns, keeping the step's original text.
    /// </summary>
    private void updateTutorialDialogMessage(kTutorialStep tutorialStep)
    {
        int remainingActionCount = 0;

        if (tutorialStep != kTutorialStep.kTutorialNone)
        {
            int actionCount = ((SCTutorialModel)tutorialModels.getValueForKey((int)tutorialStep)).getTutorialRepeatationCount();
            int completedCount = SCGameState.sharedGameState().getUser().getTutorialCounter();
            remainingActionCount = actionCount - completedCount;

            if (remainingActionCount == actionCount)
            {
                return;
            }
        }


        string dialoagMessage = " ";

        switch (tutorialStep)
        {

        // Used after a language change: it shows the stored text of whichever truck step is still
        // open, or leaves the message as the " " marker when both are done.
        case kTutorialStep.kTutorialNone:
            {
                tutorialStep = getCurrentActiveAction();
                if (tutorialStep != kTutorialStep.kTutorialNone)
                {
                    dialoagMessage = ((SCTutorialModel)tutorialModels.getValueForKey((int)tutorialStep)).getMessageString();
                }
            }
            break;

        case kTutorialStep.kTutorialCropsHarvestingAction:
            dialoagMessage = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CROPS_HARVEST_MORE_MESSAGE), remainingActionCount);
            break;

        case kTutorialStep.kTutorialCropsSeedingAction:
            dialoagMessage = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CROPS_SEED_MORE_MESSAGE), remainingActionCount);
            break;

        // Under this reskin only 1 or 2 remaining purchases have a text. Any other count leaves
        // the " " marker, so the guide is not updated. Other builds use one general text for all
        // counts.
        case kTutorialStep.kTutorialChickenPurchaseAction:
            if(VGGameConfig.sharedInstance().isGreenAcresReskin())
            {
                if(remainingActionCount == 1){
                    dialoagMessage = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_ONE_MORE_MESSAGE), remainingActionCount);
                }
                else if(remainingActionCount == 2){
                    dialoagMessage = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_TWO_MORE_MESSAGE), remainingActionCount);
                }
            }
            else{
                dialoagMessage = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CHICKEN_PURCHASE_MORE_MESSAGE), remainingActionCount);
            }
            break;

        case kTutorialStep.kTutorialChickenFeedAction:
            dialoagMessage = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CHICKEN_FEED_MORE_MESSAGE), remainingActionCount);
            break;

        case kTutorialStep.kTutorialSpeedUpEggAction:
            // The egg speed-up follows the same pattern: only counts of 1 or 2 have texts under
            // the reskin.
            if(VGGameConfig.sharedInstance().isGreenAcresReskin())
            {
                if(remainingActionCount == 1){
                    dialoagMessage = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_SPEED_UP_ONE_MORE_MESSAGE), remainingActionCount);
                }
                else if(remainingActionCount == 2){
                    dialoagMessage = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_SPEED_UP_TWO_MORE_MESSAGE), remainingActionCount);
                }
            }
            else{
                dialoagMessage = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_SPEED_UP_MORE_MESSAGE), remainingActionCount);
            }
            break;

        case kTutorialStep.kTutorialEggCollectAction:
            dialoagMessage = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_EGG_COLLECT_MORE_MESSAGE), remainingActionCount);
            break;
        }

        // The guide is updated only while it is flagged as shown and a message was produced; " "
        // is the marker for no message.
        if (racoonObj && (dialoagMessage.CompareTo(" ") != 0))
        {
            SCControlLayer.Instance.Tutorial_Racoon.updateRacoonMessage(dialoagMessage);
        }
    }

    /// <summary>
    /// Locks the world first by making the truck untouchable and turning every control menu button
    /// off, then re-enables only what the step needs. An early return for missing patches, hen or
    /// board leaves that lock in place.
    /// </summary>
    private void setTutorialModeOnTutorialObjects(kTutorialStep tutorialStep)
    {
        SCOrderTruck.sharedInstance().setTouchable(false);
        SCControlLayer.sharedControlLayer().controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableNone);
        SCFarmManager farmManger = SCGameState.sharedGameState().getFarmManager();

        switch (tutorialStep)
        {
        case kTutorialStep.kTutorialCropsHarvestingAction:
        case kTutorialStep.kTutorialCropsSeedingAction:
            {
                // Harvesting highlights plowed patches and seeding highlights empty ones; every
                // patch found is put into tutorial mode.
                sc_kPatchState patchState = (tutorialStep == kTutorialStep.kTutorialCropsHarvestingAction)
                    ? sc_kPatchState.sc_kPatchStatePlowed : sc_kPatchState.sc_kPatchStateEmpty;
                List<SCUIObject> patchesPlowed = farmManger.getPlowPatchesByStateR(patchState);
                if (patchesPlowed == null)
                {
                    return;
                }
                int size = (patchesPlowed != null) ? patchesPlowed.Count : 0;
                if (size <= 0)
                {
                    return;
                }

                for (int i = 0; i < size; i++)
                {
                    patchesPlowed[i].setTutorialMode(true);
                }

                break;
            }

        case kTutorialStep.kTutorialChickenPurchaseAction:
            {
                // Only the shop button is enabled for this step and for the bread maker purchase
                // step.
                SCControlLayer.sharedControlLayer().controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableShopButtonOnly);
                break;
            }

        case kTutorialStep.kTutorialChickenFeedAction:
        case kTutorialStep.kTutorialSpeedUpEggAction:
        case kTutorialStep.kTutorialEggCollectAction:
            {
                SCUIHabitant hen = farmManger.getHabitantForAnimalType(sc_kAnimalType.sc_kAnimalTypeHen);
                // The implicit bool check on the hen treats a missing hen as false, and then
                // nothing gets tutorial mode.
                if (!hen)
                {
                    return;
                }
                hen.setTutorialMode(true);
                break;
            }

        case kTutorialStep.kTutorialOrderBoardTapAction:
            {
                SCUIFeaturedItem ordersBoardObject = farmManger.getFeatureItemForObjectType(sc_kObjectType.sc_kObjectTypeOrdersBoard);
                if (!ordersBoardObject)
                {
                    return;
                }
                ordersBoardObject.setTutorialMode(true);
                break;
            }

        case kTutorialStep.kTutorialBuyBreadMakerAction:
            {
                SCControlLayer.sharedControlLayer().controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableShopButtonOnly);
                break;
            }
        // The truck steps give back every control menu button, although the truck stays
        // untouchable until a later step enables it.
        case kTutorialStep.kTutorialTruckReturnWaitAction:
        case kTutorialStep.kTutorialTruckCollectAction:
            {
                SCControlLayer.sharedControlLayer().controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableAllButtons);
                break;
            }
        }
    }

    /// <summary>
    /// setDone calls this after the step's bit is stored. It takes the object that a finished step
    /// highlighted out of tutorial mode. For the thank-you and daily login notes it gives the truck
    /// and all menu buttons back to the player.
    /// </summary>
    private void resetTutorialModeOnTutorialObjects(kTutorialStep tutorialStep)
    {
        SCFarmManager farmManger = SCGameState.sharedGameState().getFarmManager();

        switch (tutorialStep)
        {
        case kTutorialStep.kTutorialChickenPurchaseAction:
        case kTutorialStep.kTutorialSpeedUpEggAction:
        case kTutorialStep.kTutorialEggCollectAction:
            {
                // The attribute window is hidden before the hen lookup, so it closes even when no
                // hen exists.
                SCMainController.sharedMainController().hideAttributeWindow();

                SCUIHabitant hen = farmManger.getHabitantForAnimalType(sc_kAnimalType.sc_kAnimalTypeHen);
                if (!hen)
                {
                    return;
                }
                hen.setTutorialMode(false);
                break;
            }

        case kTutorialStep.kTutorialRemoveCoverAction:
        case kTutorialStep.kTutorialSpeedUpMakerConsAction:
        case kTutorialStep.kTutorialSpeedUpBreadAction:
            {
                SCUIMaker breadMaker = farmManger.getMakerForKey(Constants.KEY_BREAD_MAKER);
                if (!breadMaker)
                {
                    return;
                }
                breadMaker.setTutorialMode(false);
                break;
            }

        case kTutorialStep.kTutorialOrderBoardTapAction:
        case kTutorialStep.kTutorialTruckReturnWaitAction:
            {
                SCUIFeaturedItem ordersBoardObject = farmManger.getFeatureItemForObjectType(sc_kObjectType.sc_kObjectTypeOrdersBoard);
                if (!ordersBoardObject)
                {
                    return;
                }
                ordersBoardObject.setTutorialMode(false);
                break;
            }
        case kTutorialStep.kTutorialThankYouNote:
        case kTutorialStep.kTutorialDailyLoginNote:
            {
                SCOrderTruck.sharedInstance().setTouchable(true);
                SCControlLayer.sharedControlLayer().controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableAllButtons);
                break;
            }
        }
    }

    /// <summary>
    /// Reports the tutorial as active until the order ship note's bit is set, whatever the state of
    /// later standalone notes.
    /// </summary>
    public bool isTutorialActive()
    {
        return !isDone(kTutorialStep.kTutorialOrderShipNote);
    }

    /// <summary>
    /// Shows an arrow that is already on screen again, at a grid spot derived from the current
    /// step. It returns when no arrow is flagged, and for the bread maker purchase, whose arrow
    /// targets the shop button. Steps with no case below use grid (0, 0).
    /// </summary>
    public void placeArrowOnGrid()
    {
        if (!arrowObj)
            return;

        kTutorialStep currentTutorialstep = (kTutorialStep)SCGameState.sharedGameState().getUser().getTutorialStep();
        if (currentTutorialstep == kTutorialStep.kTutorialBuyBreadMakerAction)
            return;

        SCControlLayer.Instance.Tutorial_Arrow.clearResolutionScale();

        GridPoint gridPoint = new GridPoint(0, 0);

        switch (currentTutorialstep)
        {
        case kTutorialStep.kTutorialChickenFeedAction:
        case kTutorialStep.kTutorialSpeedUpEggAction:
        case kTutorialStep.kTutorialEggCollectAction:
            {
                // Offset (-3, -2) from the hen, which differs from the (-4, -4) offset that
                // performDelayedExecution uses.
                gridPoint.x = chickenPenGridPosition.x - 3;
                gridPoint.y = chickenPenGridPosition.y - 2;
                break;
            }

        case (kTutorialStep.kTutorialSpeedUpMakerConsAction):
        case (kTutorialStep.kTutorialRemoveCoverAction):
        case (kTutorialStep.kTutorialBreadMakingAction):
        case (kTutorialStep.kTutorialSpeedUpBreadAction):
            {
                // Assumes the bread maker exists, since the lookup result is used without a check.
                GridPoint breadMakerGridPosition = SCGameState.sharedGameState()
                    .getFarmManager().getMakerForKey(Constants.KEY_BREAD_MAKER).modelObject_.getLocation();

                gridPoint.x = breadMakerGridPosition.x - 4;
                gridPoint.y = breadMakerGridPosition.y - 4;
                break;
            }
        }

        SCControlLayer.Instance.Tutorial_Arrow.ShowPopUp(currentTutorialstep,
            (Vector3)SCSettings.GetPositionAtGridPoint(gridPoint));

    }

    /// <summary>
    /// While the order board tap step is current, showing the information box marks the hold step
    /// done with a 2 s delay. loadTutorialMeta registers no model for the hold step, so setDone
    /// runs its cleanup and refreshes an open orders popup but plays no next step.
    /// </summary>
    public void informationBoxShown()
    {
        kTutorialStep stepValue = (kTutorialStep)SCGameState.sharedGameState().getUser().getTutorialStep();
        if (stepValue == kTutorialStep.kTutorialOrderBoardTapAction)
        {
            setDone(kTutorialStep.kTutorialOrderBoradHoldAction, 2f);
        }
    }

    /// <summary>
    /// Nothing resumes for kTutorialNone or for any step at or past truck collection in enum order.
    /// An unfinished stored step is replayed after one second; a finished one moves on to its
    /// model's successor, if there is one.
    /// </summary>
    public void resumeTutorialsIfPending()
    {
        kTutorialStep currentStepValue = (kTutorialStep)SCGameState.sharedGameState().getUser().getTutorialStep();
        if (currentStepValue == kTutorialStep.kTutorialNone
            || currentStepValue >= kTutorialStep.kTutorialTruckCollectAction)
        {
            return;
        }

        SCTutorialModel currentTutorial = (SCTutorialModel)tutorialModels.getValueForKey((int)currentStepValue);
        if (!(isDone(currentStepValue)))
        {
            playTutorial(currentStepValue, 1f);
        }
        else
        {
            kTutorialStep stp = currentTutorial.getNextTutorialId();
            if (stp != kTutorialStep.kTutorialNone)
            {
                playTutorial(stp, 1f);
            }
        }
    }

    /// <summary>
    /// Reloads the table so its texts use the new language, then refreshes the guide through the
    /// kTutorialNone path, which covers only the two truck steps.
    /// </summary>
    public void performLanguageChangedTasks()
    {
        loadTutorialMeta();

        updateTutorialDialogMessage(kTutorialStep.kTutorialNone);
    }

    /// <summary>
    /// Caches grid points from the first patch in any state, the hen and the orders board. With no
    /// patches it returns and keeps all three old values. With patches it assumes the hen and the
    /// board exist.
    /// </summary>
    public void setPositionsForTutorialArrow()
    {
        SCFarmManager farmManger = SCGameState.sharedGameState().getFarmManager();
        List<SCUIObject> patchesPlowed = farmManger.getPlowPatchesByStateR(sc_kPatchState.sc_kPatchStateAll);
        if (patchesPlowed == null || patchesPlowed.Count == 0)
        {
            return;
        }

        Vector2 pos = patchesPlowed[0].transform.position;

        patchGridPosition = SCUtil.convertLayerPointToGridPoint(pos);

        pos = farmManger.getHabitantForAnimalType(sc_kAnimalType.sc_kAnimalTypeHen).transform.position;
        chickenPenGridPosition = SCUtil.convertLayerPointToGridPoint(pos);

        pos = farmManger.getFeatureItemForObjectType(sc_kObjectType.sc_kObjectTypeOrdersBoard).transform.position;
        orderBoardGridPosition = SCUtil.convertLayerPointToGridPoint(pos);
    }

    /// <summary>
    /// Steps from the welcome note to the introduction story read the first flag word, and steps
    /// from the gift catalog note up to 63 read the second. Any other step reads 0 and so is never
    /// reported done. The bit is the step value modulo 32: a step valued 37 tests bit 5.
    /// </summary>
    public bool isDone(kTutorialStep tutorialStepKey)
    {
        int varyingKey = 0;

        if (tutorialStepKey >= kTutorialStep.kTutorialWelcomeNote
            && tutorialStepKey <= kTutorialStep.kTutorialIntroductionStory)
        {
            varyingKey = SCGameState.sharedGameState().getUser().getTutorialFlag();
        }
        else if (tutorialStepKey >= kTutorialStep.kTutorialGiftCatalogIntroNote
            && (int)tutorialStepKey <= TUTORIAL_STEP_LAST_FLAG_BIT)
        {
            varyingKey = SCGameState.sharedGameState().getUser().getTutorialFlag2();
        }

        // % binds tighter than <<, and << binds tighter than &, so this evaluates to varyingKey &
        // (1 << (step % 32)).
        return ((varyingKey & 1 << (int)tutorialStepKey % 32) != 0);
    }

    /// <summary>
    /// Order matters here. The bit is written and the counter reset before cleanup, so isDone
    /// checks made while cleaning up or while setting up the successor already see this step as
    /// finished. The successor is then played with the delay.
    /// </summary>
    public void setDone(kTutorialStep tutorialStepKey, float delay = 1f)
    {
        // Harvesting always waits 5.5 s before its successor, overriding whatever delay was passed
        // in.
        if (tutorialStepKey == kTutorialStep.kTutorialCropsHarvestingAction)
        {
            delay = 5.5f;
        }

        if (tutorialStepKey == kTutorialStep.kTutorialTruckCollectAction)
        {
            // The arrow is hidden at once, without checking arrowObj; the flag itself is cleared
            // later by removeAndCleanObjects.
            SCControlLayer.Instance.Tutorial_Arrow.HidePopUp();
        }

        // This note only clears the message flag and returns. No bit is written, this call does
        // not hide the popup, and no successor is played.
        if (tutorialStepKey == kTutorialStep.kTutorialNeigbourLikeAndFollowNote)
        {
            if (messagePopUp)
            {
                messagePopUp = false;
            }
            return;
        }

        embedTutorialBit(tutorialStepKey);
        removeAndCleanObjects(tutorialStepKey);
        resetTutorialModeOnTutorialObjects(tutorialStepKey);

        if (tutorialStepKey == kTutorialStep.kTutorialTrainOrderIntroNote)
        {
            // Finishing the train order note gives back every control menu button.
            SCControlLayer.sharedControlLayer().controlMenuSetEnabled(kControlMenuButtonsEnabled.kEnableAllButtons);
        }

        if (tutorialStepKey == kTutorialStep.kTutorialOrderBoradHoldAction)
        {
            // An open orders popup is refreshed at its selected order once the hold step is done.
            SCOrdersPopup ordersPopup = SCOrdersPopup.sharedOrderPopup();
            if (ordersPopup)
            {
                ordersPopup.refreshViews(ordersPopup.selectedOrderIndex);
            }
        }

        // Steps without a model, or with kTutorialNone as successor, end their chain here.
        SCTutorialModel currentTutorial = (SCTutorialModel)tutorialModels.getValueForKey((int)tutorialStepKey);
        if (currentTutorial != null)
        {
            kTutorialStep nextStep = currentTutorial.getNextTutorialId();
            if (nextStep != kTutorialStep.kTutorialNone)
            {
                playTutorial(nextStep, delay);
            }
        }

    }


    /// <summary>
    /// The guest note jumps straight to setDone. Steps from the welcome note to the daily login
    /// note get tutorial mode, are stored on the user and schedule the language handler after the
    /// delay. Later steps up to 63 are stored and schedule it with no delay and no tutorial mode.
    /// Steps outside both ranges are ignored.
    /// </summary>
    public void playTutorial(kTutorialStep tutorialStepKey, float delay = 1f)
    {
        if (tutorialStepKey == kTutorialStep.kTutorialGuestUserNote)
        {
            setDone(tutorialStepKey, 1f);
            return;
        }


        bool isRunningBeforeDailyLogin = ((int)tutorialStepKey >= (int)kTutorialStep.kTutorialWelcomeNote)
                                            && ((int)tutorialStepKey <= (int)kTutorialStep.kTutorialDailyLoginNote);

        bool isRunningAfterDailyLogin = ((int)tutorialStepKey >= (int)kTutorialStep.kTutorialGuestUserNote)
                                            && ((int)tutorialStepKey <= TUTORIAL_STEP_LAST_FLAG_BIT);

        if (isRunningBeforeDailyLogin)
        {
            setTutorialModeOnTutorialObjects(tutorialStepKey);
            // The step is stored before the delayed call, so whatever runs later reads the new
            // step from the user.
            SCGameState.sharedGameState().getUser().updateTutorialStep((int)tutorialStepKey);
            LeanTween.delayedCall(delay, SCFIrstTimeLanguageCheck.instance.WaitforLanguagePopUpHandler);
        }
        else if (isRunningAfterDailyLogin)
        {
            SCGameState.sharedGameState().getUser().updateTutorialStep((int)tutorialStepKey);
            LeanTween.delayedCall(0, SCFIrstTimeLanguageCheck.instance.WaitforLanguagePopUpHandler);
        }
    }

    /// <summary>
    /// Coroutine that polls once a second until the first-time language popup has been shown, then
    /// runs performDelayedExecution, so no tutorial UI appears before that popup.
    /// </summary>
    public IEnumerator WaitforLanguagePopUp()
    {
        while (!SCFIrstTimeLanguageCheck.instance.isFirstTimeLanguagePopUpShown()) { yield return new WaitForSeconds(1f); }
        performDelayedExecution();
    }

    /// <summary>
    /// Counts one repetition of an action step and needs a registered model for it. For egg
    /// collection with 3 repetitions and a stored counter of 2, the counter becomes 3 and the guide
    /// text is built with 0 remaining; then 3 &gt;= 3 resets the counter to 0 and calls setDone.
    /// </summary>
    public void updateCounter(kTutorialStep currentStepValue)
    {
        SCUser user = SCGameState.sharedGameState().getUser();
        SCTutorialModel currentTutorial = (SCTutorialModel)tutorialModels.getValueForKey((int)currentStepValue);

        int completedCount = user.getTutorialCounter();
        int actionsCount = currentTutorial.getTutorialRepeatationCount();
        user.updateTutorialCounter(++completedCount);
        updateTutorialDialogMessage(currentStepValue);
        if (completedCount >= actionsCount)
        {
            completedCount = 0;
            user.updateTutorialCounter(0);
            setDone(currentStepValue, 1f);
        }

    }

    /// <summary>
    /// ORs the step's bit into the same flag word that isDone reads and saves it; steps outside
    /// both ranges store nothing. A word holding 0b0101 gains bit 1 and becomes 0b0111. The
    /// repetition counter is reset to 0 in every case.
    /// </summary>
    public void embedTutorialBit(kTutorialStep tutorialStepKey)
    {
        int value = 0;

        if (tutorialStepKey >= kTutorialStep.kTutorialWelcomeNote
            && tutorialStepKey <= kTutorialStep.kTutorialIntroductionStory)
        {
            value = SCGameState.sharedGameState().getUser().getTutorialFlag()
                            | (1 << ((int)tutorialStepKey % 32));
            SCGameState.sharedGameState().getUser().updateTutorialFlag(value);
        }
        else if (tutorialStepKey >= kTutorialStep.kTutorialGiftCatalogIntroNote
            && (int)tutorialStepKey <= TUTORIAL_STEP_LAST_FLAG_BIT)
        {
            value = SCGameState.sharedGameState().getUser().getTutorialFlag2()
                            | (1 << ((int)tutorialStepKey % 32));
            SCGameState.sharedGameState().getUser().updateTutorialFlag2(value);
        }

        SCGameState.sharedGameState().getUser().updateTutorialCounter(0);

        // Finishing the daily login note runs four main-controller handlers, starting with the
        // free currency board.
        if (tutorialStepKey == kTutorialStep.kTutorialDailyLoginNote)
        {
            SCMainController.sharedMainController().addAndShowEarnFreeCurrencyBoard();
            SCMainController.sharedMainController().checkToAddDailyLoginRaccon();
            SCMainController.sharedMainController().ShowSaveButtonTutorialHandler();
            SCMainController.sharedMainController().RestoreMultiPackHandler();
        }
        else
        {
            // Together with playTutorial's shortcut for this note, reaching the guest note leads
            // straight to the daily login note after 2 s, unless that note is already done.
            if (tutorialStepKey == kTutorialStep.kTutorialGuestUserNote)
            {
                if (!isDone(kTutorialStep.kTutorialDailyLoginNote))
                    playTutorial(kTutorialStep.kTutorialDailyLoginNote, 2f);
            }

        }
    }

    /// <summary>
    /// Moves the arrow into the given UI container, but only while an arrow is flagged as shown.
    /// </summary>
    public void updateArrowPosition(kTutorialArrowContainerType containerType)
    {
        if (!arrowObj) return;
        SCControlLayer.Instance.Tutorial_Arrow.ShowUIArrow(containerType);
    }

}
