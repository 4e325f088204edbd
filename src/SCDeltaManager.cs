/*
 * Collects client-side game-state changes into an outgoing delta and hands them out as one nested
 * map. Callers report changes through addObject and removeObject; updateObject casts the model by
 * its sc_kObjectType, takes its map form through getMapR and passes it to one per-type handler.
 * Additions are merged by client id ("cid") into arrays or single-value keys of putDataMap_, many
 * of them under its grid_objs submap. Removals are recorded as small cid-only maps in
 * deleteDataMap_, inside a submap keyed by the session counter string. Most handlers act only in
 * sc_kGameModeMine, and getGameStateDeltaR folds in the user and user-stats maps when their change
 * flags are set and nests putDataMap_ under kG_KEY_DATA in gameStateData_.
 */
using UnityEngine;

/// <summary>
/// One instance is shared through sharedDeltaManager. The grid-based handlers read grid_objs from
/// putDataMap_ and write into it without creating it, so putDataMap_ must already hold a grid_objs
/// map before those object types are reported.
/// </summary>
public class SCDeltaManager
{
    /// <summary>
    /// Backing field for the shared instance; it stays null until sharedDeltaManager creates it.
    /// </summary>
    private static SCDeltaManager sharedInstance_;

    /// <summary>
    /// Outer map returned by getGameStateDeltaR. Each call stores putDataMap_ in it under
    /// kG_KEY_DATA, so whatever other keys it holds, such as those of a map set through
    /// setgameStateData, travel along with the delta.
    /// </summary>
    public ELMap gameStateData_;
    /// <summary>
    /// Pending additions and updates. Keys here are grid_objs, per-type arrays such as silo_items
    /// or the animals key, single-value keys such as peddler or train, and for tree revivals a
    /// submap keyed by the session counter string.
    /// </summary>
    public ELMap putDataMap_;
    /// <summary>
    /// Key of the current submap in both putDataMap_ and deleteDataMap_. The constructor sets it to
    /// "0", so removals go under deleteDataMap_["0"].
    /// </summary>
    private string currentDeltaSessionCounterStr_;
    /// <summary>
    /// Pending removals, nested as session counter string, then type key, then an array of maps
    /// holding the cid and, for maker operations, outputs and shop slots, a second id.
    /// </summary>
    private ELMap deleteDataMap_;

    /// <summary>
    /// Integer session counter; it is only read by resetDelta and is never assigned here, so it
    /// keeps the default of 0.
    /// </summary>
    private int currentDeltaSessionCounter_;
    /// <summary>
    /// Set by addObject and removeObject before dispatch; isDeltaAvailable clears it when it
    /// reports a delta.
    /// </summary>
    public bool DeltaChanged = false;

    /// <summary>
    /// Builds empty maps first so that resetDelta finds non-null maps; with the counter at 0,
    /// resetDelta then deletes key "-1" from both, which a fresh map does not hold.
    /// </summary>
    public SCDeltaManager()
    {
        gameStateData_ = new ELMap();
        putDataMap_ = new ELMap();
        deleteDataMap_ = new ELMap();
        currentDeltaSessionCounterStr_ = "0";
        resetDelta();
    }

    /// <summary>
    /// Drops the submap of the previous session from both maps, keyed by counter minus one. With
    /// currentDeltaSessionCounter_ at 0 the key is "-1"; at 3 it would be "2". The null checks let
    /// it run before the maps are assigned.
    /// </summary>
    void resetDelta()
    {
        if (putDataMap_ != null)
            putDataMap_.deleteValueForKey((currentDeltaSessionCounter_ - 1).ToString());

        if (deleteDataMap_ != null)
            deleteDataMap_.deleteValueForKey((currentDeltaSessionCounter_ - 1).ToString());
    }

    /// <summary>
    /// Replaces the outer map by reference; later getGameStateDeltaR calls write kG_KEY_DATA into
    /// the map passed here.
    /// </summary>
    public void setgameStateData(ELMap data)
    {
        gameStateData_ = data;
    }

    /// <summary>
    /// Replaces the pending-additions map by reference, so every later handler writes into the map
    /// passed here. Grid-based handlers need it to hold a grid_objs map.
    /// </summary>
    public void setPutData(ELMap data)
    {
        putDataMap_ = data;
    }

    /// <summary>
    /// Lazily creates the shared instance. With createInstanceIfNull set to false it only returns
    /// an existing instance, which is null if none has been created yet.
    /// </summary>
    public static SCDeltaManager sharedDeltaManager(bool createInstanceIfNull = true)
    {

        if (createInstanceIfNull && sharedInstance_ == null)
        {
            sharedInstance_ = new SCDeltaManager();
        }

        return sharedInstance_;
    }

    /// <summary>
    /// The flag is set before dispatch, so it becomes true even when the model is null or its type
    /// has no case and nothing is merged.
    /// </summary>
    public void addObject(ELObject mapModel, sc_kObjectType objType)
    {
        DeltaChanged = true;
        updateObject(mapModel, objType, false);
    }

