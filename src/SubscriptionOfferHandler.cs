/*
 * Runs the VIP subscription popup for two products, a mega offer and a daily-items subscription. A
 * purchase button records which product is in play in currentproduct, then passes the store ID to
 * SCInAppOverlay with this object as delegate. On success, the purchase is marked in PlayerPrefs,
 * the popup closes and a reward panel slides in; its claim button grants the coins and gems
 * configured for that product. Claiming the daily offer stores the server time and starts a
 * coroutine that counts down a day before the claim button works again. Start waits five seconds,
 * then checks level, connectivity and subscription state to choose which button to show.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class SubscriptionOfferHandler : SCBasePopUp, SCInAppOverlayDelegate
{

    /// <summary>
    /// Set only in Start, so calling getInstance before this object has started dereferences null.
    /// </summary>
    static SubscriptionOfferHandler instance;

    public GameObject SecondaryPopUp;
    /// <summary>
    /// The success and claim handlers branch on this value, so it must be set before either of them
    /// runs.
    /// </summary>
    private SubscriptionProduct currentproduct;
    public GameObject SubscriptionTab;
    public GameObject ClaimButton;
    public GameObject VipButton;
    public Text BECOME_VIP_TAG;
    public Text MEMBERSHIP_TAG;
    public Text MEGA_DESC_TAG;
    public Text SUB_DESC_TAG;
    public Text FREE_TRIAL;
    public Text BECOME_VIP_BUTTON_TAG;
    public Text Connect_Internet;
    public Text ClaimButtonText;
    public Text CongratsTitle;

    public GameObject RewardPopUp;
    public Text RewardText;

    public Text RemainingTime;

    public Text VIPMEMBER;

    /// <summary>
    /// Holds the last granted amounts; each reward method overwrites them before use.
    /// </summary>
    private int gems_;
    private int coins_;

    /// <summary>
    /// When false, the countdown coroutine recomputes its remaining time from the stored and
    /// current server times on its next tick, then sets this back to true.
    /// </summary>
    public bool gameFocus;

    // Use this for initialization
    void Start () {
        instance = this;
        StartCoroutine(CheckAndRewardSubScription());

    }

    public static SubscriptionOfferHandler getInstance()
    {
        // Labels are re-localized on every access, so a language change shows the next time
        // another script fetches the instance.
        instance.Update_PurchaseLabel();
        return instance;
    }

    /// <summary>
    /// Forms an endless loop with tweenback: slide the description up to 400 over 40 seconds, snap
    /// it to -100 instantly, and repeat.
    /// </summary>
    void TweenSubscriptionText()
    {
        LeanTween.moveLocalY(SUB_DESC_TAG.gameObject, 400, 40).setOnComplete(tweenback);
    }

    void tweenback()
    {
        LeanTween.moveLocalY(SUB_DESC_TAG.gameObject, -100, 0).setOnComplete(TweenSubscriptionText);
    }

    void Update_PurchaseLabel()
    {
        MEMBERSHIP_TAG.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.MEMBERSHIP_TAG);
        BECOME_VIP_TAG.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.BECOME_VIP_TAG);
        MEGA_DESC_TAG.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.MEGA_DESC_TAG);
        SUB_DESC_TAG.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.SUB_DESC_TAG);
        FREE_TRIAL.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.FREE_TRIAL);
        BECOME_VIP_BUTTON_TAG.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.BECOME_VIP_TAG);
        Connect_Internet.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.MATCH_THREE_INTERNET_POPUP);
        ClaimButtonText.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.LOCALIZE_KEY_ACHEIVEMENT_CLAIM);
        CongratsTitle.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.LOCALIZE_KEY_CONGRATULATIONS_TEXT);
        VIPMEMBER.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.VIP_MEMBER);

    }

    public void PurchaseMegaOffer()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();
        currentproduct = SubscriptionProduct.SubscriptionMegaOffer;
        
        SCInAppAndAdsLog.instance.LogInAppClicked("com.bag.farmvillegss.megaoffer1");
        SoundManager.sharedSoundManager().playButtonTapMusic();
        SCInAppOverlay.sharedInstance().buyItem("com.bag.farmvillegss.megaoffer1", this);
    }

    public void PurchaseSubOffer()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();
        currentproduct = SubscriptionProduct.SubscriptionOffer;

        SCInAppAndAdsLog.instance.LogInAppClicked("com.bag.farmvillegss.dailyitems");
        SoundManager.sharedSoundManager().playButtonTapMusic();
        SCInAppOverlay.sharedInstance().buyItem("com.bag.farmvillegss.dailyitems", this);
    }

    public void inAppPurchaseSuccessForIdentifier()
    {
        // The interface's purchase-success callback also routes here, so both entries share one
        // success path.
        inAppSuccessForIdentifier();
    }

    public void inAppSuccessForIdentifier()
    {
        // Written before the reward panel appears, so the purchase is recorded even if the player
        // never claims.
        PlayerPrefs.SetInt("SubscriptionPurchased", 1);
        VipButton.SetActive(false);
        VIPMEMBER.gameObject.SetActive(true);
        // The offer popup is closed first, and then the reward panel is shown over the game.
        OnCloseButton();

        if (currentproduct == SubscriptionProduct.SubscriptionMegaOffer)
            RewardMegaSubHandler();

        if(currentproduct == SubscriptionProduct.SubscriptionOffer)
            RewardSubHandler();

        
    }

    private void RewardMegaSubHandler()
    {
        // The HUD and touch input are turned off so the map cannot be panned under the panel;
        // ClaimButtonReward turns them back on.
        SCControlLayer.sharedControlLayer().showMainHud(false);
        FindObjectOfType<BitBenderGames.TouchInputController>().enabled = false;
        SCMainController.sharedMainController().hideAttributeWindow();

        RewardText.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.MEGA_VIP_TEXT);
        RewardPopUp.SetActive(true);
        // The panel starts 1000 units below the off-screen anchor and slides to the on-screen
        // anchor in 0.3 seconds.
        RewardPopUp.transform.position = SCMainController.sharedMainController().popupPositionOut.position - new Vector3(0, 1000, 0);
        LeanTween.move(RewardPopUp, SCMainController.sharedMainController().popupPositionIn.position, 0.3f);
        
    }

    private void RewardSubHandler()
    {
        SCControlLayer.sharedControlLayer().showMainHud(false);
        FindObjectOfType<BitBenderGames.TouchInputController>().enabled = false;
        SCMainController.sharedMainController().hideAttributeWindow();

        RewardText.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.VIP_TEXT);
        RewardPopUp.SetActive(true);
        RewardPopUp.transform.position = SCMainController.sharedMainController().popupPositionOut.position - new Vector3(0, 1000, 0);

        LeanTween.move(RewardPopUp, SCMainController.sharedMainController().popupPositionIn.position, 0.3f);
    }

    public void ClaimButtonReward()
    {
        // Grants the reward for currentproduct, then hides the panel and restores input. Input is
        // re-enabled on the MobileTouchCamera's object, whereas the handlers disabled the first
        // TouchInputController they found.
        if (currentproduct == SubscriptionProduct.SubscriptionMegaOffer)
            RewardMegaSub();

        if (currentproduct == SubscriptionProduct.SubscriptionOffer)
            RewardSubScription();

        RewardPopUp.SetActive(false);
        FindObjectOfType<BitBenderGames.MobileTouchCamera>().gameObject.GetComponent<BitBenderGames.TouchInputController>().enabled = true;
        SCControlLayer.sharedControlLayer().showMainHud(true);
    }


   public void RewardMegaSub()
   {
        SCUser userObject = SCGameState.sharedGameState().getUser();

        // The amounts are read from VGGameConfig at claim time, not at purchase time.
        coins_ = VGGameConfig.sharedInstance().GetSubsciption_MegaCoins();
        gems_ = VGGameConfig.sharedInstance().GetSubsciption_MegaGems();

        // The currency goes through the logged update and is also added to the user's
        // purchased-coin and purchased-bucks totals.
        SCMainController.sharedMainController().updateAndLogCurrency(String.Empty, coins_, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "MegaSubscription");
        SCMainController.sharedMainController().updateAndLogCurrency(String.Empty, gems_, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "MegaSubscription");
        userObject.updatePurchasedCoins(kGArithmaticOperationType.kGArithmaticAdd, coins_);
        userObject.updatePurchasedBucks(kGArithmaticOperationType.kGArithmaticAdd, gems_);

        SCControlLayer.sharedControlLayer().StarterPackHandler(gems_, coins_);
        PlayerPrefs.SetInt("Ads", 1);

        SCInAppOverlay.sharedInstance().setDelegateNil();

        // The analytics payload holds the coin and gem amounts plus the product ID with -1 as its
        // value. The conversion call is sent only on Android, and the custom log on every
        // platform.
        if(Constants.IsAndroidDevice())
            GameOfWhales.Converting(new Dictionary<string, long>() { { kGPremiumItemType.kItemCoin.ToString(), coins_ }, { kGPremiumItemType.kItemGem.ToString(), gems_ }, { "com.bag.farmvillegss.megaoffer1", -1 } }, "MegaSubSciptionPopUp");

        CustomLogs.instance.logEvent(new Dictionary<string, long>() { { kGPremiumItemType.kItemCoin.ToString(), coins_ }, { kGPremiumItemType.kItemGem.ToString(), gems_ }, { "com.bag.farmvillegss.megaoffer1", -1 } }, "MegaSubSciptionPopUp");
   }

    public void RewardSubScription() // On Claim Button Pressed After Reward
    {
        // Order matters: the claim time is saved and gameFocus cleared before the coroutine
        // starts, so its first tick reads the fresh time and counts a full day.
        ClaimButton.SetActive(true);
        SubscriptionTab.SetActive(false);
        long todaysTime = VGGameLoader.sharedInstance().getServerTime();
        // D16 zero-pads the value to 16 digits; the countdown reads it back with long.Parse.
        PlayerPrefs.SetString("LastClaimedTime", todaysTime.ToString("D16"));
        gameFocus = false;
        StartCoroutine(updateMultiPackTimerLabel());


        SCUser userObject = SCGameState.sharedGameState().getUser();

        coins_ = VGGameConfig.sharedInstance().GetSubsciption_Coins();
        gems_ = VGGameConfig.sharedInstance().GetSubsciption_Gems();

        SCMainController.sharedMainController().updateAndLogCurrency(String.Empty, coins_, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "MegaSubscription");
        SCMainController.sharedMainController().updateAndLogCurrency(String.Empty, gems_, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "MegaSubscription");
        userObject.updatePurchasedCoins(kGArithmaticOperationType.kGArithmaticAdd, coins_);
        userObject.updatePurchasedBucks(kGArithmaticOperationType.kGArithmaticAdd, gems_);

        SCControlLayer.sharedControlLayer().StarterPackHandler(gems_, coins_);
        PlayerPrefs.SetInt("Ads", 1);

        SCInAppOverlay.sharedInstance().setDelegateNil();

        if (Constants.IsAndroidDevice())
            GameOfWhales.Converting(new Dictionary<string, long>() { { kGPremiumItemType.kItemCoin.ToString(), coins_ }, { kGPremiumItemType.kItemGem.ToString(), gems_ }, { "com.bag.farmvillegss.dailyitems", -1 } }, "SubSciptionPopUp");

        CustomLogs.instance.logEvent(new Dictionary<string, long>() { { kGPremiumItemType.kItemCoin.ToString(), coins_ }, { kGPremiumItemType.kItemGem.ToString(), gems_ }, { "com.bag.farmvillegss.dailyitems", -1 } }, "SubSciptionPopUp");
    }

    public void OnCloseButton()
    {
        SoundManager.sharedSoundManager().playCancelEffect();
        // Removes whichever popup the manager holds as current, then hides the secondary panel.
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
        SecondaryPopUp.SetActive(false);
    }

    public void onVipButtonPressed()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();

        PopupGUI.transform.position = SCMainController.sharedMainController().popupPositionIn.position;
        // The secondary panel appears only after the main popup has finished sliding out, so the
        // two never overlap on screen.
        LeanTween.move(PopupGUI, SCMainController.sharedMainController().popupPositionOut.position - new Vector3(0, 1000, 0), 0.3f).setOnComplete(() =>
        {
            SecondaryPopUp.SetActive(true);

            SecondaryPopUp.transform.position = SCMainController.sharedMainController().popupPositionOut.position - new Vector3(0, 1000, 0);
            LeanTween.move(SecondaryPopUp, SCMainController.sharedMainController().popupPositionIn.position, 0.3f);
        }
        );
        
        TweenSubscriptionText();
    }

    public void GetNistTime()
    {
    }


    public IEnumerator updateMultiPackTimerLabel()
    {
        // Starts at 1 only so the loop is entered; the first pass with gameFocus false replaces
        // it.
        long remainingTimeSP_ = 1;

        while (remainingTimeSP_ > 0)
        {
            if (gameFocus == false)
            {
                gameFocus = true;
                // With no stored claim time, the current server time is stored, so the countdown
                // starts at a full day.
                if (!PlayerPrefs.HasKey("LastClaimedTime"))
                {
                    long _todaysTime = VGGameLoader.sharedInstance().getServerTime();
                    PlayerPrefs.SetString("LastClaimedTime", _todaysTime.ToString("D16"));
                }

                long _claimedTime = long.Parse(PlayerPrefs.GetString("LastClaimedTime", "0"));
                // Dividing by 86400 and multiplying by 24*60*60 cancel out, leaving the plain
                // difference of server times. Example: claimed at 1000 and now 4600 gives 3600, so
                // 82800 remain.
                double TimeDifference = (VGGameLoader.sharedInstance().getServerTime() - _claimedTime) / (double)(60 * 60 * 24) * 24 * 60 * 60;
                remainingTimeSP_ = (60 * 60 * 24) - (long)TimeDifference;
            }

            // Pre-decrement: in the example the label first shows 82799, and each one-second wait
            // lowers it by one more until it reaches 0.
            RemainingTime.text = SCUtil.getDigitalFormattedTime(--remainingTimeSP_);
            yield return new WaitForSeconds(1.0f);
        }

        // Once the day has passed, the claim button becomes usable and pulses between full and
        // 0.85 scale indefinitely.
        RemainingTime.text = "0:00:00";
        ClaimButton.GetComponent<Button>().interactable = true;
        LeanTween.scale(ClaimButton.gameObject, new Vector2(0.85f, 0.85f), 1).setLoopPingPong(-1);
    }


    IEnumerator CheckAndRewardSubScription()
    {
        // Waits five seconds before reading the user's level and purchase state.
        yield return new WaitForSeconds(5);

        if (SCGameState.sharedGameState().getUser().getLevel() >= 10) // Show and Unlock only when 10 level is acheived
        {
            // Online, an existing subscription hides the VIP button, shows the claim button and
            // starts the countdown. Offline, only expiry is checked, which clears the stored flag
            // and shows the VIP button again.
            if(SCUtil.GetIsInternetConnected())
            {
                if (InAppPurchaser.instance.CheckIfSubscriptionExist())
                {
                    VipButton.SetActive(false);
                    ClaimButton.SetActive(true);
                    gameFocus = false;
                    StartCoroutine(updateMultiPackTimerLabel());
                }
            }
            else
            {
                if (InAppPurchaser.instance.CheckIfSubscriptionExpired())
                {
                    PlayerPrefs.SetInt("SubscriptionPurchased", 0);
                    VipButton.SetActive(true);
                }
            }
        }
    }

    public void RewardSubScriptionOnFocus()
    {
        if (SCGameState.sharedGameState().getUser().getLevel() >= 10) // Show and Unlock only when 10 level is acheived
            gameFocus = false;
    }

    public void VipClaimPressed()
    {
        // Claiming reuses the purchase reward panel. The pulse stops, and the button stays
        // disabled until the next countdown ends. currentproduct is forced to the daily offer so
        // ClaimButtonReward grants that reward.
        LeanTween.cancel(ClaimButton.gameObject);
        currentproduct = SubscriptionProduct.SubscriptionOffer;
        ClaimButton.GetComponent<Button>().interactable = false;
        VIPMEMBER.gameObject.SetActive(false);
        RewardSubHandler();
    }

    public void inAppRestoreFailed()
    {
        
    }

    public void inAppRestoreSuccess()
    {
        
    }

    void SCInAppOverlayDelegate.inAppFailedForIdentifier()
    {
        inAppFailedForIdentifier();
    }

    /// <summary>
    /// Empty, so through the interface only inAppPurchaseSuccessForIdentifier leads to the reward
    /// flow.
    /// </summary>
    void SCInAppOverlayDelegate.inAppSuccessForIdentifier()
    {
      
    }

    void SCInAppOverlayDelegate.inAppPurchaseSuccessForIdentifier()
    {
        inAppSuccessForIdentifier();
    }

    void SCInAppOverlayDelegate.inAppSuccessForIdentifierBeforeForcePost()
    {
        
    }

    void inAppFailedForIdentifier()
    {
        
    }


    void OnApplicationPause(bool pauseStatus)
    {
        // False means the app has resumed; the countdown then resyncs with server time, because
        // time may have passed while paused.
        if (pauseStatus == false)
        {
            RewardSubScriptionOnFocus();
        }

    }
}
