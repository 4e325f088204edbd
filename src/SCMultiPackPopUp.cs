/*
 * Shows a multiplier offer popup with a price label and a countdown. getInstance fills the labels
 * from the multiplier offer manager and restarts the countdown coroutine, which closes the popup
 * when time runs out. Closing and removal both ask the control layer to check for the multiplier
 * offer again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class SCMultiPackPopUp : SCBasePopUp
{

    private static SCMultiPackPopUp instance;

    [SerializeField]
    private Text titleLbl_;

    [SerializeField]
    private Text purchaseBtnLbl_;

    [SerializeField]
    private Text timeTitleLbl_;

    [SerializeField]
    private Text timerLbl_;

    private long remainingTime_;

    Coroutine starterOfferTimerCoroutine;

    #region PopUp Creation
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Relies on Awake having already stored an instance; each call rebuilds the labels and
    /// restarts the timer.
    /// </summary>
    public static SCMultiPackPopUp getInstance()
    {
        instance.createView();
        return instance;
    }
    #endregion

    public override void removePopUp()
    {
        SCControlLayer.sharedControlLayer(true).checkAndShowMultiplierOffer();
    }

    void createView()
    {
        titleLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.MULTIPLIER_MSG);

        SCMultiplierPkgManager pkgManager = SCGameState.sharedGameState(true).getMultiplicationOfferManager();

        // get store model
        SCMultiplierModel model = pkgManager.getMultiplierPackModel();
        purchaseBtnLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("ITEM_SALE_BUY_BUTTON_TEXT");
        timeTitleLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_EVENT_TIME_LEFT_TEXT);
        timeTitleLbl_.text = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_A_VALUE_NOW_ONLY_TEXT), model.getPackagePrice().ToString());

        remainingTime_ = pkgManager.getPackageRemainingTime();

        // With remainingTime_ at 100, the label shows 100 here; the coroutine then starts within
        // this same call, shows 99, and counts down by one each second.
        if (remainingTime_ > 0)
        {
            timerLbl_.text = SCUtil.getFormattedEventTime((int)remainingTime_);
            timerLbl_.enabled = true;
            remainingTime_--;
        }
        else
        {
            timerLbl_.enabled = false;
        }

        // Stopping the previous coroutine keeps two countdowns from decrementing the same
        // remaining time.
        if (starterOfferTimerCoroutine != null)
        {
            StopCoroutine(starterOfferTimerCoroutine);
        }

        starterOfferTimerCoroutine = StartCoroutine(updateTimerLabel(1f));
    }

    IEnumerator updateTimerLabel(float dt)
    {
        // When no time remains, the loop is skipped and the popup closes at once.
        while (remainingTime_ > 0)
        {
            timerLbl_.text = SCUtil.getFormattedEventTime((int)remainingTime_);
            remainingTime_--;
            yield return new WaitForSeconds(dt);
        }

        closeButtonPressed();
    }
    #region  button call back

    public void closeButtonPressed()
    {
        // The close button also stops the countdown so it cannot call closeButtonPressed again
        // later.
        if (starterOfferTimerCoroutine != null)
        {
            StopCoroutine(starterOfferTimerCoroutine);
        }
        SoundManager.sharedSoundManager(true).playCancelEffect();
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
        SCControlLayer.sharedControlLayer(true).checkAndShowMultiplierOffer();
        PopupGUI.SetActive(false);
    }

    public void purchaseButtonPressed()
    {
        // Logged as Multiplier_Open once the 21-character prefix is removed.
        SCInAppAndAdsLog.instance.LogInAppClicked("com.example.farmgame.Multiplier");
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        SCGameState.sharedGameState(true).getMultiplicationOfferManager().purchaseMutlitplierPack();
    }

    #endregion
}
