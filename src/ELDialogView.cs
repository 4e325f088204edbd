/*
 * Drives a loading-failure dialog. A scene object registers itself as the shared instance in
 * Awake, and showDialog and hideDialog switch the blocking object on and off. Public methods start
 * an issue-report email or show the recover-game popup.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ELDialogView : MonoBehaviour,IMailResponceHandler
{
		
		[SerializeField]
		private Text title_;

		[SerializeField]
		private Text message_;

		private GameObject bottomMenu_;

		private Image alertBox_;
		[SerializeField]
		private Text  leftButtonLabel_;
		private Text  centerButtonLabel_;
		private Text  rightButtonLabel_;

		private Image  leftButtonImage_;
		private Image  centerButtonImage_;
		private Image  rightButtonImage_;

		[SerializeField]
		private GameObject blocking;

		public int tag;

		public ELDialogDelegate delegate__;

		static ELDialogView instance;

		private void Awake()
		{
				instance = this;
		}

		/// <summary>
		/// Returns null until some instance has run Awake, and the last one to wake wins. Each call
		/// also turns on camera drag mode and resets the pan-zoom touch state, so fetching the
		/// dialog has side effects.
		/// </summary>
		public static 	ELDialogView getInstance()
		{
			BitBenderGames.MobileTouchCamera.Instance.setDragMode(true);
			CCLayerPanZoom.getSharedPanZoom().resetTouchState(true);
				return instance;
		}

		public void RecoverDialog()
		{
			SCRecoverGamePopUp gesturePopUp = SCRecoverGamePopUp.getInstance();
			SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(gesturePopUp);
		}

		public void setTitle(String title, String message, String okButtonText, String cancelButtonText)
		{
			title_.text = "Loading Failed";
			message_.text = "It seems your game is not loading. Please report the issue so that we can fix it for you.If you have recive code from us please recover your game.";
			leftButtonLabel_.text = "Report Issue";
		}

		public void SendReportEmail()
		{
			SCGameState.sharedGameState(true).getRateUsManager().sendReportIssueEmail(this);
		}

		public void showDialog()
	{
		blocking.SetActive(true);
	}

		private void hideDialog()
		{
			// Clearing the delegate here drops any listener that was set before the dialog was
			// shown.
			delegate__ = null;

			blocking.SetActive(false);
		}

		private void removeDialog()
		{
		}

		public void onMailResponce(EmailResult responce)
		{

		}

}
