/// <summary>
/// A patch model is only ever Idle (no crop) or Filled (sown). Empty and Plowed are the names the
/// tutorial and notifications use for those two; FullyGrown and All are search keys of
/// SCFarmManager.getPlowPatchesByStateR.
/// </summary>
public enum sc_kPatchState
{
	sc_kPatchStateIdle = 0,
	sc_kPatchStateFilled = 1,
	sc_kPatchStateFullyGrown = 2,
	sc_kPatchStateAll = 3,
	sc_kPatchStateEmpty = sc_kPatchStateIdle,
	sc_kPatchStatePlowed = sc_kPatchStateFilled
}

public enum sc_kPllowOperationType
{
	sc_crop,
	sc_Knife
}

public enum sc_kTreeState
{
	sc_kTreeStateGrowing,
	sc_kTreeStateFullyGrown,
	sc_kTreeStateWithered,
	sc_kTreeStateCollectingFruits,
	sc_kTreeStateRemoving
}

/// <summary>
/// Stored in the barn, crop and output products' "storage_type_" column.
/// kGStorageTypeBarn and kGStorageTypeStorage are the same two storages under their other names.
/// </summary>
public enum kGStorageType
{
	kStorageBarn = 0,
	kStorageSilo = 1,
	kGStorageTypeBarn = kStorageBarn,
	kGStorageTypeStorage = kStorageSilo
}
