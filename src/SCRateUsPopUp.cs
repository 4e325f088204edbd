using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to rate the game: rating opens the game's store page, feedback opens a mail to
/// the feedback address, and later just closes.
/// </summary>
public class SCRateUsPopUp : SCBasePopUp
{
    public static SCRateUsPopUp sharedInstance;

    [SerializeField]
    private Text titleLabel_;
    [SerializeField]
    private Text descLabel_;
    [SerializeField]
    private Text rateButtonLabel_;
    [SerializeField]
    private Text feedbackButtonLabel_;
    [SerializeField]
    private Text laterButtonLabel_;

    void Awake()
    {
        sharedInstance = this;
    }

    /// <summary>
    /// The texts are set each time the popup slides in, so they follow a language change.
    /// </summary>
    public override void PopupAnimation()
    {
        titleLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("RATE_US_TITLE");
        descLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("RATE_US_DESC");
        rateButtonLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("RATE_NOW");
        feedbackButtonLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("RATE_US_FEEDBACK");
        laterButtonLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("RATE_LATER");
        base.PopupAnimation();
    }

    public void rateButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
        AdsUtility.openRateApp();
    }

    public void feedbackButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
        AdsUtility.sendFeedbackEmail(SCGameConstants.sharedGameConstants(true).getFeedBackEmailAddress());
    }

    public void laterButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playCancelEffect();
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
    }
}
