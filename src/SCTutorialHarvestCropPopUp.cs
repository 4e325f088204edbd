/*
 * Shows and hides the crop harvesting tutorial popup, keeping the popup manager's showing flag and
 * touch status in step, and lets its title be set. Confirming plays the tap sound and marks the
 * user's current tutorial step done, passing 0.5f to the tutorial manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCTutorialHarvestCropPopUp : MonoBehaviour
{
	[SerializeField]
	private GameObject popUp;

	[SerializeField]
	private Text titleLabel;

	private int collidedBox;

	private Image movingSprite;

	public SCTutorialHarvestCropPopUp()
	{
	}

	public void showPopUp()
	{
		this.popUp.SetActive(true);
		SCGameState.sharedGameState(true).getPopUpManager().setIsShowingPopup(true);
		SCGameState.sharedGameState(true).getPopUpManager().setTouchStatus();
    }

	public void hidePopUp()
	{
		this.popUp.SetActive(false);
		SCGameState.sharedGameState(true).getPopUpManager().setIsShowingPopup(false);
		SCGameState.sharedGameState(true).getPopUpManager().setTouchStatus();
	}

	public void SetTitle(string title)
	{
		this.titleLabel.text = title;
	}

	public void confirmButtonPressed()
	{
		SoundManager.sharedSoundManager(true).playButtonTapMusic();
		SCTutorialManager tutorialManager = SCGameState.sharedGameState(true).getTutorialManager();
		// The step is read from the user's progress at the moment of the press.
		kTutorialStep i = (kTutorialStep)SCGameState.sharedGameState(true).getUser().getTutorialStep();
		tutorialManager.setDone(i, 0.5f);
	}
}
