/*
 * Lets the player enter a recovery code and download a saved game state for it. The button checks
 * connectivity, shows a busy indicator and passes this popup as the download delegate. The success
 * and failure callbacks dismiss the indicator, record the outcome in the static isFileDownloaded_
 * flag and report it to the JSON manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCRecoverGamePopUp : SCBasePopUp ,SCDownloadHelperDelegate 
{
	[SerializeField]
	private Text MessageText;
	[SerializeField]
	private Text TitleText;
	[SerializeField]
	private Image ItemImage;
	[SerializeField]
	private InputField InputField;
	[SerializeField]
	private Text PlaceHolder;
	public static SCRecoverGamePopUp gameRecoverInstance_;

	public static bool isFileDownloaded_;
	void Awake()
	{
		
		//if the instance if already there
		if(gameRecoverInstance_ == null)
		{
			//set it to this object 
			gameRecoverInstance_ = this;
		}
		//if instance is already defined
		// but not with this instance then destroy this reward send 
		else if( gameRecoverInstance_ != this)
		{
			//destroy this gameobject
			Destroy(gameObject);
		}
		
	}

	public static SCRecoverGamePopUp  getInstance()
	{
		// Assumes Awake has assigned the instance; labels are refreshed on each call.
		gameRecoverInstance_.initView();

		return gameRecoverInstance_;
	}


	void initView()
	{
		TitleText.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.TEXT_RECOVER_GAME);
		MessageText.text = ELLocaleManager.EL_LOCAL_VALUE (Constants.LOCALIZE_KEY_TEXT_RECOVERY_MSG);
		// The placeholder reuses the message text key.
		PlaceHolder.text = ELLocaleManager.EL_LOCAL_VALUE (Constants.LOCALIZE_KEY_TEXT_RECOVERY_MSG);
	}

	public void changeButtonClicked()
	{
		SoundManager.sharedSoundManager (true).playButtonTapMusic ();
		// Offline, no download starts and a toast is shown instead. Online, the flag is cleared
		// before the request, so it reads false until the success callback runs.
		if (SCUtil.GetIsInternetConnected ()) {
			ELIndicatorView.getInstance ().show ();
			string code = InputField.text;
			isFileDownloaded_=false;
			SCJsonManager.sharedSCJsonManager ().downloadJsonFile (this,code);
		} else {
		
			//show not connect to internet pop up
			MessageBox toastBox = MessageBox.MakeToast("No Internet",ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_NO_INTERNET_ISSUE),"No_Video",false);
			if (toastBox != null) {
				SCGameState.sharedGameState (true).getPopUpManager ().addAndShowPopUp (toastBox);
			}
		}
	}

	public void showFileSuccessPopUp()
	{
		
		SC.Log ("SCRecoverGamePopUp:: showFileSuccessPopUp");
		ELIndicatorView.getInstance ().dismiss ();
		isFileDownloaded_ = true;
		SCJsonManager.sharedSCJsonManager ().gameStateJsonDownloadSuccess ();

	}

	public void fileDownloadFail()
	{
		
		SC.Log ("SCRecoverGamePopUp:: showFileFailedPopUp");
		ELIndicatorView.getInstance ().dismiss ();
		isFileDownloaded_ = false;
		SCJsonManager.sharedSCJsonManager ().gameStateJsonDownloadFail ();

	}

	public void fileDownloadSuccess(){
		// The success callback goes through showFileSuccessPopUp, which sets the flag and notifies
		// the JSON manager of success.
		showFileSuccessPopUp ();
	}

	public void RemovePopup()
	{
		SCGameState.sharedGameState (true).getPopUpManager().removeCurrentPopUp ();
	}
}
