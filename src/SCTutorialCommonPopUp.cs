/*
 * Shows the shared tutorial popup with an animation matched to the step. showPopUp closes the
 * attribute window and turns on the animation for a crops seeding, crops multiply, egg collect or
 * chicken feed visual step. It then shows the confirm menu and tells the popup manager a popup is
 * up. Confirming completes the user's current tutorial step, and hidePopUp turns every animation
 * and the menu off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCTutorialCommonPopUp : MonoBehaviour
{
	[SerializeField]
	private GameObject Seeding_Anim;

	[SerializeField]
	private GameObject CropsMultiply_Anim;

	[SerializeField]
	private GameObject EggCollection_Anim;

	[SerializeField]
	private GameObject ChickenFeed_Anim;

	[SerializeField]
	private GameObject confirmMenu;

	[SerializeField]
	private Text titleLable_;

	[SerializeField]
	private Image backgroundSprite_;

	public SCTutorialCommonPopUp()
	{
	}

	public void setTitle(string _title)
	{
		this.titleLable_.text = _title;
	}

	public void showPopUp(kTutorialStep step)
	{
        SCMainController.sharedMainController(true).hideAttributeWindow();
        // Any other step shows the menu with no animation.
        switch (step)
		{
		case kTutorialStep.kTutorialCropsSeedingVisual:
			this.Seeding_Anim.SetActive(true);
			break;

		case kTutorialStep.kTutorialCropsMultiplyVisual:
			this.CropsMultiply_Anim.SetActive(true);
			break;

		case kTutorialStep.kTutorialEggCollectVisual:
			this.EggCollection_Anim.SetActive(true);
			break;

		case kTutorialStep.kTutorialChickenFeedVisual:
			this.ChickenFeed_Anim.SetActive(true);
			break;
		}
		this.confirmMenu.SetActive(true);
		SCGameState.sharedGameState(true).getPopUpManager().setIsShowingPopup(true);
		SCGameState.sharedGameState(true).getPopUpManager().setTouchStatus();
	}

	public void hidePopUp()
	{
		// All four animations are turned off, not just the one shown, so hiding works without
		// knowing which step opened the popup.
		this.Seeding_Anim.SetActive(false);
		this.CropsMultiply_Anim.SetActive(false);
		this.EggCollection_Anim.SetActive(false);
		this.ChickenFeed_Anim.SetActive(false);
		this.confirmMenu.SetActive(false);
		SCGameState.sharedGameState(true).getPopUpManager().setIsShowingPopup(false);
		SCGameState.sharedGameState(true).getPopUpManager().setTouchStatus();
	}

	public void confirmButtonPressed()
	{
        // The attribute window is closed on confirm as well as on show.
        SCMainController.sharedMainController(true).hideAttributeWindow();
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
		SCTutorialManager tutorialManager = SCGameState.sharedGameState(true).getTutorialManager();
		kTutorialStep i = (kTutorialStep)SCGameState.sharedGameState(true).getUser().getTutorialStep();
		tutorialManager.setDone(i, 0.5f);
	}
}
