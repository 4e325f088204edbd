/*
 * Opens and closes the bread maker tutorial popup and, on confirm, marks the user's current
 * tutorial step done. Show and hide both update the shared popup manager's showing flag before
 * asking it to refresh touch status, so the refresh sees the new flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCTutorialBreadMaker : MonoBehaviour
{
	[SerializeField]
	private GameObject BreadMaker_PopUp;

	private GameObject confirmMenu;

	[SerializeField]
	private Text titleLable_;

	private Image backgroundSprite_;

	public SCTutorialBreadMaker()
	{
	}

	public void ShowPopUp()
	{
		this.BreadMaker_PopUp.SetActive(true);
		SCGameState.sharedGameState(true).getPopUpManager().setIsShowingPopup(true);
		SCGameState.sharedGameState(true).getPopUpManager().setTouchStatus();
	}

	public void HidePopUp()
	{
		this.BreadMaker_PopUp.SetActive(false);
		SCGameState.sharedGameState(true).getPopUpManager().setIsShowingPopup(false);
		SCGameState.sharedGameState(true).getPopUpManager().setTouchStatus();
	}

	public void setTitle(string _title)
	{
		this.titleLable_.text = _title;
	}

	public void confirmButtonPressed()
	{
		SoundManager.sharedSoundManager(true).playButtonTapMusic();
		SCTutorialManager tutorialManager = SCGameState.sharedGameState(true).getTutorialManager();
		// The step comes from the user's stored progress, not from the popup, so confirm completes
		// whichever step is current.
		kTutorialStep i = (kTutorialStep)SCGameState.sharedGameState(true).getUser().getTutorialStep();
		tutorialManager.setDone(i, 0.5f);
	}
}
