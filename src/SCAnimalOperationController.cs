/*
 * Builds the operation map shown for a selected habitat: an Inputs map with the feed item's
 * thumbnail and, after a tutorial step, a collect action, plus a Timer map describing one
 * productive animal. The constructor runs getAnimalAt first, which may play a select sound for the
 * habitat's first animal and sets touchedAnimal_. getOperationItems then refills returnable_ on
 * each call. Every step reads the current selection from the shared main controller, so the
 * selected object must be a habitant when these methods run.
 */
using UnityEngine;
using System.Collections.Generic;

public class SCAnimalOperationController : ELObject {
    private ELMap           returnable_;
    private SCUIAnimal      touchedAnimal_;

    /// <summary>
    /// Shared by all instances. When it equals the first animal's store key, getAnimalAt plays no
    /// select sound.
    /// </summary>
    public  static  string  CurrentHabitant = "";

    public SCAnimalOperationController (Vector2 touchLocation) {
        returnable_ = null;
        touchedAnimal_  = getAnimalAt(touchLocation);
    }

    /// <summary>
    /// Returns null if nothing is selected on the first call, because populateInputOutputItems
    /// returns before creating returnable_. Later calls reuse the same map and overwrite its Inputs
    /// and Timer keys.
    /// </summary>
    public ELMap getOperationItems() {
        populateInputOutputItems();
        return returnable_;
    }

    private SCUIAnimal getAnimalAt (Vector2 touchLocation) {
        var selectedObject  = SCMainController.sharedMainController(true).selectedObject_;
        if (selectedObject == null)
            return null;

        // Any selection that is not a habitant ends here with no sound.
        if (selectedObject.getObjectType() != sc_kObjectType.sc_kObjectTypeHabitant)
            return null;

        SCUIAnimal  animalObject    = null;
        SCUIHabitant    habitant    = (SCUIHabitant)selectedObject;
        if (habitant) {
            var animals     = habitant.getAnimalsArray();
            if(animals != null)
            {
                int animalCount = animals.Count;
                SCAnimal tempAnimalModel        = null;

                for (int index = 0; index < animalCount; index++) {
                    SCUIAnimal tempAnimalUI     = (SCUIAnimal)animals[index];
                    // Only the first animal (index 0) is examined. The sound plays once when its
                    // store key differs from CurrentHabitant, then the loop ends.
                    if (index == 0)
                    {
                        tempAnimalModel     = (SCAnimal)tempAnimalUI.modelObject_;
                        if (CurrentHabitant != tempAnimalModel.getStoreKey())
                        {
                            SoundManager.sharedSoundManager(true).playAnimalEffect(tempAnimalModel.getStoreKey(), "Select");
                            break;
                        }
                    }
                }
            }
        }

        return animalObject;
    }

    private void        populateInputOutputItems() {
        // The cast assumes the selection is a habitant. A null selection leaves returnable_ as it
        // was.
        SCUIHabitant  selectedHabitant  = (SCUIHabitant)SCMainController.sharedMainController(true).selectedObject_;

        if (selectedHabitant == null)
            return;

        SCHabitant habitantModel                = (SCHabitant)selectedHabitant.modelObject_;
        ELMap       inputMap                    = new ELMap();
        if (returnable_ == null) {
            returnable_ = new ELMap();
        }

        // Generate inputmap
        SCVGFeedInfo    feedInfo                = (SCVGFeedInfo)selectedHabitant.getFeedInfoArray().getValueAtIndex(0);
        // The product is looked up from the first feed info entry's store, category and product
        // ids. Its key then maps to its thumbnail path in the inputs.
        VGProduct       feedProduct             = VGObject.getProduct(feedInfo.getStoreId(), feedInfo.getCategoryId(), feedInfo.getProductId());
        string           feedImage               = SCUtil.getThumnailImagePath(feedProduct.getKey());

        inputMap.setKeyValue(feedProduct.getKey(), new ELString(feedImage));

        // The collect action is added only after this tutorial step, and only if at least one
        // animal in the habitat model is productive. The loop stops at the first such animal, and
        // the resource comes from the first output info entry.
        if (SCGameState.sharedGameState(true).getTutorialManager().isDone(kTutorialStep.kTutorialSpeedUpEggAction)) {
            ELArray animalArray     = ((SCHabitant)selectedHabitant.getobjectModel()).getAnimalsArray();
            ELArray outputInfo      = selectedHabitant.getOutputInfoArray();
            for (int index = 0; index < animalArray.count(); index++) {

                if (((SCAnimal) animalArray.getValueAtIndex(index)).getCurrentstate(habitantModel.getStoreKey()) == sc_kAnimalState.sc_kAnimalStateProductive) {
                    string          resourceId  = SCUtil.getResource(VGObject.getObjectForKey(((SCVGOutputInfo) outputInfo.getValueAtIndex(0)).getId()), "2/Collect");
                    inputMap.setKeyValue(Constants.KEY_COLLECT_ACTION, new ELString(resourceId));
                    break;
                }
            }
        }

        returnable_.setKeyValue( "Inputs", inputMap );

        // The timer is added only after the feed tutorial step. A touched animal takes priority;
        // otherwise the habitat's longest-fed productive animal is used.
        if (SCGameState.sharedGameState(true).getTutorialManager().isDone(kTutorialStep.kTutorialChickenFeedAction)) {
           if (touchedAnimal_) {
              calulateProgressForTouchOnAnimal();
           }
            else {
              calulateProgressForTouchOnHabitate();
           }
        }
    }

