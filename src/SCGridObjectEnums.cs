/// <summary>
/// Result of dropping an operation sprite on a farm object.
/// </summary>
public enum kGOperationCollisionResult
{
	kCollisionFail,
	kCollisionSuccess,
	kCollisionDone,
	kCollisionResourceLow,
	kCollisionResourceOverFlow
}

public enum sc_kExpansionBorder
{
	sc_kExpansionBorderTop,
	sc_kExpansionBorderBottom,
	sc_kExpansionBorderLeft,
	sc_kExpansionBorderRight
}

/// <summary>
/// Cell numbers of the 3x3 window SCGridController.getFencePosition walks in row order
/// (j * 3 + i, the point itself at 4): the four side neighbours are cells 1, 3, 5 and 7.
/// </summary>
public enum sc_kFencePosition
{
	sc_kFencePositionNone = 0,
	sc_kFencePositionTop = 1,
	sc_kFencePositionLeft = 3,
	sc_kFencePositionRight = 5,
	sc_kFencePositionBottom = 7
}

/// <summary>
/// Stored as "fence_type" in the save; the value is also the sprite file name in the fence's
/// resource folder. SimpleNone is read back as Simple.
/// </summary>
public enum sc_kFenceTexture
{
	sc_kFenceTextureSimpleNone = 0,
	sc_kFenceTextureSimple = 1,
	sc_kFenceTextureRight = 2,
	sc_kFenceTextureBottom = 3,
	sc_kFenceTextureRightBottom = 4
}

public enum sc_kManipulationType
{
	sc_move,
	sc_delete,
	sc_rotate
}

/// <summary>
/// Stored as "orientation" in the save. None, the zero value, is read back as FrontLeft.
/// </summary>
public enum sc_kObjectOrientation
{
	sc_kObjectOrientationNone = 0,
	sc_kObjectOrientationFrontLeft = 1,
	sc_kObjectOrientationFrontRight = 2,
	sc_kObjectOrientationRearLeft = 3,
	sc_kObjectOrientationRearRight = 4
}

public enum sc_kObjectTouchState
{
	sc_kObjectTouchStatIdle,
	sc_kObjectTouchStateSelect,
	sc_kObjectTouchStateShowAttribute,
	sc_kObjectTouchStateHighlighted,
	sc_kObjectTouchStateReadyToMove,
	sc_kObjectTouchStateMoving
}

/// <summary>
/// Object type, stored in the store products' "type_" column and in saved models. The train
/// model is 36 and the dock 55, the values SCTimerWindow reads its repair timers by; the rest
/// follow the order SCDeltaManager.addObject lists them in.
/// </summary>
public enum sc_kObjectType
{
	sc_kObjectTypeNone = 0,
	sc_kObjectTypeDecoration = 1,
	sc_kObjectTypeSpecialDecoration = 2,
	sc_kObjectTypeMaker = 3,
	sc_kObjectTypePetHouse = 4,
	sc_kObjectTypeHabitant = 5,
	sc_kObjectTypePatch = 6,
	sc_kObjectTypeDecorationBarn = 7,
	sc_kObjectTypeDecorationStorage = 8,
	sc_kObjectTypeObstacle = 9,
	sc_kObjectTypeTree = 10,
	sc_kObjectTypeAnimal = 11,
	sc_kObjectTypePets = 12,
	sc_kObjectTypeBarnItem = 13,
	sc_kObjectTypeSiloItem = 14,
	sc_kObjectTypeMakerOperation = 15,
	sc_kObjectTypeMakerOutput = 16,
	sc_kObjectTypeQuest = 17,
	sc_kObjectTypeTruck = 18,
	sc_kObjectTypeInventory = 19,
	sc_kObjectTypeOrdersBoard = 20,
	sc_kObjectTypeTrainOrders = 21,
	sc_kObjectTypeTrainModel = 36,
	sc_kObjectTypeExpansion = 37,
	sc_kObjectTypeNPCVisitors = 38,
	sc_kObjectTypeTreeRevival = 39,
	sc_kObjectTypeFeaturedItem = 40,
	sc_kObjectTypeMoleMine = 41,
	sc_kObjectTypePeddler = 42,
	sc_kObjectTypeStarterPackModel = 43,
	sc_kObjectTypeDock = 55,
	sc_kObjectTypeOfferPackModel = 56,
	sc_kObjectTypeMultiplierPackModel = 57,
	sc_kObjectTypeMegaSalePackModel = 58,
	sc_kObjectTypePetBowl = 59,
	sc_kObjectTypeExpansionBorder = 60,
	sc_kObjectTypeHome = 61,
	sc_kObjectTypeRoadSideShop = 62,
	sc_kObjectTypeMailBox = 63,
	sc_kObjectTypeGiftShop = 64,
	sc_kObjectTypeEventBoard = 65,
	sc_kObjectTypeTrainHelpModel = 66,
	sc_kObjectTypeDialyLoginBonus = 67,
	sc_kObjectTypeOrdersPopUp = 68,
	sc_kObjectTypeMolePopUp = 69,
	sc_kObjectTypePurchasedObjDto = 70
}

public enum sc_kObstacleState
{
	sc_kObstacleStateNormal,
	sc_kObstacleStateRemoving
}

/// <summary>
/// Stored in the obstacle items' "obstacle_type" column.
/// </summary>
public enum sc_kObstacleType
{
	sc_kObstacleTypeCacti = 0,
	sc_kObstacleTypeRocks = 1
}

public enum sc_kRemoveOperationType
{
	sc_kRemoveOperationTypeInventory,
	sc_kRemoveOperationTypeDelete
}

public enum sc_kTouchType
{
	sc_kTouchTypeGLReadPixel
}

public enum tagSpriteState
{
	kSpriteStateUngrabbed,
	kSpriteStateGrabbed
}
