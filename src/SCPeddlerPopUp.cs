using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Pop-up for the travelling trader's offer: buy with coins, wait, open a special order, or decline
/// with a second tap to confirm.
/// </summary>
public class SCPeddlerPopUp : SCLayer
{
    private static SCPeddlerPopUp instance;
	private bool setDoneCalled = false;
	private int offerRemainingTime;

    private bool dontNeedConfirmation_;

    [SerializeField]
    private GameObject racoon_;
    [SerializeField]
    private Text pricelbl_;
    [SerializeField]
    private Image productSP1_;
    [SerializeField]
    private Image productSP2_;
    [SerializeField]
    private Text statuslbl_;
    [SerializeField]
    private Text dialoglbl_;
    [SerializeField]
    private Text quantitylbl_;
    [SerializeField]
    private Text buyButtonlbl_;
    [SerializeField]
    private Text specialButtonlbl_;
    [SerializeField]
    private Text waitButtonlbl_;
    [SerializeField]
    private Text tutorialDialoglbl_;
    [SerializeField]
    private Text timerLbl_;

    protected SCNpcVisitorUI walkObject_;

    [SerializeField]
    private Image strikeThroughSprite_;
    [SerializeField]
    private Text discountedPricelbl_;

    protected SCWalkAnimationUI walkAnimation = null;

    [SerializeField]
    private Button specialButton_;

    [SerializeField]
    private Button noNeedButton_;

    [SerializeField]
    private GameObject tutorialNode_;

    [SerializeField]
    private GameObject rootNode_;

    [SerializeField]
    private GameObject buttonsNode_;

    #region cocos2d methods
    void Awake()
    {
        instance = this;
    }

    #endregion

