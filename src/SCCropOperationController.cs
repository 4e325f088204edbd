/// <summary>
/// Builds the action or timer data for the selected patch's panel: seeds for an empty patch, a
/// timer while the crop grows, and the sickle once it is fully grown.
/// </summary>
public class SCCropOperationController : ELObject
{
    private static SCCropOperationController instance_;

    private ELMap returnable_;

    public static SCCropOperationController Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new SCCropOperationController();
            }
            return instance_;
        }
    }

    public SCCropOperationController()
    {
        returnable_ = null;
    }

    /// <summary>
    /// The map is rebuilt on every call, so nothing from an earlier patch is kept. Returns null
    /// when no patch is selected.
    /// </summary>
    public ELMap getOperationItems()
    {
        // The selected object is cast to a patch, so it must be a patch or null.
        SCUIPllowPatch patch = (SCUIPllowPatch)SCMainController.sharedMainController(true).selectedObject_;
        if (patch == null)
        {
            return null;
        }

        returnable_ = new ELMap();
        SCPllowPatch model = (SCPllowPatch)patch.modelObject_;
        if (patch.getCurrentstate() == sc_kPatchState.sc_kPatchStateFilled)
        {
            if (model.isFullyGrown())
            {
                populateHarvestItems();
            }
            else
            {
                populateTimer(model);
            }
        }
        else
        {
            populateSeedItems();
        }

        return returnable_;
    }

    /// <summary>
    /// A grown crop offers only the sickle, under the collect key.
    /// </summary>
    private void populateHarvestItems()
    {
        ELMap inputs = new ELMap();
        inputs.setKeyValue(Constants.KEY_COLLECT_ACTION, new ELString("Common/sickle"));
        returnable_.setKeyValue("Inputs", inputs);
    }

    /// <summary>
    /// Every active crop of the bundled version that the player's level has reached, plus at most
    /// ITEM_UNLOCK_COUNT_BUFFER locked ones as a preview; the window shows those locked.
    /// </summary>
    private void populateSeedItems()
    {
        VGCategory cropsCategory = VGObject.getCategory((int)kGStoreId.kGStoreIdOperations, (int)kGOperationsCategoryType.kGOperationsCategoryCrops);
        if (cropsCategory == null || cropsCategory.items_ == null)
        {
            return;
        }

        ELArray crops = cropsCategory.items_.getAllValuesN();
        ELMap inputs = new ELMap();
        float currentVersion = ELUtil.getBundledVersion();
        int userLevel = SCGameState.sharedGameState(true).getUser().getLevel();
        int lockedItemsCount = 0;

        for (int i = 0; i < crops.count(); i++)
        {
            SCVGCropProduct crop = (SCVGCropProduct)crops.getValueAtIndex(i);
            if (!SCUtil.doVersionExistsBetween(currentVersion, crop.getMinVersion(), crop.getMaxVersion()) || !crop.isActive())
            {
                continue;
            }

            string cropKey = crop.getKey();
            if (userLevel >= crop.getVisibleFromLevel())
            {
                inputs.setKeyValue(cropKey, new ELString(SCUtil.getThumnailImagePath(cropKey)));
            }
            else if (lockedItemsCount < Constants.ITEM_UNLOCK_COUNT_BUFFER)
            {
                lockedItemsCount++;
                inputs.setKeyValue(cropKey, new ELString(SCUtil.getThumnailImagePath(cropKey)));
            }
        }

        returnable_.setKeyValue("Inputs", inputs);
    }

    /// <summary>
    /// Start_Time is the sowing time and Total_Time the growing time, shortened by the event factor
    /// the same way the patch shortens it.
    /// </summary>
    private void populateTimer(SCPllowPatch model)
    {
        SCVGCropProduct crop = model.getCropProduct();
        int totalTime = crop.getProcessingTime();
        int processFactor = model.getEventProcessingTimeFactor();
        if (processFactor > 1)
        {
            totalTime /= processFactor;
        }

        ELMap timerItems = new ELMap();
        timerItems.setKeyValue("Id", new ELString(model.getCropKey()));
        timerItems.setKeyValue("Start_Time", new ELLong(model.getHarvestTime()));
        timerItems.setKeyValue("Total_Time", new ELInt(totalTime));
        timerItems.setKeyValue("Status_Text", new ELString(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_GROW_INSTANTLY)));
        timerItems.setKeyValue("SpeedUp_Cost", new ELInt(crop.getSpeedUpCost()));
        timerItems.setKeyValue("SpeedUp_Currency_Type", new ELInt(crop.getSpeedUpCurrencyType()));
        returnable_.setKeyValue("Timer", timerItems);
    }
}
