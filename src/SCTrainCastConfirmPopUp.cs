/*
 * Confirmation pop-up for casting off the train with its current orders. The first instance is the
 * shared one, and getInstance refreshes its three localized labels before returning it. Confirming
 * ships the orders, clears the train station's notification icon, and closes pop-ups.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCTrainCastConfirmPopUp : SCBasePopUp
{
	public Text titleLabel;

	public Text descTopLabel;

	public Image backgroundSprite_;

	public Text confirmButtonLabel;

	private static SCTrainCastConfirmPopUp trainCastPopup_;

	private void Awake()
	{
		if (trainCastPopup_ == null)
		{
			trainCastPopup_ = this;
		}
		else if (trainCastPopup_ != this)
		{
			Destroy(gameObject);
		}
	}

	public static SCTrainCastConfirmPopUp getInstance()
	{
		trainCastPopup_.updateLabelsText();
		return trainCastPopup_;
	}

	public void updateLabelsText()
	{
		titleLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDERS_CAST_OFF_TITLE);
		descTopLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDERS_CAST_OFF_MESG);
		confirmButtonLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TRAIN_ORDERS_CAST_OFF_BUTTON_MESG);
	}

	/// <summary>
	/// Closes only when the pop-up manager both wants and allows removal.
	/// </summary>
	public void closeButtonPressed()
	{
		if (SCGameState.sharedGameState(true).getPopUpManager().shouldRemovePopUp() && SCGameState.sharedGameState(true).getPopUpManager().canRemoveCurrentPopUp())
		{
			SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
		}
	}

	public void removePopUp()
	{
	}

	public void confirmButtonPressed()
	{
		SCGameState.sharedGameState(true).getTrainOrdersManager().shipTrainOrders(true);
		SCTrainStation trainStation_ = SCMainController.sharedMainController(true).getTrainStation();
		if (trainStation_ != null)
		{
			trainStation_.displayNotificationIcon(false);
		}
		// The same guarded removal runs twice, so up to two pop-ups are closed, each time only if
		// the manager allows it.
		if (SCGameState.sharedGameState(true).getPopUpManager().shouldRemovePopUp() && SCGameState.sharedGameState(true).getPopUpManager().canRemoveCurrentPopUp())
		{
			SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
		}
		if (SCGameState.sharedGameState(true).getPopUpManager().shouldRemovePopUp() && SCGameState.sharedGameState(true).getPopUpManager().canRemoveCurrentPopUp())
		{
			SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
		}
		SoundManager.sharedSoundManager(true).playButtonTapMusic();
	}
}