    #region local methods
    /// <summary>
    /// Returns the instance set in Awake, so it can only be called after this object has been
    /// awakened; labels and the offer are refreshed on every call.
    /// </summary>
    public static SCPeddlerPopUp getInstance()
    {
        instance.renderUI();

        instance.buyButtonlbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("ITEM_SALE_BUY_BUTTON_TEXT");
        instance.waitButtonlbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("RATE_LATER");
        instance.dialoglbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDLER_DAILOG_TEXT);
        instance.tutorialDialoglbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDDLER_INTRO_TEXT);

        // The reskin swaps in its own intro text, replacing the one set just above.
        if (VGGameConfig.sharedInstance().isGreenAcresReskin())
        {
            instance.tutorialDialoglbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDDLER_INTRO);
        }

        instance.setOrderWithDataAndType();
        
        return instance;
    }

    /// <summary>
    /// Rebuilds the pop-up from the current trader model; a normal offer shows the special-order
    /// button and a countdown, a special order shows the "no need" button and no timer.
    /// </summary>
    public  void setOrderWithDataAndType()
    {
		SCPeddlerManager manager = SCPeddlerManager.getInstance();
		SCPeddlerUI peddlerUI_ = manager.getPeddler();
		walkAnimation = peddlerUI_.GetComponent<SCWalkAnimationUI>();
		walkAnimation.changeState("Idle1");
		walkAnimation.addIdleAnimation("Idle1");
		walkAnimation.enableRandomIdleAnimPlay(true);
		SCPeddlerModel peddlerModel_ = manager.getPeddlerModel();
        if (!peddlerModel_.getIsSpecialOrder())
        {
            specialButton_.enabled = true;
            noNeedButton_.enabled = false;
            specialButtonlbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDLER_SPECIAL_ORDER);
            // A new enumerator is passed here, not the running one, so a countdown started by an
            // earlier call is not stopped by this line.
            StopCoroutine(offerTimeUpdate(1.0f, false));
            // A missing stay-time key falls back to -1, which moves the expiry one second before
            // arrival.
            float timerFactor = SCUtil.getGameConstants().getPeddlerConstants().getIntValueForKey(Constants.STRING_KEY_PEDDLER_STAY_TIME, -1);
			// Expiry is arrival time plus the configured stay time, compared with server time;
			// e.g. arrival 1000, stay 3600, server 4000 leaves 600 seconds.
			offerRemainingTime = (int)(peddlerModel_.getArrivalTime());
			long offerExpiryTimestmap = offerRemainingTime + (int)timerFactor;
			long serverTime = VGGameLoader.sharedInstance().getServerTime();
            offerRemainingTime = (int)(offerExpiryTimestmap - serverTime);

            // A zero or negative remainder means the offer has run out, so the timer label is
            // hidden.
            if (offerRemainingTime > 0)
            {
                StartCoroutine(offerTimeUpdate(1.0f, true));
                timerLbl_.text = String.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDLER_TIMER_TEXT), SCUtil.getDigitalFormattedTime(offerRemainingTime));
                timerLbl_.enabled = true;
            }
            else
            {
                timerLbl_.text = "";
                timerLbl_.enabled = false;
            }
        }
        else
        {
            specialButton_.enabled = false;
            noNeedButton_.enabled = true;
            specialButtonlbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDLER_NO_NEED);
            timerLbl_.enabled = false;
            dialoglbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDLER_DAILOG_TEXT3);
        }

        quantitylbl_.text = "" + peddlerModel_.getQuantity();
        pricelbl_.text = "" + peddlerModel_.getPrice();
		string thumbnailfilePath = SCUtil.getThumnailImagePath(peddlerModel_.getItemId());
        // An empty path means there is no thumbnail, and the current sprites are kept.
        if (thumbnailfilePath != "")
        {
            productSP1_.sprite = Resources.Load<Sprite>(thumbnailfilePath);
            productSP2_.sprite = Resources.Load<Sprite>(thumbnailfilePath);
        }

        int itemStoredCount = SCCentralStorageWrapper.sharedStorageWrapper(true).getCountForKey(peddlerModel_.getItemId());
        statuslbl_.text = String.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDLER_STATUS_TEXT),itemStoredCount);

        //Evaluating Tutorialstep here
		checkTutorialCompleted();
    }

    /// <summary>
    /// Marks the intro tutorial done the first time it is shown, so the tutorial node appears once
    /// and the normal offer and buttons appear from then on; returns whether it was already done
    /// before this call.
    /// </summary>
    public bool checkTutorialCompleted()
    {
		SCTutorialManager tutorialManager = SCGameState.sharedGameState(true).getTutorialManager();
		bool bTutorialCompl = tutorialManager.isDone(kTutorialStep.kTutorialPeddlerIntro);
        if (!bTutorialCompl)
        {
            tutorialManager.setDone(kTutorialStep.kTutorialPeddlerIntro);
        }
        tutorialNode_.SetActive(!bTutorialCompl);
        rootNode_.SetActive(bTutorialCompl);
        buttonsNode_.SetActive(bTutorialCompl);

        return bTutorialCompl;
    }

    /// <summary>
    /// Counts offerRemainingTime down once per delay and redraws the label; the loop depends only
    /// on flag, so it keeps running after the label is hidden.
    /// </summary>
    public System.Collections.IEnumerator offerTimeUpdate(float delay,bool flag)
    {
        while (flag) 
        {
            yield return new WaitForSeconds (delay);
            // Decrements before the test, so the label stays visible at zero and is hidden one
            // tick later.
            if (--offerRemainingTime < 0)
            {
                timerLbl_.enabled = false;
                StopCoroutine(offerTimeUpdate(1.0f, false));
            }
            else
            {
                string timeString = String.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDLER_TIMER_TEXT), SCUtil.getDigitalFormattedTime(offerRemainingTime));
                timerLbl_.text = timeString;
            }
        }
    }

    private void renderUI()
    {
    }
    
    #endregion

    #region delegate methods
    public void callSetDone()
    {
		SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
    }

    /// <summary>
    /// The first tap only changes the dialog to ask for confirmation; the second tap declines the
    /// trade and closes. The flag is cleared again, so a later decline asks again.
    /// </summary>
    public void noButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();

        if (!dontNeedConfirmation_)
        {
            dialoglbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_PEDLER_DAILOG_TEXT2);
            dontNeedConfirmation_ = true;

            return;
        }
        else
        {
            dontNeedConfirmation_ = false;

			SCPeddlerManager.getInstance().getPeddler().doTradeWithPeddler(sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeDecline, "");
            callSetDone();
        }
    }

    /// <summary>
    /// The purchase is charged with the gem amount the checker reports as used.
    /// </summary>
    public override void resourceNeededCallback(bool result, int gemUsed)
    {
		SCResourceChecker resourceChecker = new SCResourceChecker(this); 

        if (result)
        {
            performPurchaseAction(gemUsed, kGPremiumItemType.kItemGem, "PEDDLER_BUYNOW_GEMS");
        }

		// Always resumes posting, matching the stopPosting done in buyButtonPressed.
		SCGameState.sharedGameState(true).resumePosting();
    }
    public void yesButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        callSetDone();
    }

    public void waitButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        callSetDone();
    }

    /// <summary>
    /// Posting is paused while the purchase runs and is resumed whatever the outcome.
    /// </summary>
    public void buyButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
		SCPeddlerModel peddlerModel_ = SCPeddlerManager.getInstance().getPeddlerModel();

		SCGameState.sharedGameState(true).stopPosting();

		SCResourceChecker resourceChecker = new SCResourceChecker(this); 
        int price = peddlerModel_.getPrice();
        bool hasResources_ = false;

        kGPremiumItemType type_ = kGPremiumItemType.kItemCoin;

        // A price of zero or less never counts as affordable, so nothing is bought.
        if (price > 0)
        {
            hasResources_ = resourceChecker.canPurchaseItemWithPrice(price, type_, true, true);
        }

        if (hasResources_)
        {
            performPurchaseAction(price, type_, "PEDDLER_BUYNOW_COINS");
        }

		SCGameState.sharedGameState(true).resumePosting();
    }

    /// <summary>
    /// Currency is charged only after the items fit into storage; if checkAndAddItem fails, nothing
    /// is charged and the pop-up stays open.
    /// </summary>
    public bool performPurchaseAction(int price, kGPremiumItemType type, string actionPerformed)
    {
		SCPeddlerManager peddlerManager = SCPeddlerManager.getInstance();
		SCPeddlerModel peddlerModel_ = peddlerManager.getPeddlerModel();
		SCPeddlerUI peddlerUI_ = peddlerManager.getPeddler();
		bool retValue_ = SCCentralStorageWrapper.sharedStorageWrapper(true).checkAndAddItem(peddlerModel_.getItemId(), 
                                                                                peddlerModel_.getQuantity(),
                                                                                    peddlerUI_.transform.position,
                                                                                    true);
        if (retValue_)
        {
            bool isSpecialOrder_ = peddlerModel_.getIsSpecialOrder();
            SoundManager.sharedSoundManager(true).playPeddlerCollectEffect();
			SCMainController.sharedMainController(true).updateAndLogCurrency("", 
                                                                                price, 
                                                                                kGArithmaticOperationType.kGArithmaticSubtract, 
                                                                                type, 
                                                                                actionPerformed,
                                                                                "");

            SCControlLayer.sharedControlLayer(true).updatePlayerHud();
            peddlerUI_.doTradeWithPeddler(sc_kPeddlerOrderTradeType.sc_kPeddlerOrderTradeAccept);
            callSetDone();
        }

        return retValue_;
    }
    #endregion

    #region Special order

    /// <summary>
    /// The going flag is set only while this pop-up closes and is then cleared; the special-order
    /// pop-up is opened only when the manager allows a new pop-up.
    /// </summary>
    public void specialOrderButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
		SCPeddlerUI peddlerUI_ = SCPeddlerManager.getInstance().getPeddler();
        peddlerUI_.setIsPeddlerGoing(true);
        callSetDone();
        peddlerUI_.setIsPeddlerGoing(false);

        SCPopUpManager popUpMgr_ = SCGameState.sharedGameState(true).getPopUpManager();
        if (popUpMgr_.canAdd())
        {
			SCPeddlerSpecialOrderPopUp popUp_ = SCPeddlerSpecialOrderPopUp.getInstance();
            popUp_.init();
            popUpMgr_.addAndShowPopUp(popUp_);
        }
    }
	#endregion

    public sc_kObjectType getObjectType()
	{
		return sc_kObjectType.sc_kObjectTypePeddler;
	}
    public void ccTouchEnded()
    {
        callSetDone();
    }
    public void ccTouchCancelled()
    {
        callSetDone();
    }
}
