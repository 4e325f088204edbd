/*
 * Loads pets from server data and decides which pet house a pet can join.
 * checkAndGetPetHouseForHabitantType first checks that the grid spot is a valid place to move to.
 * It then scans the current farm's pet houses for the first house of the pet's type whose UI
 * object reports a pet limit above its animal count. checkPetAnimalPlacment uses that lookup with
 * messages to test a placement. checkAndAddPet uses it silently and then adds the pet, updates the
 * pets grid and confirms the purchase. getHouseModel finds a house by type and id.
 */
using UnityEngine;
public class SCPetManager : SCAnimalManager
{
    public bool loadPetsArrayFromServer(ELArray petsArray)
    {
        // Stops at the first entry that fails populate and returns false; pets added before it
        // stay added.
        int count = petsArray.count();

        for (int i = 0; i < count; i++)
        {
            ELMap map = (ELMap)(petsArray.getValueAtIndex(i));
            SCPet animalPet = new SCPet();
            if (!animalPet.populate(map))
            {
                return false;
            }
            addAnimalFromServer(animalPet);
        }

        return true;
    }

    /// <summary>
    /// Returns null when no house has this type and habitat id.
    /// </summary>
    public SCPetHouse getHouseModel(sc_kAnimalType type, string habitatId)
    {
        SCPetHouse petHouseObj = null;
        ELArray petHousesArr = SCGameState.sharedGameState(true).getFarmManager().getCurrentFarm().getPetHousesR();
        int count = 0;

        if (petHousesArr != null)
        {
            count = petHousesArr.count();
        }

        for (int i = 0; i < count; i++)
        {
            SCPetHouse petHouse = (SCPetHouse)(petHousesArr.getValueAtIndex(i));
            // Returns the first house matching both type and client id; string == compares the
            // text, not the reference.
            if (petHouse.getHabitatType() == type && petHouse.getClientId() == habitatId)
            {
                petHouseObj = petHouse;
                break;
            }
        }

        return petHouseObj;
    }

    public bool checkAndAddPet(SCUIPet petAnimal, GridPoint modelPoint)
    {
        bool retValue = false;

        SCPet modelPet = (SCPet)(petAnimal.modelObject_);

        // The lookup runs without messages; the house's count and limit are read again below from
        // the house model and its UI object.
        SCPetHouse petHouseObj = checkAndGetPetHouseForHabitantType((int)modelPet.getAnimalType(), modelPoint, petAnimal, false);
        SCMainController petsGridControllerInstance = SCMainController.sharedMainController(true);
        if (petHouseObj != null)
        {
            SCUIPetHouse petHouseUiObject = (SCUIPetHouse)(petsGridControllerInstance.getGridController().getUIObjectAtModelPoint(petHouseObj.getLocation()));
            if (petHouseUiObject != null)
            {
                int currentHabitantCount = petHouseObj.getAnimalCount();
                int allowedPetLimit = petHouseUiObject.getPetLimitCount();
                if (currentHabitantCount < allowedPetLimit)
                {
                    // Posting is held while the pet joins the house, is placed on the pets grid
                    // and the purchase goes through.
                    SCGameState.sharedGameState(true).stopPosting();
                    petHouseUiObject.addPetToPetHouse(petAnimal);
                    petAnimal.petPlacementSuccess();
                    SCPetsGridController.sharedSCPetsGridController().updateObjectAreaGrid(petAnimal, petAnimal.getObjectLocation(), petAnimal.getObjectSize());
                    petsGridControllerInstance.purchaseProposedObject();
                    SCGameState.sharedGameState(true).resumePosting();
                    // True means the house still has room after this pet. Example: count 2 and
                    // limit 4 gives 3 < 4, so true. Filling the last slot, or failing any check,
                    // gives false.
                    retValue = (currentHabitantCount + 1) < allowedPetLimit;
                }
            }
        }

        return retValue;
    }

    public bool checkPetAnimalPlacment(SCUIPet petAnimal, GridPoint modelPoint)
    {
        SCPet modelPet = (SCPet)(petAnimal.modelObject_);

        // The model's location is set before the check, whether or not the placement passes.
        modelPet.setLocation(modelPoint);
        SCPetHouse petHouseObj = checkAndGetPetHouseForHabitantType((int)modelPet.getAnimalType(), modelPoint, petAnimal, true);

        if (petHouseObj == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns null when the spot is not a valid move location, when the farm has no pet house
    /// array, or when no house of this type has room. With displayMsg, a bubble appears at the spot
    /// giving the reason.
    /// </summary>
    private SCPetHouse checkAndGetPetHouseForHabitantType(int animalType, GridPoint modelPoint, SCUIPet petAnimal, bool displayMsg)
    {
        SCMainController petsGridControllerInstance = SCMainController.sharedMainController(true);
        Vector2 touchPoint = SCSettings.GetPositionAtGridPoint(modelPoint);

        if (!petsGridControllerInstance.getExtendedGridController().isValidLocationToMove(modelPoint, petAnimal))
        {
            if (displayMsg)
            {
                petsGridControllerInstance.addBubbleLabel(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NOT_ENOUGH_SPACE"), touchPoint, 0.0f, 350f, false, default(Color), false);
            }

            return null;
        }

        // The message defaults to "no pet house" and switches to "no additional space" once a
        // house of the right type turns out to be full, so that text wins if no house is found.
        string message = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NO_PET_HOUSE_AVAILABLE");

        ELArray petHousesArr = SCGameState.sharedGameState(true).getFarmManager().getCurrentFarm().getPetHousesR();
        if (petHousesArr == null)
        {
            if (displayMsg)
            {
                petsGridControllerInstance.addBubbleLabel(message, touchPoint, 0.0f, 350f, false, default(Color), false);
            }
            return null;
        }

        int count = petHousesArr.count();

        SCPetHouse petHouseObj;
        for (int i = 0; i < count; ++i)
        {
            petHouseObj = (SCPetHouse)(petHousesArr.getValueAtIndex(i));

            if (petHouseObj != null && (int)(petHouseObj.getHabitatType()) == animalType)
            {
                GridPoint petHouseLocation = petHouseObj.getLocation();

                // The UI object at the house location supplies the pet limit; a house with no UI
                // object there is skipped.
                SCUIPetHouse petHouseUiObject = (SCUIPetHouse)(SCGridController.sharedSCGridController().getUIObjectAtModelPoint(petHouseLocation));
                if (petHouseUiObject != null)
                {
                    int allowedPetLimit = petHouseUiObject.getPetLimitCount();
                    int currentHabitantCount = petHouseObj.getAnimalCount();

                    //if the mentioned petHouse can accomodate the animal, return the petHouse
                    if (allowedPetLimit > currentHabitantCount)
                    {
                        return petHouseObj;
                    }
                    else
                    {
                        message = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NO_ADDITIONAL_SPACE_IN_PET_HOUSE");
                    }
                }
            }
        }

        if (displayMsg)
        {
            petsGridControllerInstance.addBubbleLabel(message, touchPoint, 0.0f, 350f, false, default(Color), false);
        }

        return null;
    }
}