    private void calulateProgressForTouchOnAnimal() {
        if (touchedAnimal_ != null) {
            SCAnimal productiveAnimal = (SCAnimal) touchedAnimal_.getobjectModel();
            populateTimer(productiveAnimal);
        }
    }

    /// <summary>
    /// Among the habitat's productive animals, picks the one with the largest time since feeding,
    /// marks it as the habitat's selected animal and builds its timer. With no productive animal,
    /// no Timer entry is written. Example: server time 1000 with feed times 900 and 700 gives 100
    /// and 300, so the second animal wins; on equal times the earlier animal stays.
    /// </summary>
    private void    calulateProgressForTouchOnHabitate() {
        SCUIHabitant    selectedHabitant    = (SCUIHabitant)SCMainController.sharedMainController(true).selectedObject_;
        SCHabitant      habitantModel       = (SCHabitant)selectedHabitant.modelObject_;
        int             elapsedTime         = 0;
        SCAnimal        earliestProductiveAnimal = null;
        long            currentTime         = VGGameLoader.sharedInstance().getServerTime();
        // The flag makes the first productive animal the starting candidate even when its elapsed
        // time is zero or negative. A comparison against the initial 0 would miss that animal.
        bool            firstProductiveFinded   = true;
        List<SCUIAnimal>animals             = selectedHabitant.getAnimalsArray();
        int             animalCount         = animals.Count;

        for (int index = 0; index < animalCount; index++) {

            SCUIAnimal animal       = (SCUIAnimal)animals[index];
            SCAnimal   animalModel  = (SCAnimal)animal.modelObject_;

            if (animalModel.getCurrentstate(habitantModel.getStoreKey()) == sc_kAnimalState.sc_kAnimalStateProductive)
            {
                int tempTime;

                if (firstProductiveFinded)
                {
                    // Elapsed time is server time minus feed time, narrowed to int.
                    tempTime                    = (int)(currentTime - animalModel.getFeedTime());
                    elapsedTime                 = tempTime;
                    selectedHabitant.setSelectedAnimal(animal);
                    earliestProductiveAnimal    = animalModel;
                    firstProductiveFinded       = false;
                }
                else {
                    tempTime                    = (int)(currentTime - animalModel.getFeedTime());
                    if (tempTime > elapsedTime) {
                        elapsedTime                 = tempTime;
                        earliestProductiveAnimal    = animalModel;
                        selectedHabitant.setSelectedAnimal(animal);
                    }
                }
            }
        }
        if (earliestProductiveAnimal != null) {
            populateTimer(earliestProductiveAnimal);
        }
    }

    /// <summary>
    /// Writes the Timer entry: the animal's status text for this habitat and its product key, the
    /// habitat's speed-up cost, production time and currency type, and the animal's feed time as
    /// the start.
    /// </summary>
    private void populateTimer(SCAnimal pEarliestProductiveAnimal) {
        if (returnable_ == null) {
            returnable_ = new ELMap();
        }
        ELMap   timerData       = new ELMap();
        SCUIHabitant    habitant            = (SCUIHabitant)SCMainController.sharedMainController(true).selectedObject_;
        SCVGAnimalProduct   vgProduct       = (SCVGAnimalProduct)pEarliestProductiveAnimal.getVGObject();
        string              habitantCID     = habitant.modelObject_.getStoreKey();

        string              statusText      = pEarliestProductiveAnimal.getStatusTextForCurrentState(habitantCID);

        timerData.setKeyValue("Status_Text", new ELString(statusText));
        timerData.setKeyValue("Id", new ELString(vgProduct.getKey()));
        timerData.setKeyValue("SpeedUp_Cost", new ELInt(habitant.getSpeedupCost()));
        timerData.setKeyValue("Total_Time", new ELInt(habitant.getProductionTime()));
        timerData.setKeyValue("Start_Time", new ELLong(pEarliestProductiveAnimal.getFeedTime()));
        timerData.setKeyValue("SpeedUp_Currency_Type", new ELInt(habitant.getSpeedUpCurrencyType()));
        returnable_.setKeyValue("Timer", timerData);
    }
}
