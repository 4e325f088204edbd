/*
 * Drives the tutorial popup for buying the first chicken. showPopUp and hidePopUp toggle the panel
 * and keep the popup manager's flag and touch status in step. setTitle also fills in a fixed price
 * and the localized item name and description. Confirming completes the user's current tutorial
 * step and then glides the camera to the hen habitat.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCTutorialBuyChicken : MonoBehaviour
{
	[SerializeField]
	private GameObject popUp;

	[SerializeField]
	private Text desclbl;

	[SerializeField]
	private GameObject confirmMenu;

	[SerializeField]
	private Text pricelbl;

	[SerializeField]
	private Text titleLable_;

	[SerializeField]
	private Text chickenTitlelbl;

	[SerializeField]
	private Image backgroundSprite_;

	public SCTutorialBuyChicken()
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

	public void setTitle(string _title)
	{
		this.titleLable_.text = _title;
		// The price text is a fixed literal rather than a value read from item data.
		this.pricelbl.text = "10";
		this.desclbl.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CHICKEN_BUY_ITEM_DESC);
		this.chickenTitlelbl.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TUTORIAL_CHICKEN_BUY_ITEM_NAME);
	}

	public void confirmButtonPressed()
	{
		SoundManager.sharedSoundManager(true).playButtonTapMusic();
		SCTutorialManager tutorialManager = SCGameState.sharedGameState(true).getTutorialManager();
		kTutorialStep step = (kTutorialStep)SCGameState.sharedGameState(true).getUser().getTutorialStep();
		tutorialManager.setDone(step, 0.5f);
		// The hen habitat lookup is used at once, so a hen habitat must already exist on the farm.
		Vector2 habitatPosition = SCGameState.sharedGameState(true).getFarmManager().getHabitantForAnimalType(sc_kAnimalType.sc_kAnimalTypeHen).transform.position;
		// The duration is set before the focus call so that this transition takes 1.5 seconds.
		BitBenderGames.FocusCameraOnItem.Instance.TransitionDuration = 1.5f;
		BitBenderGames.FocusCameraOnItem.Instance.FocusCameraOnTarget(habitatPosition);
	}
}
