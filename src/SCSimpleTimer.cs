/*
 * Runs a persisted countdown on a button that stays disabled until the remaining time drops below
 * zero, and offers a gem-priced skip. The remaining time and the server time of the last save are
 * written to PlayerPrefs on every tick. Calculate_Time subtracts the time elapsed since that save
 * when counting starts or the app resumes, so the wait keeps running while the app is not active.
 * The skip is confirmed through a popup whose Yes handler pays and zeroes the timer.
 */
using UnityEngine;

public class SCSimpleTimer : MonoBehaviour {
	public UnityEngine.UI.Text timerText;
	public UnityEngine.UI.Text SpeedUpCost;
	private float time;
	private long MatchThreeSpeedUpBucks;
	public GameObject SpeedUpButton;
	public GameObject SpeedUpTimer;
	public GameObject MatchThreeSpeedUpPopUp;
	public UnityEngine.UI.Text Match3DialogText;

	void Start()
	{
		SpeedUpCost.text = Constants.MATCH_THREE_SPEED_UP_COST.ToString ();
	}
	/// <summary>
	/// Runs only when the stored asset bundle flag is above zero; otherwise both speed-up views are
	/// hidden. Elapsed time is applied first, and the countdown then resumes from the stored
	/// remaining time, which defaults to the full interval.
	/// </summary>
	public void StartCoundownTimer ()
	{
		if (PlayerPrefs.GetInt (Constants.ASSETS_BUNDLE_DOWNLOADED, 0) > 0) {
			Calculate_Time();
			SpeedUpButton.SetActive (true);
			if (timerText != null) {
				this.SpeedUpTimer.gameObject.SetActive (true);
				this.GetComponent<UnityEngine.UI.Button> ().interactable = false;
				time = PlayerPrefs.GetFloat ("Match3TimeRemaining", Constants.MATCH_THREE_TIME_INTERVAL);
				// Ticks every 0.025 s and takes off the same interval on each tick.
				InvokeRepeating ("UpdateTimer", 0, 0.025f);
			}	
		} else {
			this.SpeedUpTimer.gameObject.SetActive (false);
			SpeedUpButton.SetActive (false);
		}
	}

	void UpdateTimer()
	{
		// Once the stored level exceeds the level count, the button is unlocked and ticking is
		// cancelled, though the rest of this tick still runs.
		if (PlayerPrefs.GetInt ("Match3Level", 1) > Constants.MatchThreeLevels) {
			this.GetComponent<UnityEngine.UI.Button> ().interactable = true;
			SpeedUpButton.SetActive (false);
			this.SpeedUpTimer.SetActive (false);
			CancelInvoke ("UpdateTimer");
		}
		if (timerText != null) {

			time = time - 0.025f;
			float minutes = Mathf.Floor(time / 60);

			// minutes drops below zero as soon as time turns negative; for example, time -0.01
			// gives Floor(-0.000167) = -1.
			if(minutes < 0) {
				this.GetComponent<UnityEngine.UI.Button> ().interactable = true;
				SpeedUpButton.SetActive (false);
				this.SpeedUpTimer.SetActive (false);
				CancelInvoke ("UpdateTimer");
			}

			timerText.text = SCUtil.getSingleLetterColonFormattedTime ((int)time);
			PlayerPrefs.SetFloat ("Match3TimeRemaining", time);
			long curServerTime = VGGameLoader.sharedInstance().getServerTime();
			// D16 zero-pads the server time to 16 digits, and Calculate_Time parses it back with
			// long.Parse.
			PlayerPrefs.SetString("LastMatchThreePlayedTime", curServerTime.ToString("D16"));
			PlayerPrefs.Save ();
		}
	}
	public void MatchThreeSpeedUpPressed()
	{
		SoundManager.sharedSoundManager ().playButtonTapMusic ();
		SCResourceChecker resourceChecker = new SCResourceChecker();
		// The popup opens only if the gem price can be paid; the popup manager is flagged as
		// showing before its touch status is updated.
		if(resourceChecker.canPurchaseItemWithPrice(Constants.MATCH_THREE_SPEED_UP_COST, kGPremiumItemType.kItemGem, true,false)){
			MatchThreeSpeedUpPopUp.SetActive (true);
			Match3DialogText.text = ELLocaleManager.EL_LOCAL_VALUE (Constants.MATCH_THREE_SPEED_UP_MSG);
			SCGameState.sharedGameState(true).getPopUpManager().setIsShowingPopup(true);
			SCGameState.sharedGameState(true).getPopUpManager().setTouchStatus();
		}
	}
	public void OnYesPressed()
	{
		SCMainController.sharedMainController ().MatchThreeButton.interactable = false;
		SoundManager.sharedSoundManager ().playButtonTapMusic ();
		string spareObjectType = "MatchThreeSPEEDUP";
		SCResourceChecker resourceChecker = new SCResourceChecker();
		MatchThreeSpeedUpPopUp.SetActive (false);
		resourceChecker.performPurchaseActionWithPrice("MatchThree SpeedUp Popup",
			Constants.MATCH_THREE_SPEED_UP_COST,
			kGPremiumItemType.kItemGem,
			spareObjectType, false);
		SCMainController.sharedMainController ().ShowMatch3Cort ();
		// Zeroing time makes the next tick drive it negative, which ends the countdown.
		time = 0;
		SCGameState.sharedGameState(true).getPopUpManager().setIsShowingPopup(false);
		SCGameState.sharedGameState(true).getPopUpManager().setTouchStatus();
	}

	public void OnNoPressed()
	{
		SoundManager.sharedSoundManager ().playButtonTapMusic ();
		SCGameState.sharedGameState(true).getPopUpManager().setIsShowingPopup(false);
		SCGameState.sharedGameState(true).getPopUpManager().setTouchStatus();
		MatchThreeSpeedUpPopUp.SetActive (false);
	}
	public void Calculate_Time()
	{
		long timeStart;
		// With no stored time the start is 0, so the whole server time counts as elapsed.
		timeStart = long.Parse (PlayerPrefs.GetString ("LastMatchThreePlayedTime", "0"));
		long now = VGGameLoader.sharedInstance ().getServerTime ();
		double timeSpan = now - timeStart;
		// The factors cancel, so hourSpan equals timeSpan: 120 elapsed units give 120 / 86400 * 24
		// * 3600 = 120, which is subtracted directly from the remaining time.
		double hourSpan = ((timeSpan / 86400.0) * 24.0) * 60 * 60;

		float tmptime = (PlayerPrefs.GetFloat ("Match3TimeRemaining", Constants.MATCH_THREE_TIME_INTERVAL) - (float)hourSpan);
		PlayerPrefs.SetFloat ("Match3TimeRemaining", tmptime);
		PlayerPrefs.SetString ("LastMatchThreePlayedTime", now.ToString ("D16"));
		time = tmptime;
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// Only resuming applies elapsed time; pausing does nothing here.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (!pauseStatus) {
			
			Calculate_Time ();
		}
	}
}
