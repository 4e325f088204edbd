/*
 * Builds and drives a pet house on the farm: its animated prefab with three bowls, the pet objects
 * that live in it, and feeding. Setup creates the prefab through startCCBAnimation, orients the
 * house, and in Initialize also calls the pets with a whistle. Pets come either from the pet
 * manager through populatePetsFromServer or from addPetToPetHouse, and both go into petsArray_.
 * Feeding starts in foodDragAction. It pauses game-state posting and checks resources, then
 * performFeedAction consumes the food, fills an empty bowl and records it with the bowl manager.
 * When resources are short, posting is resumed later in resourceNeededCallback.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SCUIPetHouse : SCUIObject
{
    /// <summary>
    /// Blocks a new tap animation until animationCompleteCallback clears it.
    /// </summary>
    bool animInProgress_ = false;

    /// <summary>
    /// Assigned only by startCCBAnimation. The methods that check it do nothing, or return false,
    /// while it is null.
    /// </summary>
    SCPetHouseAnimUI petHouseAnimNode_ = null;

    public SCUIPetHouse()
    {
        animInProgress_ = false;
        petHouseAnimNode_ = null;
    }

    /// <summary>
    /// Uses a fixed z offset of 6035. Unlike Initialize, this constructor does not whistle the
    /// pets.
    /// </summary>
    public SCUIPetHouse(SCPetHouse model, Vector3 position)
        : base((SCObject)model, new Vector2(position.x,position.y), 6035)
    {
        animInProgress_ = false;
        petHouseAnimNode_ = null;

        startCCBAnimation();

        updateOrientationOnLoad(modelObject_.getOrientation());
    }

    /// <summary>
    /// The pet UI objects belonging to this house; getLowEnergyPetToFeed and performWhistleAction
    /// walk this list.
    /// </summary>
    List<SCUIPet> petsArray_ = new List<SCUIPet>();

    /// <summary>
    /// The anim node is set to null before startCCBAnimation assigns it. Swapping those two lines
    /// would leave the node null, so every later bowl call would fail or do nothing.
    /// </summary>
    public override void Initialize(SCObject pModelObject,UnityEngine.Vector2 position, int ZIndexOffset = 5041)
    {
        base.Initialize(pModelObject, position, ZIndexOffset);
        animInProgress_ = false;
        petHouseAnimNode_ = null;

        startCCBAnimation();

        updateOrientationOnLoad(modelObject_.getOrientation());

        performWhistleAction();
    }

    /// <summary>
    /// Returns without a change when the pet manager or this house's pet list is missing. Each pet
    /// is found by this house's client id, given this house as its delegate, started, added to the
    /// list, set to sorting order 6106 and registered on the pets grid over its area.
    /// </summary>
    public void populatePetsFromServer()
    {
        SCPetManager petsManager = SCGameState.sharedGameState().getPetManager();
        if (petsManager == null)
        {
            return;
        }
        ELArray petsArray = petsManager.getAnimalsOfHabitat(modelObject_.getClientId());
        if (petsArray == null)
        {
            return;
        }

        SCMainController.sharedMainController();

        int petsCount = petsArray.count();
        for (int i = 0; i < petsCount; i++)
        {
            SCUIPet petUi = (SCUIPet)SCUIObjectFactory.createUIObjectFromModelR((SCPet)petsArray.getValueAtIndex(i));

            Vector2 petLocation = SCSettings.GetPositionAtGridPoint(petUi.getObjectLocation());

            petUi.setParentDelegate(this);
            petUi.startCCBAnimation();
            petsArray_.Add(petUi);

            petUi.reOrder(6106);

            ((SCGridController)SCPetsGridController.sharedSCPetsGridController()).updateObjectAreaGrid(petUi, petUi.getObjectLocation(), petUi.getObjectSize());
        }
        return;
    }

    /// <summary>
    /// Reads each saved bowl for this house and shows it, with food only when its status is Filled.
    /// The bowl's client id is turned into a position, using the "_sc" suffix, and that position is
    /// cast to a bowl id. Requires petHouseAnimNode_ to be set already.
    /// </summary>
    public void populatePetBowls()
    {
        SCPetBowlManager petBowlManager = SCGameState.sharedGameState().getPetBowlManager();
        ELArray bowlArray = petBowlManager.getBowlsForPetHouseR(modelObject_.getClientId());
        if (bowlArray == null)
        {
            return;
        }

        int bowlCount = bowlArray.count();
        for (int i = 0; i < bowlCount; i++)
        {
            SCPetBowl bowl = (SCPetBowl)bowlArray.getValueAtIndex(i);
            bool foodExist = false;
            if (bowl.getState() == sc_kPetBowlStatus.sc_kPetBowlStatusFilled)
            {
                foodExist = true;
            }

            int pos = petBowlManager.truncateAndGetBowlPos(bowl.getClientId(), "_sc");
            petHouseAnimNode_.updateBowlForBowlId(true, (sc_kPetBowl)pos, foodExist);
        }
    }

    /// <summary>
    /// The pet goes into the list even when its model is null, but only a pet with a model gets a
    /// delegate, feed time, bowl, habitat id, manager registration and quest credit.
    /// </summary>
    public void addPetToPetHouse(SCUIPet petObject)
    {
        if (petObject == null)
        {
            return;
        }

        petsArray_.Add(petObject);
        SCPet model = (SCPet)petObject.modelObject_;
        if (model != null)
        {
            petObject.setParentDelegate(this);

            long serverTime = VGGameLoader.sharedInstance().getServerTime();
            model.setFeedTime(serverTime);

            // Start animation on pet and whistle.
            petObject.startCCBAnimation();

            // Claims the next free bowl for the new pet. When all three are shown this gives None,
            // and None is still passed to the bowl manager.
            sc_kPetBowl pos = petHouseAnimNode_.addPetBowl();
            SCGameState.sharedGameState().getPetBowlManager().addPetBowl(pos, modelObject_.getClientId());

            model.setHabitateCid(modelObject_.getClientId());

            SCGameState.sharedGameState().getPetManager().addAnimal(model);

            SCGameState.sharedGameState().getQuestManager().performQuestAction
                (sc_kQuestAction.sc_kQuestActionBuyPets, modelObject_.getStoreKey(), 1);
        }
    }


    public sc_kHabitantState getCurrentstate()
    {
        SCPetHouse model = (SCPetHouse)modelObject_;
        return model.getCurrentstate();
    }
    public sc_kAnimalType getHabitatType()
    {
        SCPetHouse model = (SCPetHouse)modelObject_;
        return model.getHabitatType();
    }

    /// <summary>
    /// Hides the plain sprite and sets isCcbi_, which makes isMyTouch test the prefab's house
    /// sprite. The prefab path is the product's resource folder path with "1" appended, and the
    /// prefab is created as a child of this house. Bowls start hidden until populatePetBowls or
    /// addPetToPetHouse shows them.
    /// </summary>
    private void startCCBAnimation()
    {
        sp_.enabled = false;
        isCcbi_ = true;
        GameObject go = UnityEngine.GameObject.Instantiate(SCUtil.LoadGameObject(SCUtil.getResourceFolderPath((SCVGPetHouseProduct)((SCPetHouse)modelObject_).getVGObject(), kGResourceType.kGResourceTypeZip)+"1"), this.transform) as GameObject;
        petHouseAnimNode_ = go.GetComponent<SCPetHouseAnimUI>();
        petHouseAnimNode_.updateBowls();
        petHouseAnimNode_.setParentRef(this);
        return;
    }

    public void performWhistleAction()
    {
        int sizeOfPets = petsArray_.Count;
        for (int i = 0; i < sizeOfPets; i++)
        {
            SCUIPet petObject = petsArray_[i];
            // Unity's bool conversion skips entries whose objects have been destroyed.
            if (petObject)
            {
                petObject.rushToHouse(true);
            }
        }

        SoundManager.sharedSoundManager(true).playPetsSoundEffectFetch(Constants.KGAME_SOUND_PET_FETCH);
        String petHouseId = modelObject_.getStoreKey();
        return;
    }

    /// <summary>
    /// The "FeedingPet" preference is saved before anything else, so it is set even when feed info
    /// is missing. The food key is store, category and product ids joined by underscores, for
    /// example "2_5_7".
    /// </summary>
    public bool foodDragAction()
    {
        PlayerPrefs.SetInt("FeedingPet", 1);
        PlayerPrefs.Save();
        SCVGFeedInfo feedInfo = getFeedInfo();

        if (feedInfo == null)
        {
            return false;
        }

        String foodKey = feedInfo.getStoreId() + "_" + feedInfo.getCategoryId() + "_" + feedInfo.getProductId();
        int count = feedInfo.getQuantity();

        // Posting stays paused until the checker result is handled. This method resumes it after
        // the check, and resourceNeededCallback also resumes it when it is called back.
        SCGameState.sharedGameState().stopPosting();

        // Check resource status before feeding
        SCResourceChecker resChecker = new SCResourceChecker(this);

        SCMainController.sharedMainController().showResourceNeedOnCollide = true;

        String plzCheck = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NOT_ENOUGH_RESOURCES");
        bool status = resChecker.checkResourcesAvailablity(foodKey, count, plzCheck);

        if (status == true)
        {
            performFeedAction(foodKey, count);
        }

        SCGameState.sharedGameState().resumePosting();

        return status;
    }

    public List<SCUIPet> getPetsArray()
    {
        return petsArray_;
    }
    void animationCompleteCallback(string name)
    {
        animInProgress_ = false;
    }

    /// <summary>
    /// Starts the "tap" state only when the prefab exists and no tap animation is running. It
    /// returns true even when the tap is ignored.
    /// </summary>
    public override bool handelClickOnObject()
    {
        if (petHouseAnimNode_ && !animInProgress_)
        {
            animInProgress_ = true;
            petHouseAnimNode_.changeState("tap");
        }

        return true;
    }


    /// <summary>
    /// A true result means the missing resources were obtained. Feed info is read again and the
    /// feed goes ahead. Posting is resumed whatever the result.
    /// </summary>
    public override void resourceNeededCallback(bool result, int gemUsed)
    {
        if (result == true)
        {
            SCVGFeedInfo feedInfo = getFeedInfo();

            if (feedInfo == null)
            {
                return;
            }

            String foodKey = feedInfo.getStoreId() + "_" + feedInfo.getCategoryId() + "_" + feedInfo.getProductId();
            int count = feedInfo.getQuantity();
            
            performFeedAction(foodKey, count);

        }

        SCGameState.sharedGameState().resumePosting();
    }

    /// <summary>
    /// Only the first feed entry is ever used; a missing feed array gives null.
    /// </summary>
    public SCVGFeedInfo getFeedInfo()
    {
        SCVGPetHouseProduct petHouse = (SCVGPetHouseProduct)((SCPetHouse)modelObject_).getVGObject();
        ELArray feedInfoArray = petHouse.getFeedInfo();
        if (feedInfoArray == null)
        {
            return null;
        }
        return (SCVGFeedInfo)feedInfoArray.getValueAtIndex(0);
    }

    public bool isEmptyBowlExist()
    {
        if (!petHouseAnimNode_)
        {
            return false;
        }

        return petHouseAnimNode_.isEmptyBowlExist();
    }

    /// <summary>
    /// Returns 0 when the model has no VG object.
    /// </summary>
    public int getPetLimitCount()
    {
        SCVGPetHouseProduct petHouse = (SCVGPetHouseProduct)modelObject_.getVGObject();
        if (petHouse == null)
        {
            return 0;
        }
        return petHouse.getLimitCount();
    }

    /// <summary>
    /// Nothing happens unless consumption succeeds. After that, the quest action is counted even
    /// when no empty bowl was found. The bowl manager is updated, and the sound played, only for a
    /// bowl that was actually filled.
    /// </summary>
    void performFeedAction(String foodKey, int count)
    {
        if (SCCentralStorageWrapper.sharedStorageWrapper(true).consumeItemForKey(foodKey, count, this.transform.position))
        {
            if (petHouseAnimNode_)
            {
                sc_kPetBowl pos = petHouseAnimNode_.addFoodToEmptyBowl();
                if (pos != sc_kPetBowl.sc_kPetBowlNone)
                {
                    SoundManager.sharedSoundManager(true).playAnimalFeedEffect();
                    SCGameState.sharedGameState().getPetBowlManager().updatePetBowlStatus
                        (pos, sc_kPetBowlStatus.sc_kPetBowlStatusFilled, modelObject_.getClientId());
                }
            }
            SCGameState.sharedGameState().getQuestManager().performQuestAction
                (sc_kQuestAction.sc_kQuestActionFeedPets, modelObject_.getStoreKey(), 1);

            String pethouseId = modelObject_.getStoreKey();
        }
    }

    /// <summary>
    /// Finds the lowest energy with a strict &lt;, so ties keep the earlier pet. Energies [5, 3, 3]
    /// pick index 1. If that pet cannot eat, the result is null; no other pet is tried.
    /// </summary>
    public SCUIPet getLowEnergyPetToFeed()
    {
        if (petsArray_ == null)
        {
            return null;
        }
        int petsCount = petsArray_.Count;
        if (petsCount < 1)
        {
            return null;
        }
        int sIndex = 0;
        SCUIPet petToFeed_1 = petsArray_[sIndex];
        int eIndex = ((SCPet)petToFeed_1.modelObject_).getEnergy();
        for (int i = 1; i < petsCount; i++)
        {
            SCUIPet pet = petsArray_[i];
            int nextEnergy = ((SCPet)pet.modelObject_).getEnergy();
            if (nextEnergy < eIndex)
            {
                eIndex = nextEnergy;
                sIndex = i;
            }
        }
        SCUIPet petToFeed = petsArray_[sIndex];
        if (((SCPet)(petToFeed.modelObject_)).canEatFood() == true)
        {
            return petToFeed;
        }
        else
        {
            return null;
        }
    }
    public void rotateObject(bool rotate)
    {

        SC.Log("Flip Here SCUIPETHOUSE");
    }

    /// <summary>
    /// Orientations 0 and 3 use positive x scales. Other orientations keep x negative, so the
    /// mirrored house stays mirrored while it grows to 1.1 and shrinks back to 1.0, over 0.1 s each
    /// way.
    /// </summary>
    public override void applyBubbleEffect()
    {
        isBubbleAnimRunning = true;

        Vector3 bubbleZoomScale = new Vector3(1.1f, 1.1f, 1.1f);
        Vector3 bubbleNormalScale = new Vector3(1.0f, 1.0f, 1.0f);
        int orientation = (int)modelObject_.getOrientation();
        if (orientation == 3 || orientation == 0)
        {
            bubbleZoomScale = new Vector3(1.1f, 1.1f, 1.1f);
            bubbleNormalScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        else
        {
            bubbleZoomScale = new Vector3(-1.1f, 1.1f, 1.1f);
            bubbleNormalScale = new Vector3(-1.0f, 1.0f, 1.0f);
        }
        LeanTween.scale(this.gameObject, bubbleZoomScale, 0.1f).setOnComplete(() =>
        {
            LeanTween.scale(this.gameObject, bubbleNormalScale, 0.1f).setOnComplete(() =>
            {
            });
        });
    }

    /// <summary>
    /// A hit means a non-transparent pixel. Only the GL read-pixel touch mode tests pixels; in
    /// every other mode transparentStatus stays true, so the result is false.
    /// </summary>
    public bool isMyTouch(Vector3 pixelPoint)
    {
        sc_kTouchType touchType = SCMainController.sharedMainController().getTouchDetectionType();
        bool transparentStatus = true;
        if (touchType == sc_kTouchType.sc_kTouchTypeGLReadPixel)
        {
            if (isCcbi_ == true)
            {
                transparentStatus = SCSettings.isTransparentWithSprite(petHouseAnimNode_.getHouseSprite(), pixelPoint);
            }
            else
            {
                transparentStatus = SCSettings.isTransparentWithSprite(((SpriteRenderer)sp_), pixelPoint);
            }
        }
        else
        {
            modelObject_.getImagesPath(sc_kObjectOrientation.sc_kObjectOrientationFrontLeft);
        }

        if (transparentStatus == false)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Forwards to the prefab and requires petHouseAnimNode_ to be set.
    /// </summary>
    public void updateBowlForBowlId(bool isVisible, sc_kPetBowl bowl, bool isFoodAvailable)
    {
        petHouseAnimNode_.updateBowlForBowlId(isVisible, bowl, isFoodAvailable);
    }

    ///// if buying item needs the log info
    public string populateLogInfoAngReturnBuyingEventKey(ELMap map)
    {
        // Writes the buy bucket amount under "gems_paid" for gem purchases and under "coins_paid"
        // otherwise, adds "pethouse_id", and returns the event key for the purchase log.
        SCObject productModel = modelObject_;

        ELString pethouseId = new ELString(productModel.getStoreKey());
        SCVGGridProduct vgPethouse = (SCVGGridProduct)productModel.getVGObject();

        kGPremiumItemType itemType = SCUtil.getBuyCurrencyType(vgPethouse);

        ELInt bucketStatus = new ELInt((vgPethouse.getBuyBucketForCurrency(((int)itemType))).getValue());
        String consumedCurrency = "coins_paid";
        if (itemType == kGPremiumItemType.kItemGem)
        {
            consumedCurrency = "gems_paid";
        }
        map.setKeyValue(consumedCurrency, bucketStatus);
        map.setKeyValue("pethouse_id",pethouseId);

        return "SHOPPETHOUSE";
    }
}
