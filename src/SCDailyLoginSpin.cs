using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily bonus wheel, opened from the racoon. One free spin a day wins coins: the base amount
/// of the daily login bonus settings (SCVGDailyLoginBonus) times a random factor between their
/// min and max, e.g. base 100 with factors 1 to 3 gives 100 to 300 coins. A second spin the same
/// day is sold as the double spin (the daily login package's double spin product).
/// </summary>
public class SCDailyLoginSpin : SCBasePopUp, SCInAppOverlayDelegate
{
    /// <summary>
    /// Seconds the wheel turns, and the whole turns it makes before it stops.
    /// </summary>
    private const float SPIN_DURATION = 3f;
    private const int SPIN_TURNS = 3;

    private static SCDailyLoginSpin instance;

    [SerializeField]
    private RectTransform wheel_;
    [SerializeField]
    private Button spinButton_;
    [SerializeField]
    private Text titleLabel_;
    [SerializeField]
    private Text spinButtonLabel_;
    [SerializeField]
    private Text resultLabel_;

    private SCRacoon racoon_;
    private bool isSpinning_ = false;
    private int prizeCoins_;

    void Awake()
    {
        instance = this;
    }

    public static SCDailyLoginSpin getInstance(SCRacoon racoon)
    {
        instance.racoon_ = racoon;
        instance.titleLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("DAILY_BONUS_TITLE");
        instance.spinButtonLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("DAILY_BONUS_SPIN");
        instance.resultLabel_.text = "";
        instance.spinButton_.interactable = !SCGameState.sharedGameState(true).getDailyLoginManager().GetIsFreeBonusAvailed();
        return instance;
    }

    /// <summary>
    /// The prize is drawn and the day's spin used up before the wheel turns, so leaving mid-spin
    /// does not give a second spin; the coins are granted when the wheel stops.
    /// </summary>
    public void spinButtonPressed()
    {
        SCDailyLoginManager dailyLoginManager = SCGameState.sharedGameState(true).getDailyLoginManager();
        if (isSpinning_ || (dailyLoginManager.GetIsFreeBonusAvailed() && !dailyLoginManager.getIsDoubleSpinAwarded()))
        {
            return;
        }
        // A bought double spin is used up by this spin.
        dailyLoginManager.setIsDoubleSpinAwarded(false);

        isSpinning_ = true;
        spinButton_.interactable = false;

        SCVGDailyLoginBonus bonus = getDailyLoginBonus();
        float factor = Random.Range((float)bonus.getCoinsMinRand(), (float)bonus.getCoinsMaxRand());
        prizeCoins_ = (int)(bonus.getCoinsBaseAmount() * factor);

        dailyLoginManager.SetIsFreeBonusAvailed(true);
        SCGameState.sharedGameState(true).getUserStats().setDailyLoginUseTime(VGGameLoader.sharedInstance().getServerTime());

        SoundManager.sharedSoundManager(true).playSpiningEffect();
        LeanTween.rotate(wheel_, 360f * SPIN_TURNS, SPIN_DURATION).setOnComplete(awardPrize);
    }

    /// <summary>
    /// Buys the double spin; the spin button takes a second spin once the store confirms it.
    /// </summary>
    public void doubleSpinButtonPressed()
    {
        if (isSpinning_)
        {
            return;
        }
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        string bundleId = SCGameState.sharedGameState(true).getDailyLoginManager().getDoubleOfferBundleId();
        SCInAppOverlay.sharedInstance().buyItem(bundleId, this, false);
    }

    public void inAppSuccessForIdentifier()
    {
        inAppPurchaseSuccessForIdentifier();
    }

    public void inAppSuccessForIdentifierBeforeForcePost()
    {
    }

    public void inAppPurchaseSuccessForIdentifier()
    {
        SCGameState.sharedGameState(true).getDailyLoginManager().setIsDoubleSpinAwarded(true);
        spinButton_.interactable = true;
    }

    public void inAppFailedForIdentifier()
    {
    }

    public void inAppRestoreSuccess()
    {
    }

    public void inAppRestoreFailed()
    {
    }

    public void closeButtonPressed()
    {
        if (isSpinning_)
        {
            return;
        }
        SoundManager.sharedSoundManager(true).playCancelEffect();
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
        racoon_.closeDailyLoginCB();
    }

    /// <summary>
    /// The settings are the first item of the daily login category of the configuration store.
    /// </summary>
    private SCVGDailyLoginBonus getDailyLoginBonus()
    {
        string key = (int)kGStoreId.kGStoreIdConfigs + "_" + (int)kSCVGConfigurationType.kSCVGConfigurationTypeDailyLogin + "_1";
        return (SCVGDailyLoginBonus)VGObject.getObjectForKey(key);
    }

    /// <summary>
    /// Grants the coins, shows them, and has the racoon leave the farm.
    /// </summary>
    private void awardPrize()
    {
        SoundManager.sharedSoundManager(true).playSpinStopEffect();
        SCMainController mainController = SCMainController.sharedMainController(true);
        mainController.updateAndLogCurrency("", prizeCoins_, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "DAILYLOGINBONUS", "");
        SCControlLayer.sharedControlLayer(true).updatePlayerHud();
        resultLabel_.text = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("DAILY_BONUS_WON"), prizeCoins_);

        isSpinning_ = false;
        mainController.checkToAddDailyLoginRaccon();
    }
}
