/*
 * Shows a visiting NPC's trade offer and turns the player's button choice into a trade call on the
 * visitor's walk object. getInstance works on the instance stored by Awake. It attaches the walk
 * object, localizes the button labels, shows the raccoon figure matching the given name and fills
 * in the offer from the visitor model. The yes, no and wait buttons and touch end or cancel close
 * the popup through callSetDone, except when an accepted trade fails.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SCVisitorLayer : SCBasePopUp
{
    private static SCVisitorLayer  instance;
	private bool setDoneCalled = false;

    [SerializeField]
    private GameObject racoonEmily_;
    [SerializeField]
    private GameObject racoonSmantha;
    [SerializeField]
    private GameObject racoonNick;
    [SerializeField]
    private GameObject racoonCarlos;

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
    private Text noButtonlbl_;
    [SerializeField]
    private Text yesButtonlbl_;
    [SerializeField]
    private Text waitButtonlbl_;

    private SCNpcVisitorUI walkObject_;

    [SerializeField]
    private Image strikeThroughSprite_;
    [SerializeField]
    private Text discountedPricelbl_;

    /// <summary>
    /// setRacoon compares the name against these exact strings; any other name leaves all four
    /// figures hidden.
    /// </summary>
    public const string NickNpc = "Nick";
    public const string EmilyNpc = "Emily";
    public const string SmanthaNpc = "Samantha";
    public const string CarlosNpc = "Carlos";

    #region cocos2d methods
    void Awake()
    {
        instance = this;
    }


    #endregion

    #region local methods
    /// <summary>
    /// Configures and returns the single stored instance; Awake must have run first because the
    /// static instance's fields are used directly.
    /// </summary>
    public static SCVisitorLayer getInstance(SCNpcVisitorUI walkObject, string path, string ccbiName)
    {
        instance.walkObject_ = walkObject;
        instance.noButtonlbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_VISITOR_NO_BUTTON_TEXT);
        instance.yesButtonlbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_VISITOR_YES_BUTTON_TEXT);
        instance.waitButtonlbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_VISITOR_WAIT_BUTTON_TEXT);
        instance.setRacoon(ccbiName);
        instance.renderUI();

        return instance;
    }

    /// <summary>
    /// Casts the walk object's model and its VG object to the visitor types. The status line
    /// formats the stored count of the requested item into the localized template, and both product
    /// images load the same thumbnail.
    /// </summary>
    private void renderUI()
    {
		SCNpcVisitorModel visitor_ = (SCNpcVisitorModel)walkObject_.modelObject_;
		SCVGNpcVisitor vgVisitor_ = (SCVGNpcVisitor)visitor_.getVGObject();
        dialoglbl_.text = vgVisitor_.getDialogText();

        quantitylbl_.text = "" + visitor_.getQuantity();
        pricelbl_.text = "" + visitor_.getcoinRewarded();
        string itemId_ = visitor_.getItemId();
		int itemStoredCount_ = SCCentralStorageWrapper.sharedStorageWrapper(true).getCountForKey(itemId_);
        string statusLblStr_ = String.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_VISITOR_STATUS_LABEL), itemStoredCount_);
        statuslbl_.text = statusLblStr_;
        string thumbnailfilePath = SCUtil.getThumnailImagePath(itemId_);

        productSP1_.sprite = SCUtil.LoadSprite(thumbnailfilePath);	
        productSP2_.sprite = SCUtil.LoadSprite(thumbnailfilePath);
    }


    public void resetAllRacoons()
    {
        racoonNick.SetActive(false);
        racoonEmily_.SetActive(false);
        racoonSmantha.SetActive(false);
        racoonCarlos.SetActive(false);
    }

    public  void setRacoon(string ccbiName)
    {
        // All figures are hidden first, so only the matching one, if any, stays visible.
        resetAllRacoons();
        if (ccbiName == NickNpc)
        {
            racoonNick.SetActive(true);
        }
        else if (ccbiName == EmilyNpc)
        {
            racoonEmily_.SetActive(true);
        }
        else if (ccbiName == SmanthaNpc)
        {
            racoonSmantha.SetActive(true);
        }
        else if (ccbiName == CarlosNpc)
        {
            racoonCarlos.SetActive(true);
        }
    }
    #endregion

    #region delegate methods
    public void callSetDone()
    {
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
    }

    public void noButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        // The implicit bool check skips the decline call when no walk object is set; the popup
        // closes either way.
        if (walkObject_)
        {
            walkObject_.tradeDecline();

        }
        callSetDone();
    }

    public void yesButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();

        if (walkObject_)
        {
            // When tradeAccept returns false, the next popup is removed and this one stays open.
            // Otherwise, or when there is no walk object, the popup closes.
            if (!walkObject_.tradeAccept())
            {
                
                SCGameState.sharedGameState(true).getPopUpManager().removeNextPopUp();
                return;
                
            }
        }
        callSetDone();
    }

    public void waitButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        callSetDone();
    }

    public void ccTouchEnded()
    {
        callSetDone();
    }
    public void ccTouchCancelled()
    {
        callSetDone();
    }
    #endregion
};
