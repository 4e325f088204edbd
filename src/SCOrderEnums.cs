public enum helpRequestTag
{
	helpRequestTagNone,
	helpRequestTagAsk,
	helpRequestTagHelp,
	helpRequestTagCancelAllHelps,
	helpRequestTagSendGift,
	helpRequestTagDelete
}

/// <summary>
/// Stored under GConstants.kG_KEY_DOCK_STATE; a missing state reads as Free, which rejects the
/// saved dock like a missing mole mine state.
/// </summary>
public enum kDockState
{
	kDockStateNone = 0,
	kDockStateFree = 1,
	kDockStateProcessing = 2,
	kDockStateCompleted = 3
}

/// <summary>
/// Stored as "DOCK_repair_status"; a missing status reads as ReadyToRepair, the state of a new
/// dock.
/// </summary>
public enum kGDockRepairModeType
{
	kgTrainReadyToRepair = 1,
	kgTrainRepairing = 2,
	kgTrainRepaired = 3
}

/// <summary>
/// Stored as "train_repair_status". No state is 0: SCTrainModel.populate treats a stored 0 apart
/// from Initial.
/// </summary>
public enum kGTrainRepairModeType
{
	kgTrainLocked = 1,
	kgTrainInitial = 2,
	kgTrainReadyToRepair = 3,
	kgTrainRepairing = 4,
	kgTrainRepaired = 5,
	kgTrainCalled = 6,
	kgTrainNotRepairable = 7
}

/// <summary>
/// Stored under GConstants.kG_KEY_MINE_STATE; 0, None, rejects the saved mine.
/// </summary>
public enum kMoleMineState
{
	kMoleMineStateNone = 0,
	kMoleMineStateFree = 1,
	kMoleMineStateProcessing = 2,
	kMoleMineStateCompleted = 3
}

public enum kProbablityFeature
{
	kProbablityFeatureMoleMine,
	kProbablityFeatureTrainTickets
}

public enum kServerCallState
{
	kServerCallStateNotInitiated,
	kServerCallStateInprogress
}

public enum sc_kHelpRequestErrorCode
{
	sc_kHelpRequestErrorCodeObjectNotFound,
	sc_kHelpRequestAlreadyProcessed,
	sc_kHelpRequestTrainAlreadyProcessed
}

/// <summary>
/// Stored as "help_status" in the save.
/// </summary>
public enum sc_kHelpType
{
	sc_kHelpTypeNone = 0,
	sc_kHelpTypeHelpRequired = 1,
	sc_kHelpTypeReceived = 2,
	sc_kHelpTypeHelped = 3,
	sc_kHelpTypeGiftSent = 4
}

public enum sc_kNPCVisitorPosition
{
	sc_kNPCVisitorPositionNone,
	sc_kNPCVisitorPositionNew,
	sc_kNPCVisitorPositionArrived
}

public enum sc_kNPCVisitorsOrderTradeType
{
	sc_kNPCVisitorsOrderTradeAccept,
	sc_kNPCVisitorsOrderTradeDecline
}

/// <summary>
/// Stored as a visitor's "status" in the save.
/// </summary>
public enum sc_kNPCVisitorsOrderType
{
	sc_kNPCVisitorsOrderTypeNone = 0,
	sc_kNPCVisitorsOrderTypeSuccess = 1,
	sc_kNPCVisitorsOrderTypeFailed = 2
}

public enum sc_kNPCVisitorsState
{
	sc_kNPCVisitorsStateWalking,
	sc_kNPCVisitorsStateIdle
}

public enum sc_kNPCVisitorsStatus
{
	sc_kNPCVisitorsStatusNone,
	sc_kNPCVisitorsStatusBusy,
	sc_kNPCVisitorsStatusIdle
}

public enum sc_kOrderOperationType
{
}

public enum sc_kPeddlerOrderTradeType
{
	sc_kPeddlerOrderTradeNone,
	sc_kPeddlerOrderTradeAccept,
	sc_kPeddlerOrderTradeDecline,
	sc_kPeddlerOrderTradeSpecial
}

public enum sc_kPeddlerStatus
{
	sc_kPeddlerStatusNone,
	sc_kPeddlerStatusBusy,
	sc_kPeddlerStatusIdle
}

/// <summary>
/// Stored as a car's "carColor"; SCTrainModel reads 0 to 2 back as colours 0 to 2 and anything
/// else as colour 3.
/// </summary>
public enum sc_kTrainCarsColorType
{
	sc_kCarColor0 = 0,
	sc_kCarColor1 = 1,
	sc_kCarColor2 = 2,
	sc_kCarColor3 = 3
}

/// <summary>
/// Stored as a car's "carType" and in the products' "train_order_car_type_" column;
/// SCTrainModel reads 0 to 3 back as None, MakerA, MakerB and CropFruit.
/// </summary>
public enum sc_kTrainCarsType
{
	sc_kNone = 0,
	sc_kMakerCarA = 1,
	sc_kMakerCarB = 2,
	sc_kCropFruitCar = 3,
	sc_kAnimalProductCar = 4,
	sc_kBackCar = 5
}

public enum sc_kTrainMoveType
{
	sc_kNoMoveOnStation,
	sc_kTowardsStation,
	sc_kAwayFromStation,
	sc_kNoMoveAwayFromStation
}

/// <summary>
/// Stored as an order's "state". The orders popup hides, in the player's own city, every state
/// after HelpRequested, so the states of an order that is done come last.
/// </summary>
public enum sc_kTrainOrderState
{
	sc_kTrainOrderStateNormal = 0,
	sc_kTrainOrderStateNew = 1,
	sc_kTrainOrderStateHelpRequested = 2,
	sc_kTrainOrderStateFilled = 3,
	sc_kTrainOrderStateExpired = 4,
	sc_kTrainOrderStateHelped = 5,
	sc_kTrainOrderStateHelpFilled = 6,
	sc_kTrainOrderStateMutualFilled = 7
}