    /// <summary>
    /// Dispatches on objType, casting modelMap to the class that type expects and handing its
    /// getMapR map to the matching handler. A null model returns at once, and a type with no case
    /// falls through with no effect. Barn and silo share SCStorage, and maker operations and
    /// outputs share SCMakerOperationModel, yet each pair goes to different keys. The cast must
    /// match the type, since a mismatched model throws an invalid cast.
    /// </summary>
    void updateObject(ELObject modelMap, sc_kObjectType objType, bool removeObject)
    {
        if (modelMap == null)
        {
            return;
        }

        switch (objType)
        {

            case sc_kObjectType.sc_kObjectTypeDecoration:
            case sc_kObjectType.sc_kObjectTypeSpecialDecoration:
                updateDecoration(((SCDecoration)modelMap).getMapR(), removeObject);
                break;

            case sc_kObjectType.sc_kObjectTypeMaker:
                updateMaker(((SCMaker)modelMap).getMapR(), removeObject);
                break;

            case sc_kObjectType.sc_kObjectTypePetHouse:
                updatePetHouse(((SCPetHouse)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeHabitant:
                updateHabitat(((SCHabitant)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypePatch:
                updatePatch(((SCPllowPatch)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeDecorationBarn:
                updateBarn(((SCStorage)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeDecorationStorage:
                updateSilo(((SCStorage)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeObstacle:
                updateObstacle(((SCObstacle)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeTree:
                updateTree(((SCTrees)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeAnimal:
                updateAnimal(((SCAnimal)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypePets:
                updatePets(((SCPet)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeBarnItem:
                updateBarnItem(((SCStorageItemModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeSiloItem:
                updateSiloItem(((SCStorageItemModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeMakerOperation:
                updateMakerOperation(((SCMakerOperationModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeMakerOutput:
                updateMakerOutput(((SCMakerOperationModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeQuest:
                updateQuest(((SCQuestModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeTruck:
                updateTruckOrder(((SCOrdersTruckModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeInventory:
                updateInventoryItem(((SCInventoryItemModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeOrdersBoard:
                updateOrders(((SCOrdersModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeTrainOrders:
                updateTrainOrders(((SCTrainOrderModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeTrainModel:
                updateTrainModel(((SCTrainModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeExpansion:
                updateExpansion(((SCExpansion)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeNPCVisitors:
                updateNPCVisitors(((SCNpcVisitorModel)modelMap).getMapR(), removeObject);
                break;

            case sc_kObjectType.sc_kObjectTypeTreeRevival:
                updateTreeRevivalRequest(((SCTreeRevival)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeFeaturedItem:
                updateFeatureItem(((SCFeaturedItem)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeMoleMine:
                updateMineItems(((SCMoleMineModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypePeddler:
                updatePeddler(((SCPeddlerModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeStarterPackModel:
                updateStarterPackModel(((SCStarterPackModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeDock:
                updateDockItems(((SCDockModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeOfferPackModel:
                updateOfferPackModel(((SCOfferPackModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeMultiplierPackModel:
                updateMultiplierOfferPackModel(((SCMultiplierModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypeMegaSalePackModel:
                updateMegaSaleOfferPackModel(((SCMegaSaleModel)modelMap).getMapR(), removeObject);
                break;
            case sc_kObjectType.sc_kObjectTypePetBowl:
                updatePetBowls(((SCPetBowl)modelMap).getMapR(), removeObject);
                break;
        }
    }

    /// <summary>
    /// Merges a patch into grid_objs["patches"] in any game mode, creating the array on first use.
    /// removeObject is not read, so a removal is merged like an addition.
    /// </summary>
    void updatePatch(ELMap patchModel, bool removeObject)
    {
        ELMap grid_objs = (ELMap)putDataMap_.getValueForKey("grid_objs");
        ELArray objects = (ELArray)grid_objs.getValueForKey("patches");

        if (objects == null)
        {
            objects = new ELArray();
            grid_objs.setKeyValue("patches", objects);
        }

        addModelToMap(objects, patchModel, "patches");

    }

    /// <summary>
    /// Merges by cid: a model whose cid matches an entry replaces it in place, otherwise it is
    /// appended. For example, if index 2 holds cid "a1", a new "a1" map replaces index 2 and the
    /// array length stays the same; a model with no cid is always appended, because empty ids never
    /// match.
    /// </summary>
    void addModelToMap(ELArray modelArray, ELMap modelMap, string modelType)
    {
        //merge the data models in the delta.
        string clientId = modelMap.getStringValueForKey("cid", "");

        int arrayIndex = getArrayIndexOfObject(modelArray, clientId);

        if (arrayIndex > -1)
            modelArray.replaceValueAtIndex(arrayIndex, modelMap);
        else
            modelArray.addValue(modelMap);

    }

    /// <summary>
    /// Linear search for the first entry whose cid equals clientId, returning its index or -1. A
    /// null array returns -1, which lets callers pass an array that was never created.
    /// </summary>
    int getArrayIndexOfObject(ELArray array, string clientId)
    {
        if (array == null)
            return -1;

        for (int i = 0, maxArrayItems = array.count(); i < maxArrayItems; i++)
        {
            ELMap obj = (ELMap)array.getValueAtIndex(i);
            string itemClientId = obj.getStringValueForKey("cid", "");

            // Entries with an empty cid are never matched, so an empty clientId always gives -1.
            if (obj != null && itemClientId == clientId && itemClientId != "")
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Reports whether anything is pending from the user, the user stats or reported objects. Only
    /// DeltaChanged is cleared here; the user and stats flags stay set until getGameStateDeltaR
    /// copies their maps.
    /// </summary>
    public bool isDeltaAvailable()
    {
        bool isUserChanged = SCGameState.sharedGameState().getUser().getIsUserChanged();
        bool isStatsChanged = SCGameState.sharedGameState().getUserStats().isStatsChanged();

        // A second call right after a true result returns false unless the user or stats flags are
        // still set or new objects were reported.
        if ((isUserChanged || isStatsChanged || DeltaChanged))
        {
            DeltaChanged = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Builds the outgoing delta. If putDataMap_ exists, the current user and user-stats maps are
    /// copied in when their change flags are set, and the flags are then cleared. putDataMap_ is
    /// then nested under kG_KEY_DATA and gameStateData_ returned. Within this class nothing empties
    /// putDataMap_ after a call, so entries merged earlier appear again in later results.
    /// </summary>
    public ELMap getGameStateDeltaR()
    {
        if (putDataMap_ != null)
        {
            // Add User delta info
            SCUser user_ = SCGameState.sharedGameState().getUser();

            // The flag is cleared only when a non-null map was stored, so a null map leaves the
            // user marked changed for the next call.
            if (user_.getIsUserChanged())
            {
                ELMap new_user_ = user_.getMapR();
                if (new_user_ != null)
                {
                    putDataMap_.setKeyValue(GConstants.kG_KEY_USER, new_user_);
                    user_.setIsUserChanged(false);
                }
            }

            // Add userStats delta
            SCUserState userStat = SCGameState.sharedGameState().getUserStats();

            // Stats may be missing, hence the null check; as with the user, the flag is cleared
            // only after a non-null map is stored.
            if (userStat != null && userStat.isStatsChanged())
            {
                ELMap userStatsMap = userStat.getMapR();
                if (userStatsMap != null)
                {
                    putDataMap_.setKeyValue(GConstants.kG_KEY_USER_INFO, userStatsMap);
                    userStat.setStatsFlag(false);
                }
            }
        }
        // The same putDataMap_ reference is stored each time, so later merges show up in a map
        // returned earlier.
        gameStateData_.setKeyValue(GConstants.kG_KEY_DATA, putDataMap_);
        return gameStateData_;
    }

    /// <summary>
    /// Merges a silo item by cid into the top-level silo_items array in any game mode; the removal
    /// flag is not read.
    /// </summary>
    void updateSiloItem(ELMap siloItemModel, bool removeObject)
    {

        ELArray objects = (ELArray)putDataMap_.getValueForKey("silo_items");
        if (objects == null)
        {
            objects = new ELArray();
            putDataMap_.setKeyValue("silo_items", objects);
        }

        addModelToMap(objects, siloItemModel, "silo_items");
    }

    /// <summary>
    /// The silo is a single value under grid_objs["silo"], overwritten by each call in any mode;
    /// writing grid_objs back stores the same map it was read from.
    /// </summary>
    void updateSilo(ELMap siloModel, bool removeObject)
    {
        ELMap grid_objs = (ELMap)putDataMap_.getValueForKey("grid_objs");

        grid_objs.setKeyValue("silo", siloModel);

        putDataMap_.setKeyValue("grid_objs", grid_objs);
    }

    /// <summary>
    /// Same as the silo, with grid_objs["barn"] holding the latest barn map.
    /// </summary>
    void updateBarn(ELMap barnModel, bool removeObject)
    {
        ELMap grid_objs = (ELMap)putDataMap_.getValueForKey("grid_objs");

        grid_objs.setKeyValue("barn", barnModel);

        putDataMap_.setKeyValue("grid_objs", grid_objs);

    }

    /// <summary>
    /// Marks the delta changed and dispatches with removeObject true; many handlers ignore the flag
    /// and merge the model as an addition instead.
    /// </summary>
    public void removeObject(ELObject mapModel, sc_kObjectType objType)
    {
        DeltaChanged = true;
        updateObject(mapModel, objType, true);
    }

    /// <summary>
    /// Mine mode only: merges into grid_objs["habitats"] by cid. The removal flag is not read.
    /// </summary>
    void updateHabitat(ELMap habitatModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELMap grid_objs = (ELMap)putDataMap_.getValueForKey("grid_objs");
            ELArray habitats = (ELArray)grid_objs.getValueForKey("habitats");

            if (habitats == null)
            {
                habitats = new ELArray();
                grid_objs.setKeyValue("habitats", habitats);
            }

            addModelToMap(habitats, habitatModel, "habitats");
        }
    }


    /// <summary>
    /// Mine mode only: merges into the top-level animals array by cid; removals are merged like
    /// additions.
    /// </summary>
    void updateAnimal(ELMap animalModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELArray animals = (ELArray)putDataMap_.getValueForKey(GConstants.kG_KEY_ANIMALS);

            if (animals == null)
            {
                animals = new ELArray();
                putDataMap_.setKeyValue(GConstants.kG_KEY_ANIMALS, animals);
            }

            addModelToMap(animals, animalModel, GConstants.kG_KEY_ANIMALS);
        }
    }

    /// <summary>
    /// Merges into the makers array under the grid-objects key in any game mode; this handler is
    /// public and can be called directly with a map.
    /// </summary>
    public void updateMaker(ELMap makerModel, bool removeObject)
    {
        ELMap grid_objs = (ELMap)putDataMap_.getValueForKey(GConstants.kG_KEY_GRID_OBJECTS);
        ELArray makers = (ELArray)grid_objs.getValueForKey(GConstants.kG_KEY_MAKERS);

        if (makers == null)
        {
            makers = new ELArray();
            grid_objs.setKeyValue(GConstants.kG_KEY_MAKERS, makers);
        }

        addModelToMap(makers, makerModel, GConstants.kG_KEY_MAKERS);
    }

    /// <summary>
    /// Merges a barn item by cid into the top-level barn items array, in any mode and regardless of
    /// the removal flag.
    /// </summary>
    void updateBarnItem(ELMap barnItemModel, bool removeObject)
    {
        ELArray barnItems = (ELArray)putDataMap_.getValueForKey(GConstants.kG_KEY_BARN_ITEMS);
        if (barnItems == null)
        {
            barnItems = new ELArray();
            putDataMap_.setKeyValue(GConstants.kG_KEY_BARN_ITEMS, barnItems);
        }

        addModelToMap(barnItems, barnItemModel, GConstants.kG_KEY_BARN_ITEMS);
    }

    /// <summary>
    /// Acts in every game mode except visiting a neighbor, merging into train_orders by cid.
    /// </summary>
    void updateTrainOrders(ELMap orderModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeVisitingNeighbor)
        {
            ELArray orders = (ELArray)putDataMap_.getValueForKey("train_orders");

            if (orders == null)
            {
                orders = new ELArray();
                putDataMap_.setKeyValue("train_orders", orders);
            }

            addModelToMap(orders, orderModel, "train_orders");
        }
    }

    /// <summary>
    /// Overwrites the single train entry, again except when visiting a neighbor.
    /// </summary>
    void updateTrainModel(ELMap trainModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeVisitingNeighbor)
            putDataMap_.setKeyValue("train", trainModel);
    }

    /// <summary>
    /// Mine mode only. A removal records the cid and maker id in the current counter submap of
    /// deleteDataMap_, through deleteObject; an addition merges the full model into the top-level
    /// maker operations array.
    /// </summary>
    void updateMakerOperation(ELMap operationModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELArray deleteOperations = null;

            if (removeObject)
            {
                ELMap parentMap = getCurrentCounterMapForMap(deleteDataMap_);
                deleteOperations = (ELArray)parentMap.getValueForKey(GConstants.kG_KEY_MAKER_OPERATIONS);

                if (deleteOperations == null)
                {
                    deleteOperations = new ELArray();
                    parentMap.setKeyValue(GConstants.kG_KEY_MAKER_OPERATIONS, deleteOperations);
                }

                // Missing ids fall back to kG_DEFAULT_STRING_VAL, so the delete entry always has
                // both keys.
                string clientId = operationModel.getStringValueForKey(GConstants.kG_KEY_CLIENT_ID, GConstants.kG_DEFAULT_STRING_VAL);
                string makerId = operationModel.getStringValueForKey(GConstants.kG_KEY_MAKER_ID, GConstants.kG_DEFAULT_STRING_VAL);

                ELMap operationMap = new ELMap();
                operationMap.setKeyValue(GConstants.kG_KEY_CLIENT_ID, new ELString(clientId));
                operationMap.setKeyValue(GConstants.kG_KEY_MAKER_ID, new ELString(makerId));

                // If the operation is still pending in putDataMap_, deleteObject drops it there
                // and records nothing, since the server never saw it.
                deleteObject(deleteOperations, operationMap, clientId, GConstants.kG_KEY_MAKER_OPERATIONS);

                // After a cancelled addition a freshly created delete array is still empty. For
                // example, an operation added and removed in the same delta leaves no
                // maker-operations key in either map.
                if (deleteOperations.count() == 0)
                    parentMap.deleteValueForKey(GConstants.kG_KEY_MAKER_OPERATIONS);

            }
            else
            {
                ELArray operations = (ELArray)putDataMap_.getValueForKey(GConstants.kG_KEY_MAKER_OPERATIONS);
                if (operations == null)
                {
                    operations = new ELArray();
                    putDataMap_.setKeyValue(GConstants.kG_KEY_MAKER_OPERATIONS, operations);
                }

                addModelToMap(operations, operationModel, GConstants.kG_KEY_MAKER_OPERATIONS);

                if (operations.count() == 0)
                    putDataMap_.deleteValueForKey(GConstants.kG_KEY_MAKER_OPERATIONS);
            }
        }
    }

    /// <summary>
    /// Mirror of updateMakerOperation for maker outputs, using the maker outputs key in both maps
    /// and recording the cid and maker id on removal.
    /// </summary>
    void updateMakerOutput(ELMap outputModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELArray outputs = null;

            if (removeObject)
            {
                // A removed output is recorded by cid and maker id only, under the current
                // session counter of the delete map.
                ELMap parentMap = getCurrentCounterMapForMap(deleteDataMap_);
                outputs = (ELArray)parentMap.getValueForKey(GConstants.kG_KEY_MAKER_OUTPUTS);
                if (outputs == null)
                {
                    outputs = new ELArray();
                    parentMap.setKeyValue(GConstants.kG_KEY_MAKER_OUTPUTS, outputs);
                }

                string clientId = outputModel.getStringValueForKey(GConstants.kG_KEY_CLIENT_ID, GConstants.kG_DEFAULT_STRING_VAL);
                string makerId = outputModel.getStringValueForKey(GConstants.kG_KEY_MAKER_ID, GConstants.kG_DEFAULT_STRING_VAL);

                ELMap outputMap = new ELMap();
                outputMap.setKeyValue(GConstants.kG_KEY_CLIENT_ID, new ELString(clientId));
                outputMap.setKeyValue(GConstants.kG_KEY_MAKER_ID, new ELString(makerId));

                deleteObject(outputs, outputMap, clientId, GConstants.kG_KEY_MAKER_OUTPUTS);

                if (outputs.count() == 0)
                    parentMap.deleteValueForKey(GConstants.kG_KEY_MAKER_OUTPUTS);
            }
            else
            {
                outputs = (ELArray)putDataMap_.getValueForKey(GConstants.kG_KEY_MAKER_OUTPUTS);
                if (outputs == null)
                {
                    outputs = new ELArray();
                    putDataMap_.setKeyValue(GConstants.kG_KEY_MAKER_OUTPUTS, outputs);
                }

                addModelToMap(outputs, outputModel, GConstants.kG_KEY_MAKER_OUTPUTS);

                if (outputs.count() == 0)
                    putDataMap_.deleteValueForKey(GConstants.kG_KEY_MAKER_OUTPUTS);
            }

        }
    }

    /// <summary>
    /// Records one removal. The pending addition is looked up first at the top level of putDataMap_
    /// and then under grid_objs, both under modelType. If found, it is deleted from put data and
    /// delMap is not recorded. Otherwise an existing delete entry with the same cid is replaced,
    /// else delMap is appended, so repeated removals of one cid keep one entry.
    /// </summary>
    void deleteObject(ELArray modelArray, ELMap delMap, string clientId, string modelType)
    {
        ELArray gridArray = null;
        gridArray = (ELArray)putDataMap_.getValueForKey(modelType);

        // Fallback for types stored under grid_objs; grid_objs must exist here, because it is
        // dereferenced without a check.
        if (gridArray == null)
        {
            ELMap grid = (ELMap)putDataMap_.getValueForKey(GConstants.kG_KEY_GRID_OBJECTS);
            gridArray = (ELArray)grid.getValueForKey(modelType);
        }

        int index = getArrayIndexOfObject(gridArray, clientId);
        int exIndex = getArrayIndexOfObject(modelArray, clientId);
        // A pending addition cancels the removal. For example, removing cid "o7" that sits at
        // index 0 of the put array empties it, and the key is then dropped.
        if (index > -1)
        {
            gridArray.deleteValueAtIndex(index);
            // The key is deleted from the top level of putDataMap_, so an empty array does not
            // linger there.
            if (gridArray.count() <= 0)
                putDataMap_.deleteValueForKey(modelType);
        }
        else if (exIndex > -1)
            modelArray.replaceValueAtIndex(exIndex, delMap);
        else
            modelArray.addValue(delMap);
    }

    /// <summary>
    /// Returns the submap of parentMap for the current session counter, creating it when absent.
    /// </summary>
    ELMap getCurrentCounterMapForMap(ELMap parentMap)
    {
        return getCurrentMapForCounter(parentMap, currentDeltaSessionCounterStr_);
    }

    /// <summary>
    /// Creates and attaches an empty submap on first use, so the result is never null. Merely
    /// calling this adds a counter key such as "0" to parentMap.
    /// </summary>
    ELMap getCurrentMapForCounter(ELMap parentMap, string counter)
    {
        ELMap dataMap = (ELMap)parentMap.getValueForKey(counter);
        if (dataMap == null)
        {
            dataMap = new ELMap();
            parentMap.setKeyValue(currentDeltaSessionCounterStr_, dataMap);
        }
        return dataMap;
    }

    /// <summary>
    /// Mine mode only: merges an orders-board model by cid into the top-level orders array.
    /// </summary>
    void updateOrders(ELMap orderModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELArray orders = (ELArray)putDataMap_.getValueForKey(GConstants.kG_KEY_ORDERS);

            if (orders == null)
            {
                orders = new ELArray();
                putDataMap_.setKeyValue(GConstants.kG_KEY_ORDERS, orders);
            }

            addModelToMap(orders, orderModel, GConstants.kG_KEY_ORDERS);
        }
    }

    /// <summary>
    /// Tree revival additions live in the counter submap of putDataMap_, such as
    /// putDataMap_["0"]["tree_revival"], not at its top level. A removal drops a pending addition
    /// with the same cid from there and, unlike deleteObject, always records the cid in the delete
    /// list as well. This runs in every game mode.
    /// </summary>
    void updateTreeRevivalRequest(ELMap treeRevivalModel, bool removeObject)
    {
        ELArray revivalRequest = null;

        ELMap currentDataMap = getCurrentCounterMapForMap(putDataMap_);
        if (removeObject)
        {
            ELMap delParentMap = getCurrentCounterMapForMap(deleteDataMap_);
            revivalRequest = (ELArray)delParentMap.getValueForKey("tree_revival");

            if (revivalRequest == null)
            {
                revivalRequest = new ELArray();
                delParentMap.setKeyValue("tree_revival", revivalRequest);
            }

            string clientId = treeRevivalModel.getStringValueForKey("cid", "");

            ELMap objClientMap = new ELMap();
            objClientMap.setKeyValue("cid", new ELString(clientId));

            ELArray revivalArray = (ELArray)currentDataMap.getValueForKey("tree_revival");
            int index = getArrayIndexOfObject(revivalArray, clientId);
            int delIndex = getArrayIndexOfObject(revivalRequest, clientId);
            // The pending addition is removed and the emptied array key deleted, yet the removal
            // below is still recorded.
            if (index > -1)
            {
                revivalArray.deleteValueAtIndex(index);
                if (revivalArray.count() == 0)
                {
                    currentDataMap.deleteValueForKey("tree_revival");
                }
            }

            // Replacing an existing entry keeps one delete record per cid.
            if (delIndex > -1)
                revivalRequest.replaceValueAtIndex(delIndex, objClientMap);
            else
                revivalRequest.addValue(objClientMap);


        }
        else
        {
            // An addition merges by cid, so reviving one tree twice leaves one entry; the count
            // check below never finds an array that was just added to.
            revivalRequest = (ELArray)currentDataMap.getValueForKey("tree_revival");

            if (revivalRequest == null)
            {
                revivalRequest = new ELArray();
                currentDataMap.setKeyValue("tree_revival", revivalRequest);
            }

            addModelToMap(revivalRequest, treeRevivalModel, "tree_revival");

            if (revivalRequest.count() == 0)
                currentDataMap.deleteValueForKey("tree_revival");
        }
    }

    /// <summary>
    /// Mine mode only. The delete submap is fetched before branching, so even an addition creates
    /// an empty counter submap in deleteDataMap_. A removal takes the tree out of
    /// grid_objs["trees"] if pending and always records its cid under "trees" in the delete submap.
    /// </summary>
    void updateTree(ELMap treeModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELArray treeArray = null;
            ELMap parentMap = getCurrentCounterMapForMap(deleteDataMap_);

            treeArray = (ELArray)parentMap.getValueForKey("trees");
            ELMap grid_objs = (ELMap)putDataMap_.getValueForKey("grid_objs");
            if (removeObject)
            {
                if (treeArray == null)
                {
                    treeArray = new ELArray();
                    parentMap.setKeyValue("trees", treeArray);
                }

                string clientId = treeModel.getStringValueForKey("cid", "");
                ELMap objClientMap = new ELMap();
                objClientMap.setKeyValue("cid", new ELString(clientId));

                ELArray gridArray = (ELArray)grid_objs.getValueForKey("trees");
                int index = getArrayIndexOfObject(gridArray, clientId);
                int delIndex = getArrayIndexOfObject(treeArray, clientId);

                // The grid array is kept even when this leaves it empty, and the delete record
                // below is written either way.
                if (index > -1)
                {
                    gridArray.deleteValueAtIndex(index);
                }

                if (delIndex > -1)
                    treeArray.replaceValueAtIndex(delIndex, objClientMap);
                else
                    treeArray.addValue(objClientMap);

            }
            else
            {
                // Additions merge by cid into grid_objs["trees"], creating the array on first use.
                treeArray = (ELArray)grid_objs.getValueForKey("trees");
                if (treeArray == null)
                {
                    treeArray = new ELArray();
                    grid_objs.setKeyValue("trees", treeArray);
                }

                addModelToMap(treeArray, treeModel, "trees");
            }
        }
    }

    /// <summary>
    /// Overwrites the single truck entry under kG_KEY_TRUCK in any mode; the removal flag is not
    /// read.
    /// </summary>
    void updateTruckOrder(ELMap truckModel, bool removeObject)
    {
        putDataMap_.setKeyValue(GConstants.kG_KEY_TRUCK, truckModel);
    }

    /// <summary>
    /// Mine mode only, and only removals do anything: additions of obstacles are not written to the
    /// delta.
    /// </summary>
    void updateObstacle(ELMap obstacleModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELArray deleteObstacle = null;

            if (removeObject)
            {
                ELMap parentMap = getCurrentCounterMapForMap(deleteDataMap_);
                deleteObstacle = (ELArray)parentMap.getValueForKey(GConstants.kG_KEY_OBSTACLES);

                if (deleteObstacle == null)
                {
                    deleteObstacle = new ELArray();
                    parentMap.setKeyValue(GConstants.kG_KEY_OBSTACLES, deleteObstacle);
                }
                // The delete entry carries only the cid; deleteObject looks for a pending addition
                // under "obstacles" at the top level, then in grid_objs.
                string clientId = obstacleModel.getStringValueForKey("cid", "");
                ELMap obstacleMap = new ELMap();
                obstacleMap.setKeyValue("cid", new ELString(clientId));

                deleteObject(deleteObstacle, obstacleMap, clientId, "obstacles");

                // Drops the delete array when a cancelled pending addition left it empty.
                if (deleteObstacle.count() == 0)
                    parentMap.deleteValueForKey(GConstants.kG_KEY_OBSTACLES);

            }
        }
    }

    /// <summary>
    /// Follows the same scheme as updateTree with the "decorations" key: a removal takes the
    /// decoration out of grid_objs if pending and always records its cid, and an addition merges by
    /// cid into grid_objs. The delete submap is created on either path.
    /// </summary>
    void updateDecoration(ELMap decorationModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELArray decorationArray = null;
            ELMap parentMap = getCurrentCounterMapForMap(deleteDataMap_);
            ELMap grid_objs = (ELMap)putDataMap_.getValueForKey("grid_objs");
            if (removeObject)
            {

                decorationArray = (ELArray)parentMap.getValueForKey("decorations");

                if (decorationArray == null)
                {
                    decorationArray = new ELArray();
                    parentMap.setKeyValue("decorations", decorationArray);
                }

                string clientId = decorationModel.getStringValueForKey("cid", "");
                ELMap objClientMap = new ELMap();
                objClientMap.setKeyValue("cid", new ELString(clientId));
                ELArray gridArray = (ELArray)grid_objs.getValueForKey("decorations");
                int index = getArrayIndexOfObject(gridArray, clientId);
                int delIndex = getArrayIndexOfObject(decorationArray, clientId);

                if (index > -1)
                {
                    gridArray.deleteValueAtIndex(index);
                }

                if (delIndex > -1)
                    decorationArray.replaceValueAtIndex(delIndex, objClientMap);
                else
                    decorationArray.addValue(objClientMap);

            }
            else
            {

                decorationArray = (ELArray)grid_objs.getValueForKey("decorations");
                if (decorationArray == null)
                {
                    decorationArray = new ELArray();
                    grid_objs.setKeyValue("decorations", decorationArray);
                }

                addModelToMap(decorationArray, decorationModel, "decorations");

            }
        }
    }

    /// <summary>
    /// Quests use the "achievements" key in both maps. A removal goes through deleteObject and
    /// returns so the addition code does not run; its delete array is left in place even if empty.
    /// Mine mode only.
    /// </summary>
    void updateQuest(ELMap questModel, bool removeObject)
    {
        ELArray questsArray = null;
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            if (removeObject)
            {
                ELMap parentMap = getCurrentCounterMapForMap(deleteDataMap_);
                questsArray = (ELArray)parentMap.getValueForKey("achievements");
                if (questsArray == null)
                {
                    questsArray = new ELArray();
                    parentMap.setKeyValue("achievements", questsArray);
                }

                string clientId = questModel.getStringValueForKey("cid", "");
                ELMap questMap = new ELMap();
                questMap.setKeyValue("cid", new ELString(clientId));
                deleteObject(questsArray, questMap, clientId, "achievements");

                return;
            }

            questsArray = (ELArray)putDataMap_.getValueForKey("achievements");
            if (questsArray == null)
            {
                questsArray = new ELArray();
                putDataMap_.setKeyValue("achievements", questsArray);
            }

            addModelToMap(questsArray, questModel, "achievements");

        }
    }

    /// <summary>
    /// Merges an inventory item by cid into the top-level inventory array in any mode; removals are
    /// merged like additions.
    /// </summary>
    void updateInventoryItem(ELMap inventoryItemModel, bool removeObject)
    {
        ELArray inventoryItems = (ELArray)putDataMap_.getValueForKey("inventory");

        if (inventoryItems == null)
        {
            inventoryItems = new ELArray();
            putDataMap_.setKeyValue("inventory", inventoryItems);
        }

        addModelToMap(inventoryItems, inventoryItemModel, "inventory");
    }

    /// <summary>
    /// Mine mode only and removal only: an expansion addition writes nothing, while a removal
    /// records its cid unless a pending addition under the expansion key is cancelled instead.
    /// </summary>
    void updateExpansion(ELMap expansionModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELArray delExpansion = null;

            if (removeObject)
            {
                ELMap parentMap = getCurrentCounterMapForMap(deleteDataMap_);

                delExpansion = (ELArray)parentMap.getValueForKey(GConstants.kG_KEY_EXPANSION);
                if (delExpansion == null)
                {
                    delExpansion = new ELArray();
                    parentMap.setKeyValue(GConstants.kG_KEY_EXPANSION, delExpansion);
                }

                string clientId = expansionModel.getStringValueForKey("cid", "");
                ELMap objClientMap = new ELMap();
                objClientMap.setKeyValue("cid", new ELString(clientId));

                // The removal is recorded under the current session counter of the delete map.
                deleteObject(delExpansion, objClientMap, clientId, GConstants.kG_KEY_EXPANSION);
            }
        }
    }

    /// <summary>
    /// Shop slot additions go into the counter submap of putDataMap_ under "shop_items" and cancel
    /// any pending removal of the same cid. Removals record the cid and shop id through
    /// deleteObject, which searches top-level and grid_objs arrays named "shop_items" in
    /// putDataMap_. Mine mode only.
    /// </summary>
    void updateShopSlot(ELMap shopSlotModel, bool removeObject)
    {
        ELArray shopItems = null;

        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELMap parentMap = getCurrentCounterMapForMap(deleteDataMap_);
            if (removeObject)
            {
                shopItems = (ELArray)parentMap.getValueForKey("shop_items");
                if (shopItems == null)
                {
                    shopItems = new ELArray();
                    parentMap.setKeyValue("shop_items", shopItems);
                }
                string clientId = shopSlotModel.getStringValueForKey("cid", "");
                string shopId = shopSlotModel.getStringValueForKey("shop_id", "");
                ELMap objClientMap = new ELMap();
                objClientMap.setKeyValue("cid", new ELString(clientId));
                objClientMap.setKeyValue("shop_id", new ELString(shopId));

                deleteObject(shopItems, objClientMap, clientId, "shop_items");

                if (shopItems.count() == 0)
                    parentMap.deleteValueForKey("shop_items");
            }

            else
            {

                ELMap counterMap = getCurrentCounterMapForMap(putDataMap_);
                shopItems = (ELArray)counterMap.getValueForKey("shop_items");
                if (shopItems == null)
                {
                    shopItems = new ELArray();
                    counterMap.setKeyValue("shop_items", shopItems);
                }


                string clientId = shopSlotModel.getStringValueForKey("cid", "");

                ELArray delArray = (ELArray)parentMap.getValueForKey("shop_items");

                int index = getArrayIndexOfObject(delArray, clientId);
                int addIndex = getArrayIndexOfObject(shopItems, clientId);

                // A slot that is added back after being removed loses its delete record, so the
                // later state wins.
                if (index > -1)
                    delArray.deleteValueAtIndex(index);

                // Merged by cid so a slot updated twice keeps one entry.
                if (addIndex > -1)
                    shopItems.replaceValueAtIndex(addIndex, shopSlotModel);
                else
                    shopItems.addValue(shopSlotModel);
            }
        }
    }

    /// <summary>
    /// Mine mode only: merges a pet by cid into the top-level "pet" array; public, and the removal
    /// flag is not read.
    /// </summary>
    public void updatePets(ELMap petModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELArray petItems = (ELArray)putDataMap_.getValueForKey("pet");

            if (petItems == null)
            {
                petItems = new ELArray();
                putDataMap_.setKeyValue("pet", petItems);
            }

            addModelToMap(petItems, petModel, "pet");
        }
    }

    /// <summary>
    /// Mine mode only: merges into grid_objs["pet_houses"], creating the array on first use.
    /// </summary>
    void updatePetHouse(ELMap petHouseModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELMap grid_objs = (ELMap)putDataMap_.getValueForKey("grid_objs");
            ELArray petHouses = (ELArray)grid_objs.getValueForKey("pet_houses");

            if (petHouses == null)
            {
                petHouses = new ELArray();
                grid_objs.setKeyValue("pet_houses", petHouses);
            }

            addModelToMap(petHouses, petHouseModel, "pet_houses");

        }
    }

    /// <summary>
    /// Mine mode only: the mine model is a single value under grid_objs["mole_mine"], overwritten
    /// by each call.
    /// </summary>
    void updateMineItems(ELMap mineModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELMap grid_objs = (ELMap)putDataMap_.getValueForKey("grid_objs");

            grid_objs.setKeyValue("mole_mine", mineModel);
        }
    }

    /// <summary>
    /// Mine mode only: stores the dock model as a single value under grid_objs["DOCK"], overwriting
    /// any earlier one.
    /// </summary>
    void updateDockItems(ELMap mineModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELMap grid_objs = (ELMap)putDataMap_.getValueForKey("grid_objs");

            grid_objs.setKeyValue("DOCK", mineModel);
        }
    }
    /// <summary>
    /// Mine mode only: merges a visitor by cid into the top-level npc_visitors array.
    /// </summary>
    void updateNPCVisitors(ELMap npcVisitorModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELArray npcVisitors = (ELArray)putDataMap_.getValueForKey("npc_visitors");

            if (npcVisitors == null)
            {
                npcVisitors = new ELArray();
                putDataMap_.setKeyValue("npc_visitors", npcVisitors);
            }

            addModelToMap(npcVisitors, npcVisitorModel, "npc_visitors");
        }
    }

    /// <summary>
    /// Merges into special_offer_list by cid in any mode; a removal does nothing.
    /// </summary>
    void updateSpecialOffer(ELMap specialOfferModel, bool removeObject)
    {
        if (!removeObject)
        {
            ELArray specialOffers = (ELArray)putDataMap_.getValueForKey("special_offer_list");

            if (specialOffers == null)
            {
                specialOffers = new ELArray();
                putDataMap_.setKeyValue("special_offer_list", specialOffers);
            }

            addModelToMap(specialOffers, specialOfferModel, "special_offer_list");
        }
    }

    /// <summary>
    /// Mine mode only: merges into grid_objs["featured_items"] by cid.
    /// </summary>
    void updateFeatureItem(ELMap featureItemModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELMap grid_objs = (ELMap)putDataMap_.getValueForKey("grid_objs");
            ELArray featureItems = (ELArray)grid_objs.getValueForKey("featured_items");

            if (featureItems == null)
            {
                featureItems = new ELArray();
                grid_objs.setKeyValue("featured_items", featureItems);
            }

            addModelToMap(featureItems, featureItemModel, "featured_items");

        }
    }

    /// <summary>
    /// Only additions in mine mode overwrite the single peddler entry; removals leave it as it is.
    /// </summary>
    void updatePeddler(ELMap peddlerModel, bool removeObject)
    {
        if ((SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine) && !removeObject)
            putDataMap_.setKeyValue("peddler", peddlerModel);
    }

    /// <summary>
    /// In mine mode a removal deletes the pending starter pack from putDataMap_ and records nothing
    /// in deleteDataMap_; an addition overwrites the single entry.
    /// </summary>
    void updateStarterPackModel(ELMap starterPackModel, bool removeObject)
    {

        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {

            if (removeObject)
            {
                putDataMap_.deleteValueForKey("starter_pack_model");
                return;
            }
            putDataMap_.setKeyValue("starter_pack_model", starterPackModel);
        }
    }

    /// <summary>
    /// Same pattern as the starter pack, under "offer_pack_model".
    /// </summary>
    void updateOfferPackModel(ELMap offerPackModel, bool removeObject)
    {

        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {

            if (removeObject)
            {
                putDataMap_.deleteValueForKey("offer_pack_model");
                return;
            }
            putDataMap_.setKeyValue("offer_pack_model", offerPackModel);
        }
    }

    /// <summary>
    /// Same pattern under the key "muliplier_pack", which must match wherever the delta is read.
    /// </summary>
    void updateMultiplierOfferPackModel(ELMap multiOfferkModel, bool removeObject)
    {

        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {

            if (removeObject)
            {
                putDataMap_.deleteValueForKey("muliplier_pack");

                return;
            }
            putDataMap_.setKeyValue("muliplier_pack", multiOfferkModel);
        }
    }

    /// <summary>
    /// Same pattern, with the key taken from Constants.KEY_MEGA_SALE_PACK rather than GConstants.
    /// </summary>
    void updateMegaSaleOfferPackModel(ELMap megaSaleOfferkModel, bool removeObject)
    {

        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {

            if (removeObject)
            {

                putDataMap_.deleteValueForKey(Constants.KEY_MEGA_SALE_PACK);

                return;
            }
            putDataMap_.setKeyValue(Constants.KEY_MEGA_SALE_PACK, megaSaleOfferkModel);
        }
    }

    /// <summary>
    /// Mine mode only: merges a bowl by cid into the top-level "pet_house_bowl" array; removals are
    /// merged like additions.
    /// </summary>
    void updatePetBowls(ELMap bowlModel, bool removeObject)
    {
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeMine)
        {
            ELArray bowlArray = (ELArray)putDataMap_.getValueForKey("pet_house_bowl");

            if (bowlArray == null)
            {
                bowlArray = new ELArray();
                putDataMap_.setKeyValue("pet_house_bowl", bowlArray);
            }

            addModelToMap(bowlArray, bowlModel, "pet_house_bowl");
        }
    }
}
