public enum kTutorialArrowContainerType
{
	kContainerMainScene,
	kContainerAttributeWindow,
	kContainerAttributeFinishNow,
	kContainerOrdersBoard
}

/// <summary>
/// Tutorial step. The value is the user's saved step and, modulo 32, its bit in the saved flag
/// words: steps from WelcomeNote (0) to IntroductionStory (31) use the first word, steps from
/// GiftCatalogIntroNote to 63 the second. The main chain runs in order from 0, so a new user's
/// step 0 is the welcome note, the chicken purchase is 9, the speed-up egg step 12, the bread
/// maker purchase 16 and the truck arrival 22. Steps from GuestUserNote on are played without
/// delay; GiftCatalogIntroNote to DeadTreeIntroNote are the notes that show only a message.
/// </summary>
public enum kTutorialStep
{
	kTutorialNone = -1,
	kTutorialWelcomeNote = 0,
	kTutorialCropsHarvestingVisual = 1,
	kTutorialCropsHarvestingAction = 2,
	kTutorialCropsSeedingVisual = 3,
	kTutorialCropsSeedingAction = 4,
	kTutorialCropsTakeTimeNote = 5,
	kTutorialCropsMultiplyVisual = 6,
	kTutorialExploreNote = 7,
	kTutorialChickenPurchaseVisual = 8,
	kTutorialChickenPurchaseAction = 9,
	kTutorialChickenFeedVisual = 10,
	kTutorialChickenFeedAction = 11,
	kTutorialSpeedUpEggAction = 12,
	kTutorialEggCollectVisual = 13,
	kTutorialEggCollectAction = 14,
	kTutorialBreadMakingNote = 15,
	kTutorialBuyBreadMakerAction = 16,
	kTutorialSpeedUpMakerConsAction = 17,
	kTutorialRemoveCoverAction = 18,
	kTutorialBreadMakingVisual = 19,
	kTutorialBreadMakingAction = 20,
	kTutorialSpeedUpBreadAction = 21,
	kTutorialTruckArrivalStart = 22,
	kTutorialTruckArrivalNote = 23,
	kTutorialOrderBoardInfoNote = 24,
	kTutorialOrderBoardTapAction = 25,
	kTutorialOrderShipNote = 26,
	kTutorialTruckReturnWaitAction = 27,
	kTutorialTruckCollectAction = 28,
	kTutorialThankYouNote = 29,
	kTutorialDailyLoginNote = 30,
	kTutorialIntroductionStory = 31,
	kTutorialGuestUserNote = 32,
	kTutorialGiftCatalogIntroNote = 33,
	kTutorialBarnSiloItemSaleNote = 34,
	kTutorialRegistrationNote = 35,
	kTutorialRegistrationRemainderNote = 36,
	kTutorialShopIntroductionNote = 37,
	kTutorialShopPriceAndQuantityNote = 38,
	kTutorialShopPostSaleNote = 39,
	kTutorialNewspaperAdIntroNote = 40,
	kTutorialSocialIntroFriendNote = 41,
	kTutorialSocialIntroFollowerNote = 42,
	kTutorialNeigbourLikeAndFollowNote = 43,
	kTutorialAchievementIntroNote = 44,
	kTutorialTrainOrderIntroNote = 45,
	kTutorialDeadTreeIntroNote = 46,
	kTutorialTrainIntroNPC = 47,
	kTutorialTrainIntroStation = 48,
	kTutorialTrainTutorialDone = 49,
	kTutorialTrainOrderDone = 50,
	kTutorialOrderBoradHoldAction = 51,
	kTutorialMoleMineIntro = 52,
	kTutorialPeddlerIntro = 53
}
