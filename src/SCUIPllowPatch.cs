/*
 * Drives one farm plot's view through seeding a crop, growing it stage by stage, and harvesting
 * it. A crop operation on an idle plot seeds it, and a knife operation on a filled plot harvests
 * it. All plot state (crop key, harvest time, patch state) lives on the SCPllowPatch model, which
 * every method reaches by casting modelObject_. Growth is timed by chained coroutines: plowCrop
 * starts cropTimer for the time left in the current stage, which calls cropTimer1, which sets the
 * Animator "stage" and schedules secondRootForCropTimer, which calls cropTimer1 again while time
 * remains. When seeding fails for lack of seeds, SCResourceChecker is asked and its answer comes
 * back in resourceNeededCallback, which uses the key kept in itemKey_.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// SCUIPllowPatch is class responsible for plowing plot
///This class is also responsible for crop planting and crop harvesting
/// </summary>
public class SCUIPllowPatch : SCUIObject 
{
    /// <summary>
    /// Keeps the last non-empty key given to setCropKey, so resourceNeededCallback can still seed
    /// that crop after the model's key was cleared or the first consume failed.
    /// </summary>
    string itemKey_ ;//to hold temporary patch changes;
    /// <summary>
    /// Set false in harvestCrop only between the storage add and the state reset; while false,
    /// handleCollisionOnObject returns kCollisionFail. Initialize, the constructor and
    /// playSiloAnimation set it back to true.
    /// </summary>
    bool canPerformAction_ ;//can perform crop planting and havesting operation;
    /// <summary>
    /// Handle of the timer cropTimer1 schedules; kept so it can be stopped before rescheduling, on
    /// harvest and on speed-up.
    /// </summary>
    Coroutine secondRootForCropTimer_Coroutine;
    /// <summary>
    /// Handle of the first-stage timer started by plowCrop, stopped before plowCrop starts another
    /// one.
    /// </summary>
    Coroutine cropTimer_Coroutine;
    public override void Initialize (SCObject pModelObject, Vector2 position, int ZIndexOffset = 2500)
    {
        canPerformAction_ = true;
        base.Initialize (pModelObject, position, ZIndexOffset);
    }

    public SCUIPllowPatch(SCPllowPatch modelObject_, Vector2 position):base (modelObject_, position,6035)
    {
        canPerformAction_ = true;
    }

    /// <summary>
    /// The crop product and silo operation are read while the crop key is still set; setCropKey("")
    /// at the end clears it, so moving that call earlier would lose both lookups. Harvest time 0
    /// makes populteCropState treat the plot as idle. The XP and silo effects are placed 15 units
    /// left and right of the plot and 30 above.
    /// </summary>
    public void playSiloAnimation()
    {
        setHarvestTime(0);
        Vector3 patchPosition = transform.position;
        SCVGCropProduct cropProduct = ((SCPllowPatch)modelObject_).getCropProduct();
        SCVGStorageOperationProduct siloOperation = (SCVGStorageOperationProduct) VGObject.getObjectForKey(getCropKey());
        SCLevelController.sharedSCLevelController().updateExperienceLevel(cropProduct.getCompletionXp(),new Vector3 (patchPosition.x -15,patchPosition.y +30));
        SCCentralStorageWrapper.sharedStorageWrapper().playAnimation(siloOperation,cropProduct.getOutputCount(),new Vector3 (patchPosition.x + 15,patchPosition.y+30),kBezierEffectType.kBezierEffectTypeSilo);
        setCropKey("");
        canPerformAction_ = true;
    }

    /// <summary>
    /// Unity passes false when the app resumes. WaitForSeconds does not count paused time, so the
    /// stage is rebuilt from the model's stored harvest time.
    /// </summary>
    void OnApplicationPause(bool pause )
    {
        if (!pause){
            populteCropState("");
        }
    }
   
    /// <summary>
    /// The cropKey argument is not read. A harvest time above 0 means a crop is planted; its
    /// percent complete is mapped to a stage number and plowCrop shows that stage. A missing crop
    /// product or a zero harvest time leaves the plot idle.
    /// </summary>
    public void populteCropState(string cropKey)
    {
        if (((SCPllowPatch)modelObject_).getHarvestTime() > 0)
        {
            SCVGCropProduct cropProduct = ((SCPllowPatch)modelObject_).getCropProduct();
            if (cropProduct != null)
            {
                float percent = ((SCPllowPatch)modelObject_).getPercentComplete();
                int state = SCSettings.getImageNumberForPercentAndTotalCount(cropProduct.getTotalStates(), percent);
                plowCrop(state);
            }
            else
            {
                setCurrentState(sc_kPatchState.sc_kPatchStateIdle);
            }
            
        }
        else
        {
            setCurrentState(sc_kPatchState.sc_kPatchStateIdle);
        }
    }

    private void plowCrop(int cropState){
       // The controller name is the third non-empty '_'-separated part of the model's crop key,
       // e.g. "x_y_z" loads "Controller/z"; a key with fewer than three parts throws
       // IndexOutOfRangeException here.
       string[]separator = ((SCPllowPatch)modelObject_).getCropKey().Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

        SCVGCropProduct cropProduct = ((SCPllowPatch)modelObject_).getCropProduct();
        int totalStates = cropProduct.getTotalStates();
        SCUtil.getResourceFolderPath(cropProduct,kGResourceType.kGResourceTypeThumb);

        var anim = gameObject.GetComponent<Animator>();
        anim.runtimeAnimatorController = SCUtil.LoadRuntimeAnimatorController("Controller/" + separator[2]);
        anim.SetInteger("stage", cropState);
        
        if (cropState < totalStates)
        {
            setCurrentState(sc_kPatchState.sc_kPatchStateFilled);
        }else {
            setCurrentState(sc_kPatchState.sc_kPatchStateFilled);
        }

        // An event factor above 1 shortens growth, e.g. 600 s with factor 2 gives 300 s; a factor
        // of 0 or 1 keeps the full time.
        int totalTime = cropProduct.getProcessingTime();
        int processFactor = ((SCPllowPatch)modelObject_).getEventProcessingTimeFactor();
        if (processFactor > 1)
        {
            totalTime /=(int)processFactor;
        }
        int timeRemaining = SCUtil.getRemainingTime(getHarvestTime(), totalTime);
        // The division is done on ints before conversion, so fractions are dropped; there are
        // totalStates - 1 intervals, e.g. 300 s and 4 states give 100 s per stage.
        float secondsPerCropState = totalTime / (totalStates -1);

        if (timeRemaining > 0)
        {
            // Seconds until the next stage boundary, e.g. 250 s left at 100 s per stage gives 50.
            // Exactly on a boundary (200 s left) the 0 is replaced by a full 100.
            int remainingInState = timeRemaining%((int)secondsPerCropState);
            remainingInState = remainingInState > 0 ? remainingInState : (int)secondsPerCropState;

            // Stopping the old timer keeps a single first-stage timer running when plowCrop is
            // called again from setAnimation or populteCropState.
            if (cropTimer_Coroutine != null)
                StopCoroutine(cropTimer_Coroutine);

            cropTimer_Coroutine = StartCoroutine(cropTimer(remainingInState));
        }
    }

    public long getHarvestTime()
    {
        return ((SCPllowPatch)modelObject_).getHarvestTime();
    }

    public sc_kPatchState getCurrentstate(){
        return ((SCPllowPatch)modelObject_).getCurrentstate();
    }

    /// <summary>
    /// The model always receives the key, empty included; only non-empty keys overwrite itemKey_.
    /// </summary>
    public void setCropKey(string cropKey){
        if(cropKey != ""){
            itemKey_ = cropKey;
        }
        ((SCPllowPatch)modelObject_).setCropKey(cropKey);
    }

    /// <summary>
    /// One timer tick, using the same stage and remaining-time arithmetic as plowCrop. At or past
    /// the last stage it calls setAnimation, which marks the plot Filled and reruns plowCrop. While
    /// time remains it schedules the next tick on the second handle.
    /// </summary>
    private void cropTimer1(){
        SCVGCropProduct cropProduct = ((SCPllowPatch)modelObject_).getCropProduct();
        if (cropProduct == null) {
            return;
        }
        
        float percent = ((SCPllowPatch)modelObject_).getPercentComplete();
        int state = SCSettings.getImageNumberForPercentAndTotalCount(cropProduct.getTotalStates(), percent);

        var anim = gameObject.GetComponent<Animator>();
        anim.SetInteger("stage", state);

        int totalStates = cropProduct.getTotalStates();
        if(state >= totalStates){
            setAnimation(state);
        }
        
        int totalTime = cropProduct.getProcessingTime();
        int processFactor = ((SCPllowPatch)modelObject_).getEventProcessingTimeFactor();
        if (processFactor > 1)
        {
            totalTime /= (int)processFactor;
        }
        int timeRemaining = SCUtil.getRemainingTime(getHarvestTime(), totalTime);
        float secondsPerCropState = totalTime / (totalStates -1);

        if (timeRemaining > 0)
        {
            int remainingInState = timeRemaining%((int)secondsPerCropState);
            remainingInState = remainingInState > 0 ? remainingInState : (int)secondsPerCropState;

            if (secondRootForCropTimer_Coroutine != null)
                StopCoroutine(secondRootForCropTimer_Coroutine);

            secondRootForCropTimer_Coroutine = StartCoroutine(secondRootForCropTimer(remainingInState));
        }
    }

    /// <summary>
    /// Waits dt seconds of scaled game time, then runs one tick.
    /// </summary>
    IEnumerator cropTimer(float dt = 0)
    {
        yield return new WaitForSeconds(dt);
        cropTimer1();
    }

    /// <summary>
    /// Stopping its own handle before the tick is harmless; cropTimer1 then stores a new handle if
    /// more time remains.
    /// </summary>
    IEnumerator secondRootForCropTimer(float dt)
    {
        yield return new WaitForSeconds(dt);
        if (secondRootForCropTimer_Coroutine != null)
            StopCoroutine(secondRootForCropTimer_Coroutine);
        cropTimer1();
    }


    /// <summary>
    /// Dispatches on patch state and operation type: idle plus crop seeds, filled plus knife
    /// harvests, and anything else fails. kCollisionResourceLow means no seed could be consumed;
    /// kCollisionResourceOverFlow means storage refused the harvest.
    /// </summary>
    public kGOperationCollisionResult handleCollisionOnObject(sc_kPllowOperationType type, SCPllowPatchOperation collidedSprite, string itemKey){
        if(!canPerformAction_){
            return kGOperationCollisionResult.kCollisionFail;
        }

        if(getCurrentstate() == sc_kPatchState.sc_kPatchStateIdle &&
           type == sc_kPllowOperationType.sc_crop){
            // The key is stored before consuming, so itemKey_ is set for the resource checker's
            // callback if the consume fails.
            setCropKey(itemKey);
            if(SCCentralStorageWrapper.sharedStorageWrapper().consumeItemForKey(itemKey, 1, transform.position)){
                pllowThePatch(itemKey,false);
                SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
                kTutorialStep tutorialStep = (kTutorialStep)SCGameState.sharedGameState().getUser().getTutorialStep();
                if(tutorialStep == kTutorialStep.kTutorialCropsSeedingAction){
                    tutorialManager.updateCounter(tutorialStep);
                }
                SoundManager.sharedSoundManager().playCropSeedEffect();
                SCGameState.sharedGameState().resumePosting();
                return kGOperationCollisionResult.kCollisionSuccess;
            }else{
                // When showResourceNeedOnCollide is set, posting stays paused here;
                // resourceNeededCallback resumes it in both of its branches.
                if(!SCMainController.sharedMainController().showResourceNeedOnCollide)
                    SCGameState.sharedGameState().resumePosting();
                collidedSprite.hideOperationSprite();
               // Built with this patch; its resourceNeededCallback override seeds itemKey_ if the
               // result is true and one seed can then be consumed.
               SCResourceChecker resourceChecker = new SCResourceChecker(this);
                string errString = ELLocaleManager.EL_LOCAL_VALUE_CHAR("MESSAGE_NOT_ENOUGH_CROPS");
                resourceChecker.checkResourcesAvailablity(itemKey, 1,errString);
                
                return kGOperationCollisionResult.kCollisionResourceLow;
            }
        }else if(getCurrentstate() == sc_kPatchState.sc_kPatchStateFilled &&
                   type == sc_kPllowOperationType.sc_Knife){
            if(harvestCrop())
                return kGOperationCollisionResult.kCollisionSuccess;
            else
                return kGOperationCollisionResult.kCollisionResourceOverFlow;
        } else{
            return kGOperationCollisionResult.kCollisionFail;
        }
    }

    private string getCropKey()
    {
        return ((SCPllowPatch)modelObject_).getCropKey();
    }

    /// <summary>
    /// An idle plot or a crop that is not fully grown returns true with no effect, so a knife on a
    /// growing crop still counts as success. Otherwise the output goes to storage. After that come
    /// the seed count, tutorial and quest updates, the idle state, both timers being stopped and
    /// tool generation.
    /// </summary>
    private bool harvestCrop()
    {
        if (getCurrentstate() == sc_kPatchState.sc_kPatchStateIdle || !((SCPllowPatch)modelObject_).isFullyGrown())
            return true;

        // Posting is paused before the storage add; this method resumes it only on the failure
        // path.
        SCGameState.sharedGameState().stopPosting();
        SCVGCropProduct cropProduct = ((SCPllowPatch)modelObject_).getCropProduct();
        
        if(!SCCentralStorageWrapper.sharedStorageWrapper().checkAndAddItem(getCropKey(), cropProduct.getOutputCount(), transform.position, false)){
            SCGameState.sharedGameState().resumePosting();
            return false;
        }
        canPerformAction_ = false;
        
        if(getCropKey() != "")
        {
            // Lowers the farm's seed count for this crop by one.
            SCGameState.sharedGameState().getFarmManager().getCurrentFarm().updateseedCountForCrop(getCropKey(), -1);
        }
        
        SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
        kTutorialStep tutorialStep = (kTutorialStep)SCGameState.sharedGameState().getUser().getTutorialStep();
        if(tutorialStep == kTutorialStep.kTutorialCropsHarvestingAction){
            tutorialManager.updateCounter(tutorialStep);
        }
        SCGameState.sharedGameState().getQuestManager().performQuestAction(sc_kQuestAction.sc_kQuestActionCropHarvest, getCropKey(), 1);

        setCurrentState(sc_kPatchState.sc_kPatchStateIdle);

        var anim = gameObject.GetComponent<Animator>();
        anim.SetInteger("stage", 4);
        
        canPerformAction_ = true;

        SoundManager.sharedSoundManager().playCropHarvestEffect();
        if (cropTimer_Coroutine != null)
            StopCoroutine(cropTimer_Coroutine);
        if (secondRootForCropTimer_Coroutine != null)
            StopCoroutine(secondRootForCropTimer_Coroutine);
            

		SCMainController.sharedMainController().checkAndGenerateTool(this.transform.position);
        return true;
    }

    /// <summary>
    /// On success the plot is seeded with itemKey_, passing true for isShortCut. Otherwise the
    /// model's crop key is cleared while itemKey_ keeps its value.
    /// </summary>
    public override void resourceNeededCallback (bool result, int gemUsed)
    {
        if (result && SCCentralStorageWrapper.sharedStorageWrapper().consumeItemForKey(itemKey_, 1, transform.position))
        {
            pllowThePatch(itemKey_,true);
            SCTutorialManager tutorialManager = SCGameState.sharedGameState().getTutorialManager();
            kTutorialStep tutorialStep = (kTutorialStep)SCGameState.sharedGameState().getUser().getTutorialStep();
            if (tutorialStep == kTutorialStep.kTutorialCropsSeedingAction)
            {
                tutorialManager.updateCounter(tutorialStep);
                Debug.Log ("Tutorial's crops seeding action ");
            }	
            SoundManager.sharedSoundManager().playCropSeedEffect();
            SCGameState.sharedGameState().resumePosting();
        }
        else
        {
            setCropKey("");
            SCGameState.sharedGameState().resumePosting();
            SC.Log ("Resource Needed CallBack");
        }
    }

    /// <summary>
    /// playSiloAnimation clears the harvest time and crop key first; the given state is then forced
    /// onto the Animator.
    /// </summary>
    public void OnApplicationEnd(int state){
        playSiloAnimation();
        var anim = gameObject.GetComponent<Animator>();
        anim.SetInteger("stage", state);
    }

    /// <summary>
    /// A Filled plot is left as is. The current server time becomes the harvest time, which later
    /// remaining-time checks compare with the processing time, and growth is shown from stage 1.
    /// </summary>
    private void pllowThePatch(string itemkey, bool isShortCut)
    {
        if (getCurrentstate() == sc_kPatchState.sc_kPatchStateFilled)
            return;

        setCropKey(itemkey);

        long harvestTime = VGGameLoader.sharedInstance().getServerTime();
        setHarvestTime(harvestTime);
        SCGameState.sharedGameState().getQuestManager().performQuestAction(sc_kQuestAction.sc_kQuestActionCropSeed, itemkey, 1);
        
        plowCrop(1);
    }

    /// <summary>
    /// Each harvest time change also registers the model with the delta manager as a patch.
    /// </summary>
    void setHarvestTime(long time)
    {
        ((SCPllowPatch)modelObject_).setHarvestTime(time);
        SCDeltaManager.sharedDeltaManager().addObject(modelObject_, sc_kObjectType.sc_kObjectTypePatch);
    }

    private void setCurrentState(sc_kPatchState state)
    {
        ((SCPllowPatch)modelObject_).setCurrentState(state);
    }

    /// <summary>
    /// Moves the stored harvest time back by the time remaining so none is left, e.g. 120 s left
    /// means the stored time is 120 earlier. It then stops both timers and shows stage 3 as Filled.
    /// </summary>
    public override void speedUpCurrentProcess(){
        SCPllowPatch pllowPatch = ((SCPllowPatch)modelObject_);
        int totalTime = pllowPatch.getCropProduct().getProcessingTime();
        int processFactor = ((SCPllowPatch)modelObject_).getEventProcessingTimeFactor();
        if (processFactor > 1)
        {
            totalTime /=(int)processFactor;
        }
        int timeRemaining = SCUtil.getRemainingTime(pllowPatch.getHarvestTime(), totalTime);
        setHarvestTime(pllowPatch.getHarvestTime()-timeRemaining);
        if (cropTimer_Coroutine != null)
            StopCoroutine(cropTimer_Coroutine);
        if (secondRootForCropTimer_Coroutine != null)
            StopCoroutine(secondRootForCropTimer_Coroutine);

        setAnimation(3);
    }

    /// <summary>
    /// The plot is marked Filled before plowCrop, which reloads the controller and may restart
    /// cropTimer; the stage is set again afterwards.
    /// </summary>
    void setAnimation(int cropState){
        setCurrentState(sc_kPatchState.sc_kPatchStateFilled);
        plowCrop(cropState);

        var anim = gameObject.GetComponent<Animator>();
        anim.SetInteger("stage", cropState);
    }

    /// <summary>
    /// Idle plots and crops under 50% complete use the plot's front-left image. Riper crops listed
    /// in getCropsListStaticImagesTouch return "cropTouchDummy"; any other crop uses the front-left
    /// image.
    /// </summary>
    public string getStaticImageForTouchDetection(){
        if(getCurrentstate() == sc_kPatchState.sc_kPatchStateIdle)
            return modelObject_.getImagesPath(sc_kObjectOrientation.sc_kObjectOrientationFrontLeft);
        
        SCVGCropProduct cropProduct = ((SCPllowPatch)modelObject_).getCropProduct();
        float percentCompleted = ((SCPllowPatch)modelObject_).getPercentComplete();
        if(percentCompleted < 50)
        {
            return modelObject_.getImagesPath(sc_kObjectOrientation.sc_kObjectOrientationFrontLeft);
        }
        else
        {
            ELArray cropsWithTouchDummy = SCGameConstants.sharedGameConstants().getCropsListStaticImagesTouch();
            int i = 0;
            int count = cropsWithTouchDummy.count();
            // Linear scan comparing each listed name with the crop product key; the first match
            // returns.
            for (; i < count; i++)
            {
                string cropname = (string)cropsWithTouchDummy.getValueAtIndex(i).getDynValue();

                if (cropname == cropProduct.getKey()){
                    return "cropTouchDummy";
                }
            }
            return modelObject_.getImagesPath(sc_kObjectOrientation.sc_kObjectOrientationFrontLeft);
        }
    }


    
}
