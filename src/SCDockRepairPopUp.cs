/*
 * Shows the pop-up that offers a dock repair for a coin price, and two seconds after waking may
 * start the dock introduction tutorial. The first instance to wake becomes the shared one, which
 * getInstance returns with freshly filled labels; later copies destroy themselves. updateUIStates
 * hides the main HUD and turns off camera touch input while the pop-up is open, and
 * crossButtonPressed turns both back on. Repairing first closes the pop-up, then charges coins
 * through SCResourceChecker and asks the dock manager to repair; resourceNeededCallback repairs
 * the same way but charges gems.
 */
using System;
using System.Collections;

public class SCDockRepairPopUp : SCLayer
{
    /// <summary>
    /// Shared instance, set by the first Awake and read by getInstance.
    /// </summary>
    private static SCDockRepairPopUp DockRepairPopup_;
    public UnityEngine.UI.Image priceIcon;
    public UnityEngine.UI.Text titleLbl_;

    public UnityEngine.UI.Text repairTimeTitleLbl_;
    public UnityEngine.UI.Text priceLabel;

    public UnityEngine.UI.Text buttonTextLbl_;

    public bool isTutorial = false;


    /// <summary>
    /// Keeps only the first instance as the shared one and destroys any later GameObject, then
    /// schedules the tutorial check.
    /// </summary>
    private void Awake()
    {
        if (DockRepairPopup_ == null)
            DockRepairPopup_ = this;
        else
        {
            if (DockRepairPopup_ != this)
                Destroy(gameObject);
        }
        StartCoroutine(DockTutorialHandler());
    }

    public IEnumerator DockTutorialHandler()
    {
        yield return new UnityEngine.WaitForSeconds(2.0f);
        DockTutorial();
    }

    /// <summary>
    /// Runs the dock intro only when the save-button tutorial has been shown, the dock tutorial has
    /// not, and the user is at level 55 or above; any failed check returns without changing state.
    /// </summary>
    public void DockTutorial()
    {
        
        // Dock Introduction
        if (UnityEngine.PlayerPrefs.GetInt("SavebuttonTutorialShowed", 0) == 0)
        {
            return;
        }

        if (UnityEngine.PlayerPrefs.GetInt("DockTutorialShowed", 0) == 1)
        {
            return;
        }

        if (SCGameState.sharedGameState(true).getUser().getLevel() >= 55)
        {
            isTutorial = true;
            UnityEngine.Vector3 targetPos = new UnityEngine.Vector3(3165f, -3939f, 0f);
            // The duration is set before focusing so the camera pan uses the 2-second transition.
            BitBenderGames.FocusCameraOnItem.Instance.TransitionDuration = 2.0f;
            BitBenderGames.FocusCameraOnItem.Instance.FocusCameraOnTarget(targetPos);
            SCControlLayer.Instance.Tutorial_MessageLayer.SetDescription(ELLocaleManager.EL_LOCAL_VALUE(Constants.TUTORIAL_DOCK_INTRO_RACOON), 0, "");
            SCControlLayer.Instance.Tutorial_MessageLayer.SetFontSize(40);
            SCControlLayer.Instance.Tutorial_MessageLayer.showPopUp();
            // Leaves the camera draggable and clears pan-zoom touch state so a touch in progress
            // does not carry into the tutorial.
            BitBenderGames.MobileTouchCamera.Instance.setDragMode(true);
            CCLayerPanZoom.getSharedPanZoom().resetTouchState(true);
        }
        return;
    }

    /// <summary>
    /// Needs Awake to have run on some instance first, since it calls updateLabelsText on the
    /// stored reference.
    /// </summary>
    public static SCDockRepairPopUp getInstance()
    {
        DockRepairPopup_.updateLabelsText();
        return DockRepairPopup_;
    }

    public bool init()
    {
        return true;
    }

    public void updateLabelsText()
    {
        // Price icon, amount and message are all rebuilt on each call, so the labels always match
        // the current Constants.DockRepairCost.
        priceIcon.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("Common/coin_icon");
        long RepairCostTemp = Constants.DockRepairCost;
        priceLabel.text = RepairCostTemp.ToString();
        repairTimeTitleLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_DOCK_REPAIR_MESSAGE);
    }

    /// <summary>
    /// Pairs with crossButtonPressed, which re-enables the TouchInputController and the main HUD
    /// that this disables.
    /// </summary>
    public void updateUIStates()
    {
        SCControlLayer.sharedControlLayer(true).showMainHud(false);
        UnityEngine.Object.FindObjectOfType<BitBenderGames.TouchInputController>().enabled = false;
        SCMainController.sharedMainController(true).hideAttributeWindow();
        updateLabelsText();
    }

    public void crossButtonPressed()
    {
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
        SoundManager.sharedSoundManager(true).playCancelEffect();
        SCMainController.sharedMainController(true).checkToAddDailyLoginRaccon();
        UnityEngine.Object.FindObjectOfType<BitBenderGames.MobileTouchCamera>().gameObject.GetComponent<BitBenderGames.TouchInputController>().enabled = true;
        SCControlLayer.sharedControlLayer(true).showMainHud(true);
    }

    /// <summary>
    /// Before the base removePopUp, also clears the train orders manager's repair pop-up reference
    /// and its next-orders-opened flag.
    /// </summary>
    public void RemovePopUp()
    {
        resourceNeededCallback(false, 0);
        SCControlLayer.sharedControlLayer(true).hideInformationBox(false);
        SCGameState.sharedGameState(true).getTrainOrdersManager().setTrainRepairPopUp(null);
        SCGameState.sharedGameState(true).getTrainOrdersManager().setNextOrdersPopUpOpened(false);
        removePopUp();
    }

    public void repairButtonPressed()
    {
        performRepairTask(0f);
    }

    /// <summary>
    /// The pop-up is closed before the purchase check, so the HUD and touch input are back whether
    /// or not the coins are enough; the dock is repaired only when canPurchaseItemWithPrice
    /// succeeds.
    /// </summary>
    public void performRepairTask(float dt)
    {
        crossButtonPressed();
        int RepairCostTemp = (int)Constants.DockRepairCost;
        SCResourceChecker resourceChecker2 = new SCResourceChecker(this);
        if (resourceChecker2.canPurchaseItemWithPrice(Constants.DockRepairCost, kGPremiumItemType.kItemCoin, true, true))
        {
            resourceChecker2.performPurchaseActionWithPrice("", Constants.DockRepairCost, kGPremiumItemType.kItemCoin, "DockRepairCost");
            SCGameState.sharedGameState(true).GetDockManager().RepairDock();
        }
    }

    /// <summary>
    /// On a true result, charges exactly gemUsed gems under "DOCK_REPAIR_SHORTCUT" and repairs the
    /// dock; a false result does nothing.
    /// </summary>
    public override void resourceNeededCallback(bool result, int gemUsed)
    {
        if (result)
        {
            SCResourceChecker resourceChecker2 = new SCResourceChecker(this);
            resourceChecker2.performPurchaseActionWithPrice("", gemUsed, kGPremiumItemType.kItemGem, "DOCK_REPAIR_SHORTCUT");
            SCGameState.sharedGameState(true).GetDockManager().RepairDock();
        }
    }

    public void resourceNeededCallbackForRepair(bool result, int gemUsed, bool isSpeedUpTask)
    {
    }

    public sc_kObjectType getObjectType()
    {
        return sc_kObjectType.sc_kObjectTypeTrainModel;
    }
}
