/// <summary>
/// Value of an entry's "action_type" in the user's saved actions.
/// </summary>
public enum kGLogCountType
{
	kGUser = 1
}

/// <summary>
/// Stored in the quest items' "type" column; quests are grouped by this value.
/// </summary>
public enum sc_kQuestAction
{
	sc_kQuestActionCropSeed = 0,
	sc_kQuestActionCropHarvest = 1,
	sc_kQuestActionAnimalHarvest = 2,
	sc_kQuestActionTreeHarvest = 3,
	sc_kQuestActionMakerPlacing = 4,
	sc_kQuestActionTruckOrders = 5,
	sc_kQuestActionCoinsSpendPlacingDecorations = 6,
	sc_kQuestActionExpandFarm = 7,
	sc_kQuestActionBuyPets = 8,
	sc_kQuestActionFeedPets = 9,
	sc_kQuestActionCollectOreFromMine = 10,
	sc_kQuestActionSellToNPCvisitors = 11,
	sc_kQuestActionTrainPointsCollect = 12,
	sc_kQuestActionTrainOrderCoinsCollect = 13,
	sc_kQuestActionConsecutiveTrainOrders = 14
}

/// <summary>
/// Stored in the quest items' "sub_type" column.
/// </summary>
public enum sc_kQuestActionSubType
{
	sc_kQuestActionSubTypeSpecific = 0,
	sc_kQuestActionSubTypeAll = 1
}

/// <summary>
/// Stored as a quest's stage; going past stage 3 (Constants.QUEST_TOTAL_STAGES) wraps to 0.
/// </summary>
public enum sc_kQuestStage
{
	sc_kQuestStageNone = 0,
	sc_kQuestStage1 = 1,
	sc_kQuestStage2 = 2,
	sc_kQuestStage3 = 3
}

/// <summary>
/// Stored as a quest's "status". A new quest starts at 1, all three stages are done at 3, and a
/// timed quest whose window ran out is set to 4.
/// </summary>
public enum sc_kQuestStatus
{
	sc_kQuestStatusNone = 0,
	sc_kQuestStatusInProgress = 1,
	sc_kQuestStatusClaimable = 2,
	sc_kQuestStatusClaimed = 3,
	sc_kQuestStatusResetCount = 4
}
