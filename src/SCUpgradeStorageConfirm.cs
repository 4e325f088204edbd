/*
 * Popup confirming a barn or silo upgrade. getInstance fills its labels with localized text for
 * the given storage type, plays the upgrade sound and returns the static Instance. The new
 * capacity shown in upgradeVal comes from populateStorageInfo on the storage's UI object. When
 * visiting a neighbor, a silo popup instead uses a UI object built from the first silo of the
 * current farm. The OK button closes the popup and, outside visiting mode, opens the storage panel
 * for the stored type.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCUpgradeStorageConfirm : SCBasePopUp
{
    /// <summary>
    /// Set by the first Awake only; later instances do not replace it.
    /// </summary>
    public static SCUpgradeStorageConfirm Instance;
    [SerializeField] Text titleLabel;
    [SerializeField] Text descLabel;
    [SerializeField] Text storageLabel;
    [SerializeField] Text upgradeVal;
    kGStorageType storageType_;
    [SerializeField] Text okButtonLabel;
    [SerializeField] private Image backgroundSprite_;
    
    
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// initViewFor writes to this object's labels, while the value returned is the static Instance.
    /// </summary>
    public SCUpgradeStorageConfirm getInstance(kGStorageType storageType)
    {
        initViewFor(storageType);
        SoundManager.sharedSoundManager().playStorageUpgradeEffect();
        return Instance;
    }


    private void initViewFor(kGStorageType storageType)
    {
        storageType_ = storageType;
        okButtonLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_OK");
        storageLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NEW_STORAGE_LABEL");
        if (storageType == kGStorageType.kStorageBarn)
        {
            titleLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("BARN_UPGRADE_UI_TITLE");
            descLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("BARN_UPGRADE_DONE_LABEL");
        }
        else
        {
            titleLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("SILO_UPGRADE_UI_TITLE");
            descLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("SILO_UPGRADE_DONE_LABEL");
        }

        SCStorageController storageController = SCStorageController.sharedSCStorageController();
        SCUIObject uiObject = storageController.getStorageUIObject(storageType_);
        bool isVisiting = SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor;

        if (isVisiting)
        {
            ELArray silosArray = null;
            // silosArray is only filled for silos; for a barn it stays null and the local storage
            // object is kept.
            if (storageType_ != kGStorageType.kStorageBarn)
             silosArray = 
                SCGameState.sharedGameState().getFarmManager().getCurrentFarm().
                    getSilos();
            // For  storage  buildings  Silos:  "getStorageVolume"  it  has  to  get  it  from  the  NEIGHBOUR  
            // hence  create  uiobject  from  model  here
            if (silosArray != null)
                uiObject =  
                    SCUIObjectFactory.createUIObjectFromModelR((SCStorage) silosArray.getValueAtIndex(0)); 
        }

        // With no storage object the capacity label keeps its previous text.
        if (uiObject == null) return;
        SCStoragePopUpInfo popUpInfo = new SCStoragePopUpInfo();
        storageController.populateStorageInfo(popUpInfo, uiObject, false);
        if (uiObject == null) return;
        int cap = popUpInfo.getStorageCap();
        upgradeVal.text = cap.ToString();
    }

    private void playConfettiEffect(float dt)
    {
    }

    /// <summary>
    /// Uses the storage type stored by the last initViewFor; the popup is removed only if the
    /// manager exists and allows it.
    /// </summary>
    public void okButtonPressed()
    {
        SCPopUpManager popUpMgr = SCGameState.sharedGameState().getPopUpManager();

        if (popUpMgr != null && popUpMgr.canRemoveCurrentPopUp())
            popUpMgr.removeCurrentPopUp();
        if (SCGameState.sharedGameState().getGameMode()!=sc_kGameMode.sc_kGameModeVisitingNeighbor)
            SCControlLayer.sharedControlLayer().openStoragePanel(storageType_);
    }
}
