/*
 * Drives the farm game's main HUD overlay: level, XP bar, coin and gem counters, the shop toggle
 * and its count bubble, storage and settings popups, match-three entry and rewards, and timed
 * offer buttons. Most actions read the shared SCGameState user and hand popups to its popup
 * manager. The first instance to wake becomes the static Instance, and sharedControlLayer caches
 * it and refreshes the HUD on each call. The shop panel and information box are created on first
 * use and reused afterwards. The starter-pack and multiplier timers both count down the single
 * remainingTimeSP_ field, and each reschedules its offer check when it reaches zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using System.Collections;

/// <summary>
/// Values are 1, 2 and 8, not 0-based. controlMenuSetEnabled matches them exactly, so any combined
/// flag value falls to its default branch and enables everything.
/// </summary>
[Flags()]
public enum kControlMenuButtonsEnabled
{
    kEnableNone = (1 << 0),
    kEnableShopButtonOnly = (1 << 1),
    kEnableAllButtons = (1 << 3)
}

public class SCControlLayer : MonoBehaviour
{
    /// <summary>
    /// Indexed by the stored match-three level minus one in ClaimButton_Cort. Each entry's rewards
    /// are granted in order, one per second.
    /// </summary>
    public RewardsMenu[] Season1Rewards;

    public GameObject xpStarSprite_;
    public GameObject siloSprite_;
    public GameObject barnSprite_;

    public SCTutorialMessageLayer TutorialMessagePopUp;

    public GameObject gemStatSprite;
    public GameObject coinStatSprite;
    public GameObject healthBackground;
    public GameObject shopButton_;
    public GameObject trainTrophieSprite_;
    public GameObject ticketsButtonSp;
    public GameObject ticketButton_;
    public GameObject XpMultiPlyIcon;

    [SerializeField] GameObject gemImage_;
    [SerializeField] GameObject coinImage_;

    public GameObject SaveButtonArrow;
    public GameObject SaveIndicator;

    [Header("For Tutorial")]
    public CanvasGroup gemStatSpriteCanvasGroup;
    public CanvasGroup coinStatSpriteCanvasGroup;

    public SCButton SettingsButton;
    public Button customOfferNotiSp;

    public static SCControlLayer Instance;
    public Transform ItemInfoOutPosition;
    public Transform ItemInfoInPosition;
    public GameObject MatchThreeRewardPopUp;
    public SCTutorialCommonPopUp Tutorial_CommonPopUp;
    public SCTutorialMessageLayer Tutorial_MessageLayer;
    public SCTutorialRacoon Tutorial_Racoon;
    public SCTutorialBreadMaker Tutorial_BreadMaker;
    public SCTutorialArrow Tutorial_Arrow;
    public SCTutorialBuyChicken Tutorial_BuyChicken;
    public SCTutorialHarvestCropPopUp Tutorial_HarvestCrop;
    public SCTutorialHarvestCropPopUp Tutorial_TrainIntro;
    public SCTutorialHarvestCropPopUp Tutorial_TrainStationIntro;

    [SerializeField]
    Image xpStartFiller_;
    [SerializeField]
    Image xpMiddleFiller_;
    [SerializeField]
    Image xpEndFiller_;
    [SerializeField]
    Text levelLabel;
    [SerializeField]
    Text experienceLabel;
    [SerializeField]
    Text coinsCountLabel;
    [SerializeField]
    Text gemsCountLabel;

    [Header("For Shop")]
    [SerializeField]
    Text countBubbleLabel;
    [SerializeField]
    Image countBubbleIcon;

    [Header("Main Hud Items")]
    [SerializeField]
    GameObject minaHudTop;
    [SerializeField]
    GameObject minaHudLeft;

    [SerializeField]
    RectTransform mainHudTopPositionIn;
    [SerializeField]
    RectTransform mainHudTopPositionOut;

    [SerializeField]
    RectTransform mainHudLeftPositionIn;
    [SerializeField]
    RectTransform mainHudLeftPositionOut;

    // Starter Pack
    [Header("Starter Pack")]
    [SerializeField]
    Text starterPackTimeLbl_;

    [SerializeField]
    Text multiPackTimeLbl_;

    [SerializeField]
    GameObject starterPackMenuItem_;

    [SerializeField]
    GameObject multiPackMenuItem_;

    /// <summary>
    /// Seconds left on whichever offer timer ran last. updateStarterPackTimerLabel and
    /// updateMultiPackTimerLabel both decrement this one field.
    /// </summary>
    private long remainingTimeSP_;
    /// <summary>
    /// Handles kept so a running countdown can be stopped before a new one starts, or when the
    /// offer is hidden.
    /// </summary>
    private Coroutine updateStarterPackTimerLabelCoroutine = null;
    private Coroutine updateSMultiPackTimerLabelCoroutine = null;

    // Match 3
    [Header("Starter Pack")]
    [SerializeField]
    Text matchThreeTimeLbl_;

    [SerializeField]
    GameObject matchThreeMenuItem_;

    /// <summary>
    /// Set when a level-up popup is raised by updateXpProgressBarWithEffect.
    /// </summary>
    bool notifyLevelUpCompletion_ = false;
    /// <summary>
    /// Reference counts: each showSilo or showBarn adds one, each hide removes one, and the sprite
    /// hides only at zero or below. Overlapping harvest effects therefore keep it visible until the
    /// last one ends.
    /// </summary>
    int siloCount = 0;
    int barnCount = 0;
    int newLevel_ = 0;
    bool isLevelUp_ = false;
    bool isShopCount = false;
    /// <summary>
    /// Tracks whether the shop panel is up. shopClicked, openShop and closeShopIfOpen all branch on
    /// it.
    /// </summary>
    public bool isShopOpened = false;
    int offerRemainingTime = 0;
    bool isSocialUIOpened_ = false;
    /// <summary>
    /// Created on the first showInformationBox call and refreshed in place afterwards. Show and
    /// Hide act on its boxBG.
    /// </summary>
    SCInformationBox informationBox_ = null;
    /// <summary>
    /// Built by SCShopScene on the first shop open and reused for every later show, hide, tab
    /// switch or scroll.
    /// </summary>
    SCShopScene shopLayer;
    public GameObject SaveButtonLoadingBar;
    public GameObject dailyLoginObject;
    public Button SaveButton;

    private void Awake()
    {
        // Only the first instance to wake registers itself, so a later duplicate leaves Instance
        // pointing at the original.
        if (Instance == null)
        {
            Instance = this;
        }
        isShopOpened = false;
        // Starts the delayed multiplier check, which also evaluates the subscription button.
        StartCoroutine(CheckMultiplier());
    }
    private void OnEnable()
    {
        // Restarted on every enable. It spins the save loading bar 3 degrees clockwise around z at
        // the end of each frame and never exits by itself.
        StartCoroutine(rotateLoadingBar());
    }
    public IEnumerator rotateLoadingBar()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            SaveButtonLoadingBar.gameObject.transform.Rotate(new Vector3(0, 0, -3));
        }
    }
    /// <summary>
    /// Shows or hides the top and left HUD groups together. closeShopIfOpen uses this to bring the
    /// HUD back.
    /// </summary>
    public void showMainHud(bool statusShowMainHud)
    {
        if (statusShowMainHud)
        {
            minaHudTop.SetActive(true);
            minaHudLeft.SetActive(true);
        }
        else
        {
            minaHudTop.SetActive(false);
            minaHudLeft.SetActive(false);
        }
    }
    public void SaveGameState()
    {
        // Posting and showing progress happen only when the game-state handler exists, otherwise
        // the call does nothing.
        if (SCGameStateHandler.gameStateHanlder_ != null)
        {
            SCGameStateHandler.gameStateHanlder_.postGameState();
            SCGameStateHandler.gameStateHanlder_.ShowProgressBar();
        }
    }
    public void showLeftHud(bool statusShowMainHud)
    {
        if (statusShowMainHud)
        {
            minaHudLeft.SetActive(true);
        }
        else
        {
            minaHudLeft.SetActive(false);
        }
    }
    public IEnumerator CheckMultiplier()
    {
        // Waits 2 seconds before reading the user. A multiplication factor of exactly 2 shows the
        // XP multiplier icon and stores 1 under the multiplier status key.
        yield return new WaitForSeconds(2);
        if (SCGameState.sharedGameState().getUser().getMulitplicatinFactor() == 2)
        {
            XpMultiPlyIcon.SetActive(true);
            ELUserDefaults.sharedInstance().setIntValue(Constants.MULTIPLIER_KEY_STATUS, 1);
        }
        CheckAndShowSubsciptionOffer();
    }
    public void staterPackPressed()
    {
        // Each pack button clears the current habitant selection, plays the tap sound and queues
        // its popup through the shared popup manager.
        SCAnimalOperationController.CurrentHabitant = "";
        SoundManager.sharedSoundManager().playButtonTapMusic();
        SCPopUpManager puManager = SCGameState.sharedGameState().getPopUpManager();
        SCStarterPackPopUp starterPackPopUp = SCStarterPackPopUp.getInstance();
        puManager.addAndShowPopUp(starterPackPopUp);
    }
    public void MultiPackPressed()
    {
        SCAnimalOperationController.CurrentHabitant = "";
        SoundManager.sharedSoundManager().playButtonTapMusic();
        SCPopUpManager puManager = SCGameState.sharedGameState().getPopUpManager();
        SCMultiPackPopUp starterPackPopUp = SCMultiPackPopUp.getInstance();
        puManager.addAndShowPopUp(starterPackPopUp);
    }
    public void VipButtonPressed()
    {
        SCAnimalOperationController.CurrentHabitant = "";
        SoundManager.sharedSoundManager().playButtonTapMusic();
        SCPopUpManager puManager = SCGameState.sharedGameState().getPopUpManager();
        SubscriptionOfferHandler subscriptionOfferHandlerPopUp = SubscriptionOfferHandler.getInstance();
        puManager.addAndShowPopUp(subscriptionOfferHandlerPopUp);
    }

    /// <summary>
    /// Assumes Awake has already set Instance. It refreshes the HUD with no delay and re-evaluates
    /// the ticket buttons before returning it.
    /// </summary>
    static SCControlLayer getInstance()
    {
        Instance.updatePlayerHud(0);
        Instance.checkAndShowTicketsButton();
        return Instance;
    }
    public void checkAndShowUdatePopUp()
    {
        // The update toast appears only when the bundled JSON version is newer than the configured
        // version code.
        float currentBundleVersion = SCJsonManager.sharedSCJsonManager().getJsonVersion();
        float currentVersion = (float)(VGGameConfig.sharedInstance().getJsonVersionCode());
        if (currentBundleVersion > currentVersion)
        {
            string icon = "default";
            string title = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_UPDATE");
            string detailsButtonText = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TEXT_GOOGLE_PLAY);
            if (Constants.IsIOSDevice())
            {
                detailsButtonText = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TEXT_APP_STORE);
            }
            string upgradeLabel = ELLocaleManager.EL_LOCAL_VALUE_CHAR("UPGRADE_NOW_LABEL");
            string dismissButtonText = ELLocaleManager.EL_LOCAL_VALUE_CHAR("RATE_LATER");
            // The message is the localized new-version text followed directly by the store name:
            // App Store on iOS, Google Play otherwise.
            string message = string.Format("{0}{1}", ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TEXT_NEW_VERSION_AVAILABLE), detailsButtonText);

            MessageBox updgradePopUp = MessageBox.MakeToast(title, message, icon, false);
            SCGameLoader.sharedSCGameLoader();
            // Removes whatever popup is current before adding the toast.
            SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
            SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(updgradePopUp);
        }
    }
    public void HideDailyBonus()
    {
        dailyLoginObject.SetActive(false);
    }
    // Only to be called when changing the language
    public void performLanguageChangeTasks()
    {
        // Does nothing until the shop has been opened at least once.
        if (shopLayer)
        {
            SC.Log("Calling Show Shop Panel from Control Layer!");
            shopLayer.showShopPanel(false, true);
            SC.Log("NULLIFYING SHOP LAYER REFERENCE!");
        }
    }

    static SCControlLayer shared_instance = null;

    /// <summary>
    /// The first call with the default argument stores the result of getInstance. Every call then
    /// refreshes the HUD with a 0.1 delay value before returning the cached layer.
    /// </summary>
    public static SCControlLayer sharedControlLayer(bool newInstanceIfNull = true)
    {
        if (newInstanceIfNull && shared_instance == null)
        {
            shared_instance = getInstance();
            shared_instance.updatePlayerHud(.1f);
        }
        shared_instance.updatePlayerHud(.1f);
        return shared_instance;
    }

    // Reduce the count bubble on Shop Button in this button based on the number of items removed from the shop.

    public void reduceCountBubbleOnShopBy(int count)
    {
        // Zero or negative counts change nothing. A "New" label is left as is, since only numeric
        // labels can be reduced.
        if (count > 0)
        {
            string bubbleValue = countBubbleLabel.text;
            if (!bubbleValue.Equals("New"))
            {
                // For example, "5" reduced by 2 shows "3". Reduced by 5 or more, the icon is
                // hidden while the label text stays "5".
                int remainingCount = int.Parse(bubbleValue) - count;
                if (remainingCount > 0)
                {
                    countBubbleLabel.text = remainingCount.ToString();
                }
                else
                {
                    countBubbleIcon.gameObject.SetActive(false);
                }
            }
        }
    }

    public void showSilo()
    {
        siloCount++;
        siloSprite_.SetActive(true);
    }

    public void showBarn()
    {
        barnCount++;
        barnSprite_.SetActive(true);
    }
    /// <summary>
    /// A positive count shows the number. A zero count shows "New" only for decorations, otherwise
    /// the bubble is flagged off. The icon's visibility follows isShopCount only while the social
    /// UI is not open.
    /// </summary>
    public void showCountBubbleOnShop(int count, bool isDecoration)
    {
        if (count > 0)
        {
            countBubbleLabel.text = count.ToString();
            isShopCount = true;
        }
        else
        {
            if (isDecoration)
            {
                countBubbleLabel.text = "New";
                isShopCount = true;
            }
            else
            {
                isShopCount = false;
            }
        }
        if (!isSocialUIOpened_)
        {
            countBubbleIcon.gameObject.SetActive(isShopCount);
        }
    }
    /// <summary>
    /// Pulses an item: it grows to this layer's own localScale plus 0.1 per axis, then tweens to
    /// that scale minus 0.1, each step taking 0.1 s. Only when isNotGeneric is true, the second
    /// tween's completion releases one silo or barn reference.
    /// </summary>
    private void bubbleEffectForItem(GameObject pItem, bool isNotGeneric, bool isBarn = false)
    {
        LeanTween.scale(pItem, transform.localScale + new Vector3(0.1f, 0.1f, 0.1f), 0.1f).setOnComplete(() =>
        {
            LeanTween.scale(pItem, transform.localScale - new Vector3(0.1f, 0.1f, 0.1f), 0.1f).setOnComplete(() =>
            {
                if (isNotGeneric)
                {
                    if (isBarn)
                        hideBarn();
                    else
                        hideSilo();
                }
            });
        });
    }
    public void hideSilo()
    {
        // Pairs with showSilo. The sprite stays up until every show has a matching hide.
        siloCount--;
        if (siloCount <= 0)
        {
            siloSprite_.SetActive(false);
        }
    }
    public void hideBarn()
    {
        barnCount--;
        if (barnCount <= 0)
        {
            barnSprite_.SetActive(false);
        }
    }
    public void siloCallback()
    {
        SoundManager.sharedSoundManager().playCropHarvestEffect();
        // The pulse ends in hideSilo, releasing the reference taken by showSilo.
        bubbleEffectForItem(siloSprite_, true);
    }
    public void barnCallback()
    {
        SoundManager.sharedSoundManager().playCropHarvestEffect();
        bubbleEffectForItem(barnSprite_, true, true);
    }
    public void xpCallBackforBubbleEffect()
    {
        SoundManager.sharedSoundManager().playXPCollectEffect();
        // The XP star pulse passes isNotGeneric false, so no silo or barn count changes.
        bubbleEffectForItem(xpStarSprite_, false);
    }
    /// <summary>
    /// These getters return world positions as Vector2, dropping z, for use as effect targets. The
    /// star position comes from healthBackground, not the XP star sprite.
    /// </summary>
    public Vector2 getGemSpritePosition()
    {
        return gemStatSprite.transform.position;
    }
    public Vector2 getStarSpritePosition()
    {
        return healthBackground.transform.position;
    }

    public Vector2 getCoinSpritePosition()
    {
        return coinStatSprite.transform.position;
    }

    public Vector2 getSiloSpritePosition()
    {
        return siloSprite_.transform.position;
    }

    public Vector2 getShopButtonPosition()
    {
        return shopButton_.transform.position;
    }
    public void controlMenuSetEnabled(kControlMenuButtonsEnabled enableButton)
    {
        bool shopButtonEnabled;
        bool controlMenuEnabled;
        // None disables everything, ShopButtonOnly keeps only the shop active, and All or any
        // other value enables everything.
        switch (enableButton)
        {
            case kControlMenuButtonsEnabled.kEnableNone:
                shopButtonEnabled = false;
                controlMenuEnabled = false;
                break;
            case kControlMenuButtonsEnabled.kEnableShopButtonOnly:
                shopButtonEnabled = true;
                controlMenuEnabled = false;
                break;
            case kControlMenuButtonsEnabled.kEnableAllButtons:
            default:
                shopButtonEnabled = true;
                controlMenuEnabled = true;
                break;
        }

        // Disabled controls drop to half opacity. The stat panels also stop blocking raycasts, so
        // taps pass through them.
        shopButton_.GetComponent<SCButton>().SetOpesity(shopButtonEnabled ? 1.0f : 0.5f, shopButtonEnabled);
        gemStatSpriteCanvasGroup.alpha = controlMenuEnabled ? 1.0f : 0.5f;
        gemStatSpriteCanvasGroup.blocksRaycasts = controlMenuEnabled;
        coinStatSpriteCanvasGroup.alpha = controlMenuEnabled ? 1.0f : 0.5f;
        coinStatSpriteCanvasGroup.blocksRaycasts = controlMenuEnabled;
        SettingsButton.SetOpesity(controlMenuEnabled ? 1.0f : 0.5f, controlMenuEnabled);
        customOfferNotiSp.interactable = controlMenuEnabled;
    }

    public void checkAndshowMultiplierStar()
    {
    }

    public Vector2 getTrainTrophiePosition()
    {
        return trainTrophieSprite_.transform.position;
    }

    public Vector2 getTicketSpritePosition()
    {
        return ticketsButtonSp.transform.position;
    }
    public void TicketButtonPressed()
    {
        SCPopUpManager popUpManager = SCGameState.sharedGameState().getPopUpManager();
        SCTicketPopup ticketPopup = SCTicketPopup.getInstance();
        popUpManager.addAndShowPopUp(ticketPopup);
    }

    public Vector2 getBarnSpritePosition()
    {
        return barnSprite_.transform.position;
    }
    public void updateXpProgressBar(long exps, long totalExps)
    {
        if (totalExps < 1)
        { // paranoia
            // Keeps the 1/totalExps step finite when the level's requirement is zero or negative.
            totalExps = 1;
        }
        // Convert exps & level to percentage
        float xpStep = 1f / totalExps;
        if (exps < 1L)
        {
            xpStartFiller_.enabled = false;
            xpMiddleFiller_.fillAmount=0;
            xpEndFiller_.enabled = false;
        }
        // adjust xp bar
        else if (exps > 0 && exps < totalExps)
        {
            xpStartFiller_.enabled = true;
            // For example, 30 of 120 XP gives a step of 1/120 and a fill of 0.25, with the start
            // cap on and the end cap off.
            xpMiddleFiller_.fillAmount = exps * xpStep;
            xpEndFiller_.enabled = false;
        }
        else if (exps == totalExps)
        {

            // A full bar shows the end cap as well, with the middle filled to 1.
            xpStartFiller_.enabled = true;
            xpMiddleFiller_.fillAmount = exps * xpStep;
            xpEndFiller_.enabled = true;
        }
    }
    public void updateXpProgressBarWithEffect(long userXps, long totalXps, int level, bool isLevelUp, int fromLevel)
    {
        // At max level, when no level + 1 exists, the label shows only the XP value and the bar is
        // drawn against the user's own XP. That makes it full, for example 500 gives 500/500, or
        // empty when XP is 0.
        newLevel_ = level;
        isLevelUp_ = isLevelUp;
        bool maxLevelReached = !SCLevelManager.sharedSCLevelManager().isLevelExist(level + 1);
        string currentLevel = level.ToString();
        string currentExp = userXps.ToString() + (maxLevelReached ? "" : "/" + totalXps.ToString());
        levelLabel.text = currentLevel.ToString();
        experienceLabel.text = currentExp.ToString();
        updateXpProgressBar(userXps, (maxLevelReached ? userXps : totalXps));
        if (isLevelUp)
        {
            isLevelUp_ = false;
            // When a level-up popup is already showing, LEVEL_UP_SHOWING prevents adding a second
            // one. The existing popup's scroller is reloaded and scrolled back to the origin
            // instead.
            SCLevelUpPopup pLevelUpPopup =SCLevelUpPopup.instance.getInstance(newLevel_, fromLevel);

            if (!Constants.LEVEL_UP_SHOWING)
            {
                SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(pLevelUpPopup);
                pLevelUpPopup.scroller.ReloadData();
                pLevelUpPopup.scroller._container.anchoredPosition3D = Vector3.zero;
                Constants.LEVEL_UP_SHOWING = true;
                SCGameState.sharedGameState().getPopUpManager().setIsShowingPopup(true);
            }
            else
            {
                pLevelUpPopup.scroller.ReloadData();
                pLevelUpPopup.scroller._container.anchoredPosition3D = Vector3.zero;
                Constants.LEVEL_UP_SHOWING = true;
            }

            // Hides the sprite of any selected operation so it is not left over the level-up
            // popup.
            if (SCMainController.sharedMainController().selectedOperation_)
            {
                SCMainController.sharedMainController().selectedOperation_.hideOperationSprite();
            }

            notifyLevelUpCompletion_ = true;
        }
        // Cleared after use. The value only lives for this call.
        newLevel_ = 0;
    }
    public void updateCoinsBarWithEffect(long userCoins)
    {
        // Pulses the coin image before writing the new total to the label.
        bubbleEffectForItem(coinImage_, true);
        coinsCountLabel.text = userCoins.ToString();
    }
    public void updateBucksBarWithEffect(long userBucks)
    {
        bubbleEffectForItem(gemImage_, true);
        gemsCountLabel.text = userBucks.ToString();
    }
    public void showInformationBox(string key, Vector3 pos, kInformationView viewType = kInformationView.kDescriptiveView, int boostUpFactor = 1)
    {
        // The collect-action key never opens an information box.
        if (key == Constants.KEY_COLLECT_ACTION)
        {
            return;
        }
        if (informationBox_ == null)
        {
            informationBox_ = SCInformationBox.Instance.getInstance(key, viewType, boostUpFactor);
        }
        else
        {
            informationBox_.refreshView(key, viewType, boostUpFactor);
        }
        // Places the box background at the given world position before showing it and playing the
        // grab sound.
        informationBox_.boxBG.gameObject.transform.position = pos;
        Show();
        SoundManager.sharedSoundManager().playGrabEffect();
    }
    public void hideInformationBox(bool shouldRemove = false)
    {
        // Has no effect before the first showInformationBox call has created the box.
        if (informationBox_ != null)
        {
            Hide();
        }
    }
    public void createGridObjectWithItemType(VGObject vgObject, sc_kObjectType type, Vector2 pTouch)
    {
        // The shop is closed first so the proposed object is placed with the HUD restored.
        closeShopIfOpen();
        SCMainController.sharedMainController().createAndProposeUIObject(vgObject, type, pTouch);
    }
    public void closeShopIfOpen()
    {
        // Clears the count flag, hides every tab count, hides the panel, restores the HUD and
        // hides the bubble. When the shop is already closed it does nothing.
        if (isShopOpened)
        {
            isShopCount = false;
            isShopOpened = false;
            SC.Log("CLOSE SHOP IF OPENED CALLED. ACCESSING SHOPLAYER!");
            shopLayer.hideAllShopTabCountForTab();
            shopLayer.showShopPanel(false);
            showMainHud(true);
            countBubbleIcon.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Toggles the shop. Opening it a second time or later re-shows and refreshes the existing
    /// panel instead of building a new one.
    /// </summary>
    public void shopClicked()	//Shop Button is pressed and it will call this function.
    {
        if (isShopOpened)
        {
            SoundManager.sharedSoundManager().playButtonTapMusic();
            closeShopIfOpen();
        }
        else
        {
            isShopOpened = true;
            if (!shopLayer)
            {
                shopLayer = SCShopScene.Instance.getInstance(kGShopsCategoryType.kGHabitantsShop);
            }
            else
            {
                shopLayer.showShopPanel(true);
                shopLayer.refreshTab();
                SC.Log("Showing existing shop panel");
            }
            SCMainController mainController = SCMainController.sharedMainController();
            // Any object still being placed is committed when the shop opens: animals through
            // confirmAnimalAddition at their current location, everything else through
            // confirmMove.
            if (mainController.proposedObject_)
            {
                if (mainController.proposedObject_ is SCUIAnimal)
                {
                    mainController.confirmAnimalAddition(mainController.proposedObject_.getObjectLocation());
                }
                else
                {
                    mainController.confirmMove();
                }
            }
            SCMainController.sharedMainController().removeAttributeWindow(false);
        }
    }
    public void hideTopHud(bool shouldHideStatsPanel = false)
    {
    }
    public void openStoragePanel(kGStorageType storageType, bool playeSound = false)
    {
        SCPopUpManager puManager = SCGameState.sharedGameState().getPopUpManager();
        // Nothing opens when the popup manager refuses another popup.
        if (puManager.canAdd())
        {
            SCStoragePopUp storagePopUp = SCStoragePopUp.Instance.getInstance(storageType, playeSound);
            puManager.addAndShowPopUp(storagePopUp);
            // The storage list is reloaded and scrolled to its start each time the panel opens.
            storagePopUp.scroller.ReloadData();
            storagePopUp.scroller._container.anchoredPosition3D = Vector3.zero;
            SCTutorialManager t_manger = SCGameState.sharedGameState().getTutorialManager();
            // The barn/silo sale tutorial step plays the first time storage opens and is skipped
            // once marked done.
            if(!t_manger.isDone(kTutorialStep.kTutorialBarnSiloItemSaleNote))
            {
                t_manger.playTutorial(kTutorialStep.kTutorialBarnSiloItemSaleNote);
            }
        }
    }
    public void openStorageFullPanel(kGStorageType storageType)
    {
        SCStorageFullPopUpLayer storageFullPopUpLayer = SCStorageFullPopUpLayer.Instance.getInstance(storageType);
        SCPopUpManager puManager = SCGameState.sharedGameState().getPopUpManager();
        if (puManager.canAdd())
        {
            puManager.addAndShowPopUp(storageFullPopUpLayer);
        }
    }
    /// <summary>
    /// Rebuilds every HUD label from the current user. The XP label reads like "40/120", or just
    /// "40" at max level, and the bar uses the same values as updateXpProgressBarWithEffect.
    /// </summary>
    public void updatePlayerHud(float dt = 0f)
    {
        SCUser user = SCGameState.sharedGameState().getUser();
        long totalXp = SCLevelManager.sharedSCLevelManager().getRequiredXpsForLevel(user.getLevel());
        bool maxLevelReached = !SCLevelManager.sharedSCLevelManager().isLevelExist(user.getLevel() + 1);
        string currentLevel = user.getLevel().ToString();
        string currentCoins = user.getCoins().ToString();
        string currentBucks = user.getBucks().ToString();
        // Clamped here as well, so the label never shows a zero requirement.
        if (totalXp < 1) totalXp = 1;
        string currentExp = user.getExperience() + (maxLevelReached ? "" : "/" + totalXp);
        string coins_str = currentCoins.ToString();
        string bucks_str = currentBucks.ToString();
        updateCoins(coins_str);
        updateGems(bucks_str);

        levelLabel.text = currentLevel.ToString();
        experienceLabel.text = currentExp.ToString();
        updateXpProgressBar(user.getExperience(), (maxLevelReached ? user.getExperience() : totalXp));
    }
    public void updateCoins(string coinStr)
    {
        coinsCountLabel.text = coinStr.ToString();
    }
    public void updateGems(string gemsStr)
    {
        gemsCountLabel.text = gemsStr.ToString();
    }
    
    public void CheckAndShowMatch3()
    {
        // Match three unlocks at level 8. The menu timer is enabled and the placeholder is swapped
        // for the real holder.
        if (SCGameState.sharedGameState().getUser().getLevel() >= 8)
        {
            matchThreeMenuItem_.GetComponent<SCSimpleTimer>().enabled = true;
            MatchthreeDummy.SetActive(false);
            MatchThreeHolder.SetActive(true);
        }
    }
    public void CheckAndShowSubsciptionOffer()
    {
        // The button shows from level 10, but a stored purchase flag of 1 always hides it, even
        // above level 10.
        if (SCGameState.sharedGameState().getUser().getLevel() >= 10)
        {
            SubsciptionHolder.SetActive(true);
        }
        if (PlayerPrefs.GetInt("SubscriptionPurchased", 0) == 1)
        {
            SubsciptionHolder.SetActive(false);
        }
    }
    public void hideMatch3(bool isWin)
    {
        // A purchased subscription grants its reward and restarts its timer label after a
        // match-three round.
        if(PlayerPrefs.GetInt("SubscriptionPurchased", 0) == 1)
        {
            SubscriptionOfferHandler.getInstance().RewardSubScriptionOnFocus();
            SubscriptionOfferHandler.getInstance().StartCoroutine(SubscriptionOfferHandler.getInstance().updateMultiPackTimerLabel());
        }
        // The offer buttons are re-evaluated, play mode is cleared and the cooldown restarts
        // before the win or loss outcome is handled.
        checkAndShowAllPopups();
        SCGameQuit.sharedInstance.PlayingMatchThree = false;
        StartCoroutine(ResetMatch3Timer());
        if (isWin)
        {
            // A win marks a popup as showing and updates touch handling before showing the reward
            // popup. The claim button later clears both.
            SCGameState.sharedGameState().getPopUpManager().setIsShowingPopup(true);
            SCGameState.sharedGameState().getPopUpManager().setTouchStatus();
            MatchThreeRewardPopUp.SetActive(true);
        }
        else
        {
            StartCoroutine(ShowChristmasOffer());
        }
    }
    public void ClaimButtonPressed()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();
        MatchThreeRewardPopUp.SetActive(false);
        StartCoroutine(ClaimButton_Cort());
    }
    public IEnumerator ClaimButton_Cort()
    {
        
        Dictionary<string, long> RewardItems = new Dictionary<string, long>();
        // The stored level is 1-based with a default of 1, so it is turned into a 0-based index
        // here. A stored 3 reads rewards entry 2.
        int level = PlayerPrefs.GetInt("Match3Level", 1) - 1;
        // Past the last season entry nothing is granted. The popup and touch flags are reset and
        // the coroutine ends.
        if (level >= Season1Rewards.Length)
        {
            SCGameState.sharedGameState().getPopUpManager().setIsShowingPopup(false);
            SCGameState.sharedGameState().getPopUpManager().setTouchStatus();
            SCGameQuit.sharedInstance.PlayingMatchThree = false;
            yield break;
        }
        // The stored level advances before rewards are handed out. A stored 3 becomes 4.
        int nextLevel = PlayerPrefs.GetInt("Match3Level", 1);
        nextLevel++;
        PlayerPrefs.SetInt("Match3Level", nextLevel);
        PlayerPrefs.Save();
        for (int i = 0; i < Season1Rewards[level].rewards.Length; i++)
        {
            // Rewards arrive one per second. Items go to central storage, while coins and gems go
            // through the logged currency update with a bezier burst from this layer's position.
            yield return new WaitForSeconds(1f);
            if (Season1Rewards[level].rewards[i].Rewards == VideoRewards.ITEMS)
            {
                SCCentralStorageWrapper.sharedStorageWrapper().addItem(Season1Rewards[level].rewards[i].Desc, Season1Rewards[level].rewards[i].count, new Vector2(0, 0), true, 1.5f);
            }
            else if (Season1Rewards[level].rewards[i].Rewards == VideoRewards.COINS)
            {
                SCMainController.sharedMainController().updateAndLogCurrency("", Season1Rewards[level].rewards[i].count, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "MatchThreeRewardCoins", "");
                SCBezierEffectControlLayer bezierObj = new GameObject().AddComponent(typeof(SCBezierEffectControlLayer)) as SCBezierEffectControlLayer;
                bezierObj.createBezierStars(this.gameObject.transform.position, Season1Rewards[level].rewards[i].count, kBezierEffectType.kBezierEffectTypeCoin, @"Common/coin_icon");
                RewardItems.Add(kGPremiumItemType.kItemCoin.ToString(), Season1Rewards[level].rewards[i].count);
            }
            else if (Season1Rewards[level].rewards[i].Rewards == VideoRewards.GEMS)
            {
                SCMainController.sharedMainController().updateAndLogCurrency("", Season1Rewards[level].rewards[i].count, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "MatchThreeRewardGems", "");
                SCBezierEffectControlLayer bezierObj = new GameObject().AddComponent(typeof(SCBezierEffectControlLayer)) as SCBezierEffectControlLayer;
                bezierObj.createBezierStars(this.gameObject.transform.position, Season1Rewards[level].rewards[i].count, kBezierEffectType.kBezierEffectTypeBuck, @"Common/gem_icon");
                RewardItems.Add(kGPremiumItemType.kItemGem.ToString(), Season1Rewards[level].rewards[i].count);
            }
            // Popup and touch state are released after each reward, not only after the last.
            SCGameState.sharedGameState().getPopUpManager().setIsShowingPopup(false);
            SCGameState.sharedGameState().getPopUpManager().setTouchStatus();
        }
        // Logged as the stored level minus one, which after the increment is the level just
        // claimed. A stored 4 logs 3.
        RewardItems.Add("Match Three Level", PlayerPrefs.GetInt("Match3Level", 1) - 1);
        if (Constants.IsAndroidDevice())
        {
            GameOfWhales.Converting(RewardItems, "Match Three Reward PopUp");
        }
        CustomLogs.instance.logEvent(RewardItems, "Match Three Reward PopUp");
        SCGameQuit.sharedInstance.PlayingMatchThree = false;
        StartCoroutine(ShowChristmasOffer());
    }
    public IEnumerator ShowChristmasOffer()
    {
        // Shows only when the bundle has loaded and is enabled. The stored counter goes up on
        // every qualifying call, and the popup appears when it is a multiple of 3 before the
        // increment: counts 0, 3, 6 show it, while 1, 2, 4 and 5 do not.
        if (OfferBundleScript.getInstance().OfferLoaded)
        {
            if (OfferBundleScript.getInstance().Data.Offer.isEnabled)
            {
                if ((PlayerPrefs.GetInt(Constants.CHRISTMAS_OFFER_COUNT, 0) % 3) == 0)
                {
                    SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(OfferBundleScript.getInstance());
                }
                PlayerPrefs.SetInt(Constants.CHRISTMAS_OFFER_COUNT, (PlayerPrefs.GetInt(Constants.CHRISTMAS_OFFER_COUNT, 0) + 1));
            }
        }
        yield return new WaitForEndOfFrame();
    }
    IEnumerator ResetMatch3Timer()
    {
        // Set Last date played to prevent users from Date Changing
        long currentServerTime = VGGameLoader.sharedInstance().getServerTime();
        // The server time, not the device clock, is stored as a zero-padded 16-digit string, such
        // as 0000001700000000.
        PlayerPrefs.SetString("LastMatchThreePlayedTime", currentServerTime.ToString("D16"));
        yield return new WaitForSeconds(1f);
        // After one second the remaining cooldown is reset to the full interval and saved before
        // the menu timer's countdown is started.
        PlayerPrefs.SetFloat("Match3TimeRemaining", Constants.MATCH_THREE_TIME_INTERVAL);
        PlayerPrefs.Save();
        matchThreeMenuItem_.GetComponent<SCSimpleTimer>().StartCoundownTimer();
    }

    public void ShowMatchTreeScene()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();
        // Uses the same level-8 gate as CheckAndShowMatch3. Below it, a bubble label appears 50
        // units to the left of the match-three button.
        if (SCGameState.sharedGameState().getUser().getLevel() >= 8)
        {
            SCMainController.sharedMainController().ShowMatchTree();
            MatchthreeDummy.SetActive(false);
            MatchThreeHolder.SetActive(true);
        }
        else
        {
            SCMainController.sharedMainController().addBubbleLabel("Unlocks at Level 8", new Vector3(matchThreeMenuItem_.transform.position.x - 50, matchThreeMenuItem_.transform.position.y, matchThreeMenuItem_.transform.position.z), 50, 350, false, new Color());
        }
    }

    public void openShop(kGShopsCategoryType selectedTab, string scrollItemKey = "")
    {
        // kGNoShop means the shop's last selected tab. If no shop has been built yet, the call
        // returns without doing anything.
        if (selectedTab == kGShopsCategoryType.kGNoShop)
        {
            if (!shopLayer)
                return;
            selectedTab = shopLayer.getSelectedTab();
        }
        // An open shop only switches tabs. A closed one is created with the tab or re-shown with
        // it selected.
        if (isShopOpened)
        {
            SC.Log("ACCESSING SHOP LAYER FROM OPEN SHOP IF (ISSHOPOPENED)!");
            shopLayer.setTabSelected(selectedTab);
        }
        else
        {
            isShopOpened = true;
            if (!shopLayer)
            {
                SC.Log("ALLOCATING NEW SHOP REFERENCE HERE IN OPEN SHOP!");
                shopLayer = SCShopScene.Instance.getInstance(selectedTab);
            }
            else
            {
                shopLayer.setTabSelected(selectedTab);
                shopLayer.showShopPanel(true, true, true);
            }
            hideTopHud();
        }
        // An empty key skips scrolling. Otherwise the shop scrolls to that item after opening.
        if (!scrollItemKey.Equals(""))
        {
            SC.Log("ACCESSING SHOP LAYER FROM OPEN SHOP IF (SCROLLITMEKEY IS NOT EMPTY)!");
            shopLayer.scrollToSpecificItem(scrollItemKey);
        }
    }
    /// <summary>
    /// Show and Hide assume informationBox_ has been created. showInformationBox always builds it
    /// before calling Show.
    /// </summary>
    public void Show()
    {
        informationBox_.boxBG.gameObject.SetActive(true);
    }
    public void Hide()
    {
        informationBox_.boxBG.gameObject.SetActive(false);
    }
    public void openSettingsLayer()
    {
        // JSON data is loaded on demand before the settings popup is built.
        if (!SCJsonManager.sharedSCJsonManager().isDataPopulated())
        {
            SCJsonManager.sharedSCJsonManager().loadDataFromJson();
        }
        SCPopUpManager popUpManager = SCGameState.sharedGameState().getPopUpManager();
        // canAdd is checked before building the settings popup and again before adding it. The tap
        // sound plays in every case.
        if (popUpManager.canAdd())
        {
            SCSettingLayer loSettingsPopup = SCSettingLayer.sharedSettingsPopup(false);
            if (popUpManager.canAdd())
            {
                popUpManager.addAndShowPopUp(loSettingsPopup);
                SCMainController.sharedMainController().removeAttributeWindow(false);
            }
        }
        SoundManager.sharedSoundManager().playButtonTapMusic();
    }
    public void showNotificationIcons()
    {
    }

    public void checkAndShowNewsPanelBtn()
    {
    }

    public void checkAndShowTicketsButton()
    {
        // Ticket buttons show only after the train-order tutorial is done and never while visiting
        // a neighbor.
        bool trainDone = SCGameState.sharedGameState().getTutorialManager().isDone(kTutorialStep.kTutorialTrainOrderDone);
        bool isTicketVisible = (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor) ? false : true;
        if (!trainDone)
        {
            isTicketVisible = false;
        }
        ticketButton_.SetActive(isTicketVisible);
        ticketsButtonSp.SetActive(isTicketVisible);
    }

    public void hideTrainTrophie()
    {
        trainTrophieSprite_.SetActive(false);
    }

    public void showTrainTrophie()
    {
        trainTrophieSprite_.SetActive(true);
    }

    /// <summary>
    /// Collecting train points plays the tap sound and hides the trophy sprite.
    /// </summary>
    public void trainPointsCallback()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();
        hideTrainTrophie();
    }
    public GameObject MatchthreeDummy;
    public GameObject MatchThreeHolder;
    public GameObject SubsciptionHolder;
    #region Offers
    public GameObject OfferIndicator;
    public GameObject CoinOfferIndicator;
    public GameObject GemOfferIndicator;
    public Text OfferITextndicator;
    public Text CoinOfferIndicatorText;
    public Text GemOfferIndicatorText;
    /// <summary>
    /// Below level 4 the pack offers are hidden. From level 4 the starter pack is evaluated, which
    /// may lead on to the multiplier offer, along with the match-three button.
    /// </summary>
    public void checkAndShowAllPopups()
    {
        checkAndshowMultiplierStar();
        SCGameState.sharedGameState().getCustomOfferManager().checkAndPersistSalePackModel();
        if (SCGameState.sharedGameState().getUser().getLevel() >= 4)
        {
            checkAndShowStarterPackOffer();
            CheckAndShowMatch3();
        }
        else
        {
            hidePackOffer();
            hideMultiplierOffer();
            hideStarterPackOffer();
        }
    }
    bool isDelayed = false;
    /// <summary>
    /// A null manager counts as not showing. When shown, the label is primed with the remaining
    /// time and any earlier countdown is stopped before a new one starts, so only one runs.
    /// </summary>
    public void checkAndShowMultiplierOffer()
    {
        SCMultiplierPkgManager pkgManager = SCGameState.sharedGameState().getMultiplicationOfferManager();
        bool shouldShow = false;
        if (pkgManager != null)
        {
            shouldShow = pkgManager.shoulShowdMultiOfferPack();
        }

        if (shouldShow)
        {
            remainingTimeSP_ = pkgManager.getPackageRemainingTime();
            multiPackTimeLbl_.text = SCUtil.getDigitalFormattedTime(remainingTimeSP_);
            multiPackMenuItem_.SetActive(true);
            if (updateSMultiPackTimerLabelCoroutine != null)
            {
                StopCoroutine(updateSMultiPackTimerLabelCoroutine);
            }
            updateSMultiPackTimerLabelCoroutine = StartCoroutine(updateMultiPackTimerLabel());
        }
        else
        {
            hideMultiplierOffer();
        }
    }
    /// <summary>
    /// When the starter pack is not shown, the multi-pack model is persisted and hiding the starter
    /// pack can fall through to the multiplier offer.
    /// </summary>
    public void checkAndShowStarterPackOffer()
    {
        SCStarterPackManager pkgManager = SCGameState.sharedGameState().getStarterPackManager();
        pkgManager.checkAndPersistStarterPackModel(3, 4);
        // Uses the same pattern as the multiplier offer: set the shared remaining time, prime the
        // label, then restart the one-second countdown.
        if (pkgManager != null && pkgManager.shouldShowStarterPack())
        {
            remainingTimeSP_ = pkgManager.getPackageRemainingTime();
            starterPackTimeLbl_.text = SCUtil.getDigitalFormattedTime(remainingTimeSP_);
            starterPackMenuItem_.SetActive(true);
            if (updateStarterPackTimerLabelCoroutine != null)
            {
                StopCoroutine(updateStarterPackTimerLabelCoroutine);
            }
            updateStarterPackTimerLabelCoroutine = StartCoroutine(updateStarterPackTimerLabel());
        }
        else
        {
            SCGameState.sharedGameState().getMultiplicationOfferManager().checkAndPersistMultiPackModel();
            hideStarterPackOffer();
        }
    }
    IEnumerator updateStarterPackTimerLabel()
    {
        // Counts the shared field down by one each second. Starting at 3, the label reads 2, 1,
        // then 0 over about 3 seconds, and then the offer is re-checked, which either restarts or
        // hides it.
        while (remainingTimeSP_ > 0)
        {
            remainingTimeSP_--;
            starterPackTimeLbl_.text = SCUtil.getDigitalFormattedTime(remainingTimeSP_);
            yield return new WaitForSeconds((float)1);
        }

        checkAndShowStarterPackOffer();
    }

    IEnumerator updateMultiPackTimerLabel()
    {
        // Mirrors the starter pack countdown. On reaching zero it calls
        // checkAndShowMultiplierOffer, which hides the button once the manager says it should no
        // longer show.
        while (remainingTimeSP_ > 0)
        {
            remainingTimeSP_--;
            multiPackTimeLbl_.text = SCUtil.getDigitalFormattedTime(remainingTimeSP_);
            yield return new WaitForSeconds((float)1);
        }

        checkAndShowMultiplierOffer();
    }
    public void checkAndShowPackOffer()
    {
    }
    public void updateMultiplierPackTimerLabel(float dt)
    {
    }
    public void updateOfferPackTimerLabel(float dt)
    {
    }
    public void hideStarterPackOffer()
    {
        // The countdown is stopped along with the button. While the offer-pack status is still
        // unset at -1, the multiplier offer is evaluated next.
        starterPackMenuItem_.SetActive(false);
        if (updateStarterPackTimerLabelCoroutine != null)
        {
            StopCoroutine(updateStarterPackTimerLabelCoroutine);
        }
        if (ELUserDefaults.sharedInstance().getIntValue(Constants.OFFER_PACK_KEY_STATUS, -1) == -1)
        {
            checkAndShowMultiplierOffer();
        }
    }
    public void hideMultiplierOffer()
    {
        multiPackMenuItem_.SetActive(false);
        if (updateSMultiPackTimerLabelCoroutine != null)
        {
            StopCoroutine(updateSMultiPackTimerLabelCoroutine);
        }
    }
    public void hidePackOffer()
    {
    }
    public void newsPanelBtnClicked()
    {
        // Closes the shop, makes sure JSON data is loaded, then opens the custom offer popup if
        // the popup manager allows one.
        closeShopIfOpen();
        if (!SCJsonManager.sharedSCJsonManager().isDataPopulated())
        {
            SCJsonManager.sharedSCJsonManager().loadDataFromJson();
        }
        SCPopUpManager puManager = SCGameState.sharedGameState().getPopUpManager();
        if (puManager.canAdd())
        {
            SCCustomOfferLayer loCustomOfferPopUp = SCCustomOfferLayer.getInstance();
            puManager.addAndShowPopUp(loCustomOfferPopUp);
        }
        SoundManager.sharedSoundManager().playButtonTapMusic();
        SCMainController.sharedMainController().removeAttributeWindow(false);
    }

    #endregion


    public void StarterPackHandler(int gems_, int coins_)
    {
        StartCoroutine(ShowStarterPackRewardAnim(gems_, coins_));
    }
    /// <summary>
    /// Gems burst from the offer bundle's position first, and the coins follow 2 seconds later.
    /// </summary>
    public IEnumerator ShowStarterPackRewardAnim(int gems_, int coins_)
    {
        SCBezierEffectControlLayer bezierObjGem = new GameObject().AddComponent(typeof(SCBezierEffectControlLayer)) as SCBezierEffectControlLayer;
        bezierObjGem.createBezierStars(OfferBundleScript.getInstance().gameObject.transform.position, gems_, kBezierEffectType.kBezierEffectTypeBuck, @"Common/gem_icon");
        yield return new WaitForSeconds(2f);
        SCBezierEffectControlLayer bezierObjCoin = new GameObject().AddComponent(typeof(SCBezierEffectControlLayer)) as SCBezierEffectControlLayer;
        bezierObjCoin.createBezierStars(OfferBundleScript.getInstance().gameObject.transform.position, coins_, kBezierEffectType.kBezierEffectTypeCoin, @"Common/coin_icon");
    }
}
