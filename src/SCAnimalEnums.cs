public enum sc_kAnimalOperationType
{
	sc_kAnimalOperation_input,
	sc_kAnimalOperation_output
}

/// <summary>
/// The value indexes the habitant product's "content_size" records, one per state.
/// </summary>
public enum sc_kAnimalState
{
	sc_kAnimalStateNone = 0,
	sc_kAnimalStateIdle = 1,
	sc_kAnimalStateHungry = 2,
	sc_kAnimalStateProductive = 3
}

/// <summary>
/// Stored in the habitant, pet house and pet products' animal type column.
/// </summary>
public enum sc_kAnimalType
{
	sc_kAnimalTypeNone = 0,
	sc_kAnimalTypeHen = 1,
	sc_kAnimalTypeCow = 2,
	sc_kAnimalTypePig = 3,
	sc_kAnimalTypeSheep = 4,
	sc_kAnimalTypeGoat = 5,
	sc_kAnimalTypeCat = 6,
	sc_kAnimalTypeHorse = 7,
	sc_kAnimalTypeDog = 8
}

/// <summary>
/// Habitants and pet houses report Empty, Filled or OutputReady; Idle, the state in which a tap
/// opens the animal shop, is the empty one.
/// </summary>
public enum sc_kHabitantState
{
	sc_kHabitantStateEmpty = 0,
	sc_kHabitantStateFilled = 1,
	sc_kHabitantStateOutputReady = 2,
	sc_kHabitantStateIdle = sc_kHabitantStateEmpty
}

/// <summary>
/// The keys of a pet product's action table are these values.
/// </summary>
public enum sc_kPetActionType
{
	sc_kPetActionTypeNone = 0,
	sc_kPetActionTypeStand = 1,
	sc_kPetActionTypeSit = 2,
	sc_kPetActionTypeSleep = 3,
	sc_kPetActionTypeKnead = 4,
	sc_kPetActionTypeSniff = 5,
	sc_kPetActionTypeEat = 6,
	sc_kPetActionTypeRun = 7,
	sc_kPetActionTypeWalk = 8
}

/// <summary>
/// Bowl slot; SCPetBowlManager.truncateAndGetBowlPos turns the name in a bowl's client id back
/// into this number, 0 when there is none.
/// </summary>
public enum sc_kPetBowl
{
	sc_kPetBowlNone = 0,
	sc_kPetBowl1 = 1,
	sc_kPetBowl2 = 2,
	sc_kPetBowl3 = 3
}

/// <summary>
/// Stored as a bowl's "state" in the save.
/// </summary>
public enum sc_kPetBowlStatus
{
	sc_kPetBowlStatusEmpty = 0,
	sc_kPetBowlStatusFilled = 1
}

public enum sc_kPetDestination
{
	sc_kPetDestinationRestingArea,
	sc_kPetDestinationPlayingArea
}
