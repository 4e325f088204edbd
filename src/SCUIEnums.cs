/// <summary>
/// Honeycomb table of the attribute window: up to 7, 14 or 20 operations.
/// </summary>
public enum AttributeMaping
{
	Quarter,
	Half,
	Full
}

public enum EmailResult
{
	SUCCESS,
	FAILURE
}

public enum kAttributeWindowComponentType
{
	kComponentSpeedUpButton,
	kComponentFirstOperation
}

public enum kAttributeWindowType
{
	kOperationWindow,
	kManipulationWindow
}

public enum kBezierEffectType
{
	kBezierEffectTypeCoin,
	kBezierEffectTypeBuck,
	kBezierEffectTypeXp,
	kBezierEffectTypeBarn,
	kBezierEffectTypeSilo,
	kBezierEffectTypeTrainPoint,
	kBezierEffectTypeTrainTicket,
	kBezierEffectTypeEventPoint,
	kBezierEffectTypeDeco
}

/// <summary>
/// Shop tab. A tab's value is the store 1 category it lists (key "1_&lt;value&gt;"): the animals
/// tab adds the pets (Building) and the habitants tab the pet houses (AnimalBuilding). NoShop,
/// RecentlyOpenedShop and kNone all mean the tab that was open last.
/// </summary>
public enum kGShopsCategoryType
{
	kGNoShop = 0,
	kGRecentlyOpenedShop = kGNoShop,
	kNone = kGNoShop,
	kGDecorationsShop = (int)kGSCVGProductType.kGSCVGProductTypeDecoration,
	kGHabitantsShop = (int)kGSCVGProductType.kGSCVGProductTypeHabitant,
	kGTreesShop = (int)kGSCVGProductType.kGSCVGProductTypeTrees,
	kGMakersShop = (int)kGSCVGProductType.kGSCVGProductTypeMakers,
	kGAnimalBuildingShop = (int)kGSCVGProductType.kGSCVGProductTypePetHouse,
	kGAnimalShop = (int)kGSCVGProductType.kGSCVGProductTypeAnimal,
	kGBuildingShop = (int)kGSCVGProductType.kGSCVGProductTypePetAnimal,
	kGPatchShop = 13
}

public enum kInformationView
{
	kDescriptiveView,
	kIngrediantsView,
	kMessageView
}

public enum kSCNewsCellType
{
	kSCNewsCellNote
}

public enum kSelectedColumn
{
	kColumn1,
	kColumn2,
	kColumn3
}

public enum kSelectedItemCell
{
	kItemCell1,
	kItemCell2
}

/// <summary>
/// A user message's "action_button_event"; 0, a plain close, when it is missing.
/// </summary>
public enum kUserMessageActionEvent
{
	kActionClosePopUp = 0,
	kActionForceUpgrade = 1,
	kActionOptionalUpgrade = 2,
	kActionForceClose = 3,
	kActionClaimGems = 4,
	kActionOpenGemStore = 5,
	kActionOpenCoinStore = 6,
	kActionOpenShopForDecoration = 7,
	kActionClaimDecoration = 8,
	kActionShowPrestitial = 9
}
