using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Introduces the mole mine the first time the player taps it once it is unlocked; confirming
/// marks the introduction seen and opens the mining popup.
/// </summary>
public class SCMoleMineIntroPopUp : SCBasePopUp
{
    private static SCMoleMineIntroPopUp intro;

    [SerializeField]
    private Text titleLable_;
    [SerializeField]
    private Text descLabel_;
    [SerializeField]
    private Text confirmButtonLabel_;

    void Awake()
    {
        intro = this;
    }

    public static SCMoleMineIntroPopUp getInstance()
    {
        intro.titleLable_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("MOLE_MINE_INTRO_TITLE");
        intro.descLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("MOLE_MINE_INTRO_DESC");
        intro.confirmButtonLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("MOLE_MINE_INTRO_CONFIRM_LABEL");
        SoundManager.sharedSoundManager().playMineSelectEffect();
        return intro;
    }

    public void confirmButtonPressed()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();
        SCGameState.sharedGameState(true).getTutorialManager().setDone(kTutorialStep.kTutorialMoleMineIntro);

        SCPopUpManager popUpManager = SCGameState.sharedGameState(true).getPopUpManager();
        popUpManager.removeCurrentPopUp();
        popUpManager.addAndShowPopUp(SCMoleMinePopUp.getInstance());
    }

    /// <summary>
    /// Closing without confirming leaves the introduction to be shown on the next tap.
    /// </summary>
    public void closeButtonPressed()
    {
        SoundManager.sharedSoundManager().playCancelEffect();
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
    }
}
