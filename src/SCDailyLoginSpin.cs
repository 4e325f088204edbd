using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily bonus wheel, opened from the racoon. One free spin a day wins one prize kind, drawn
/// by the weights of the daily login bonus settings (SCVGDailyLoginBonus): goods (a crop or good
/// unlocked at the player's level), tools (dynamite or axe), expansion items (drawn by the tool
/// generation's expansion table), each as many as the settings' count for that kind; gems (the
/// settings' amount for the player's level); or coins (the base amount times a random factor
/// between min and max, e.g. base 100 with factors 1 to 3 gives 100 to 300 coins). A second spin
/// the same day is sold as the double spin (the daily login package's double spin product).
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
    private string prizeKind_;
    private string prizeKey_;
    private int prizeCount_;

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

        drawPrize(getDailyLoginBonus());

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
    /// Draws the prize kind by the settings' weights, then the item and count of that kind. A kind
    /// that finds no item (nothing unlocked yet) falls back to coins.
    /// </summary>
    private void drawPrize(SCVGDailyLoginBonus bonus)
    {
        ELMap kinds = new ELMap();
        kinds.setKeyValue("goods", new ELDouble(bonus.getGoodsItemsProb()));
        kinds.setKeyValue("tools", new ELDouble(bonus.getToolsItemsProb()));
        kinds.setKeyValue("expansion", new ELDouble(bonus.getExpansionItemsProb()));
        kinds.setKeyValue("gems", new ELDouble(bonus.getGemsItemsProb()));
        kinds.setKeyValue("coins", new ELDouble(bonus.getCoinsItemsProb()));
        prizeKind_ = SCUtil.getByProbability(kinds);
        prizeKey_ = "";
        int level = SCGameState.sharedGameState(true).getUser().getLevel();
        SCGameConstants constants = SCGameConstants.sharedGameConstants(true);

        if (prizeKind_ == "goods")
        {
            ELArray goods = SCUtil.getUnlockedProductsTillLevelR(level, "[{\"store_key\":3,\"category_key\":1},{\"store_key\":3,\"category_key\":2},{\"store_key\":3,\"category_key\":3},{\"store_key\":3,\"category_key\":4}]");
            if (goods.count() > 0)
            {
                prizeKey_ = ((VGObject)goods.getValueAtIndex(Random.Range(0, goods.count()))).getKey();
            }
            prizeCount_ = bonus.getGoodsItemsCount();
        }
        else if (prizeKind_ == "tools")
        {
            prizeKey_ = Random.Range(0, 2) == 0 ? constants.getTGDynamiteKey() : constants.getTGAxeKey();
            prizeCount_ = bonus.getToolsItemsCount();
        }
        else if (prizeKind_ == "expansion")
        {
            prizeKey_ = SCUtil.getByProbability(constants.getTGExpansionProbabilityMap());
            prizeCount_ = bonus.getExpansionItemsCount();
        }
        else if (prizeKind_ == "gems")
        {
            ELArray gemsAmounts = bonus.getGemsAmountAtLevel();
            prizeCount_ = gemsAmounts.getIntValueAtIndex(Mathf.Clamp(level - 1, 0, gemsAmounts.count() - 1), 0);
            return;
        }

        if (prizeKey_ == "" || VGObject.getObjectForKey(prizeKey_) == null || prizeCount_ <= 0)
        {
            prizeKind_ = "coins";
            float factor = Random.Range((float)bonus.getCoinsMinRand(), (float)bonus.getCoinsMaxRand());
            prizeCount_ = (int)(bonus.getCoinsBaseAmount() * factor);
        }
    }

    /// <summary>
    /// Grants the prize, shows it, and has the racoon leave the farm.
    /// </summary>
    private void awardPrize()
    {
        SoundManager.sharedSoundManager(true).playSpinStopEffect();
        SCMainController mainController = SCMainController.sharedMainController(true);
        string won = prizeCount_.ToString();
        if (prizeKind_ == "coins")
        {
            mainController.updateAndLogCurrency("", prizeCount_, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "DAILYLOGINBONUS", "");
        }
        else if (prizeKind_ == "gems")
        {
            mainController.updateAndLogCurrency("", prizeCount_, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "DAILYLOGINBONUS", "");
        }
        else
        {
            SCCentralStorageWrapper.sharedStorageWrapper(true).addItem(prizeKey_, prizeCount_);
            won = prizeCount_ + " " + VGObject.getObjectForKey(prizeKey_).getName();
        }
        SCControlLayer.sharedControlLayer(true).updatePlayerHud();
        resultLabel_.text = prizeKind_ == "gems"
            ? string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("DAILY_BONUS_WATCH_AD_MSG_GEM_AWARDED"), prizeCount_)
            : string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("DAILY_BONUS_WON"), won);

        isSpinning_ = false;
        mainController.checkToAddDailyLoginRaccon();
    }
}
