/*
 * Lets the player redeem a reward code through the news panel manager, with this popup as the
 * status delegate. While the check runs a busy indicator is shown. Success and failure both close
 * the popup, and after two seconds a toast with the result message appears. isRewarded_ is static
 * and is cleared when a code is submitted.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class SCRewardCodePopup : SCBasePopUp , OperationStatusDelegate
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
	public static SCRewardCodePopup gameRewardInstance_;
	
	public static bool isRewarded_;
	void Awake()
	{
		
		//if the instance if already there
		if(gameRewardInstance_ == null)
		{
			//set it to this object 
			gameRewardInstance_ = this;
		}
		//if instance is already defined
		// but not with this instance then destroy this reward code 
		else if( gameRewardInstance_ != this)
		{
			//destroy this gameobject
			Destroy(gameObject);
		}
		
	}
	
	public static SCRewardCodePopup  getInstance()
	{
		gameRewardInstance_.initView();
		
		return gameRewardInstance_;
	}
	
	
	void initView()
	{
		TitleText.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.LOCALIZE_KEY_REWARDS_TEXT);
		MessageText.text = ELLocaleManager.EL_LOCAL_VALUE (Constants.LOCALIZE_KEY_REWARDS_MSG);
		PlaceHolder.text = ELLocaleManager.EL_LOCAL_VALUE (Constants.LOCALIZE_KEY_REWARDS_MSG);
	}
	
	public void EnterCodeClicked()
	{
		SoundManager.sharedSoundManager (true).playButtonTapMusic ();
		if (SCUtil.GetIsInternetConnected ()) {
			ELIndicatorView.getInstance ().show ();
			string code = InputField.text;
			isRewarded_=false;
			// The typed code is sent as entered; the outcome arrives through OnOperationSuccess or
			// OnOperationFailed.
			SCGameState.sharedGameState (true).getNewsPanelmanager ().checkAndRewardUserWithCode (this,code);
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
		
		SC.Log ("SCRewardGamePopUp:: Success");
		ELIndicatorView.getInstance ().dismiss ();
		isRewarded_ = true;
	}
	
	public void RemovePopup()
	{
		// Dismissing the indicator here covers both result callbacks, which each call RemovePopup.
		ELIndicatorView.getInstance ().dismiss ();
		SCGameState.sharedGameState (true).getPopUpManager().removeCurrentPopUp ();
	}
	
	public void OnOperationSuccess(string msg){
		RemovePopup ();
		// The toast is shown from a coroutine on this component after the popup is removed.
		StartCoroutine (ShowMessageDelayed ("Success", msg, "large_gem_icon"));
	}
	
	public void OnOperationFailed(string msg){
		RemovePopup ();
		StartCoroutine (ShowMessageDelayed ("Failure", msg, "large_gem_icon"));
	}
	
	/// <summary>
	/// Waits two seconds, then builds a toast from title, message and icon name and shows it only
	/// if one was created.
	/// </summary>
	IEnumerator ShowMessageDelayed(string msg1 , string msg2 ,string msg3) {
		yield return new WaitForSeconds (2.0f);
		MessageBox toastBox = MessageBox.MakeToast(msg1,msg2,msg3,false);
		if (toastBox != null) {
			SCGameState.sharedGameState (true).getPopUpManager ().addAndShowPopUp (toastBox);
		}
	}
	

}
