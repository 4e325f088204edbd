using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial note box: a message with a confirm button. Besides the tutorial steps it also shows
/// the one-off save button and dock introductions.
/// </summary>
public class SCTutorialMessageLayer : MonoBehaviour
{
    [SerializeField]
    private GameObject popUp;

    [SerializeField]
    private Text descriptionLabel_;

    /// <summary>
    /// The label's own size, put back when the box closes after SetFontSize changed it; 0 until
    /// then.
    /// </summary>
    private int defaultFontSize_ = 0;

    /// <summary>
    /// The message may hold {0} for count and {1} for name, e.g. "Welcome to {1}!" with the game
    /// name, or "A tree gives {0} harvests." with the harvest count.
    /// </summary>
    public void SetDescription(string message, int count, string name)
    {
        descriptionLabel_.text = string.Format(message, count, name);
    }

    public void SetFontSize(int size)
    {
        if (defaultFontSize_ == 0)
        {
            defaultFontSize_ = descriptionLabel_.fontSize;
        }
        descriptionLabel_.fontSize = size;
    }

    public void showPopUp()
    {
        popUp.SetActive(true);
        SCGameState.sharedGameState(true).getPopUpManager().setIsShowingPopup(true);
        SCGameState.sharedGameState(true).getPopUpManager().setTouchStatus();
    }

    public void hidePopUp()
    {
        popUp.SetActive(false);
        if (defaultFontSize_ != 0)
        {
            descriptionLabel_.fontSize = defaultFontSize_;
        }
        SCGameState.sharedGameState(true).getPopUpManager().setIsShowingPopup(false);
        SCGameState.sharedGameState(true).getPopUpManager().setTouchStatus();
    }

    /// <summary>
    /// The save button and dock introductions are marked seen so they are not shown again; any
    /// other note is the user's current tutorial step, which is marked done, and the tutorial
    /// manager closes the box and plays the next step.
    /// </summary>
    public void confirmButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();

        SCMainController mainController = SCMainController.sharedMainController(true);
        if (mainController.SaveButtonTutorialisActive)
        {
            mainController.SaveButtonTutorialisActive = false;
            PlayerPrefs.SetInt("SavebuttonTutorialShowed", 1);
            SCControlLayer.Instance.SaveButtonArrow.SetActive(false);
            hidePopUp();
            return;
        }

        SCDockRepairPopUp dockRepairPopUp = Object.FindObjectOfType<SCDockRepairPopUp>();
        if (dockRepairPopUp != null && dockRepairPopUp.isTutorial)
        {
            dockRepairPopUp.isTutorial = false;
            PlayerPrefs.SetInt("DockTutorialShowed", 1);
            hidePopUp();
            return;
        }

        SCTutorialManager tutorialManager = SCGameState.sharedGameState(true).getTutorialManager();
        kTutorialStep step = (kTutorialStep)SCGameState.sharedGameState(true).getUser().getTutorialStep();
        tutorialManager.setDone(step, 0.5f);
    }
}
