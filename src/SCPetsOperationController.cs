/*
 * Builds the data map for the selected pet house's operation view. populateInputOutputItems writes
 * an "Inputs" map of item keys to thumbnail paths, and populateTimer writes a "Timer" map for the
 * earliest productive animal. Both write into the same lazily created returnable_, so entries from
 * one call stay alongside the other's.
 */
using UnityEngine;

public class SCPetsOperationController : ELObject
{
    /// <summary>
    /// Shared result map, created on the first populate call and reused afterward; repeated calls
    /// overwrite its "Inputs" and "Timer" keys.
    /// </summary>
    private ELMap returnable_;

    public SCPetsOperationController(Vector3 touchLocation)

    {
        this.returnable_ = null;
    }

    /// <summary>
    /// Rebuilds "Inputs" on each call before returning the shared map.
    /// </summary>
    public ELMap getOperationItems()
    {
        this.populateInputOutputItems();
        return this.returnable_;
    }

    public void populateInputOutputItems()
    {
        // A direct cast, so a selection of another type throws InvalidCastException.
        SCUIPetHouse petHouseSelected = (SCUIPetHouse) (SCMainController.sharedMainController(true).selectedObject_);
        ELMap collectables = new ELMap();
        if (this.returnable_ == null)
        {
            this.returnable_ = new ELMap();
        }

        SCVGFeedInfo feedInfo = petHouseSelected.getFeedInfo();
        bool hasEmptyBowl = petHouseSelected.isEmptyBowlExist();

        // The feed product is offered only when feed info exists and at least one bowl is empty;
        // the fetch entry below is added either way.
        if (feedInfo != null && hasEmptyBowl)
        {
            VGProduct product = VGObject.getProduct(feedInfo.getStoreId(), feedInfo.getCategoryId(), feedInfo.getProductId());
            string thumnailImagePath = SCUtil.getThumnailImagePath(product.getKey());
            collectables.setKeyValue(product.getKey(), new ELString(thumnailImagePath));
        }
        collectables.setKeyValue("pets_fetch_key", new ELString("Common/whistle"));
        this.returnable_.setKeyValue("Inputs", collectables);
        SoundManager.sharedSoundManager(true).playHarvestUIOpenEffect();
    }

    public void populateTimer(SCAnimal pEarliestProductiveAnimal)
    {
        if (this.returnable_ == null)
        {
            this.returnable_ = new ELMap();
        }
        ELMap timerMap = new ELMap();
        // The same cast rule applies here: the selection must be an SCUIHabitant.
        SCUIHabitant selctedUIHabitant = (SCUIHabitant) (SCMainController.sharedMainController(true).selectedObject_);
        SCVGAnimalProduct animalProduct = (SCVGAnimalProduct) (pEarliestProductiveAnimal.getVGObject());

        string storeKey = selctedUIHabitant.modelObject_.getStoreKey();
        string productionFinishTime = pEarliestProductiveAnimal.getStatusTextForCurrentState(storeKey);
        timerMap.setKeyValue("Status_Text", new ELString(productionFinishTime));


        timerMap.setKeyValue("Id", new ELString(animalProduct.getKey()));
        timerMap.setKeyValue("SpeedUp_Cost", new ELInt(selctedUIHabitant.getSpeedupCost()));
        timerMap.setKeyValue("Total_Time", new ELInt(selctedUIHabitant.getProductionTime()));
        timerMap.setKeyValue("Start_Time", new ELLong(pEarliestProductiveAnimal.getFeedTime()));
        timerMap.setKeyValue("SpeedUp_Currency_Type", new ELInt(selctedUIHabitant.getSpeedUpCurrencyType()));
        this.returnable_.setKeyValue("Timer", timerMap);
    }
}
