/*
 * Pays out pending rewarded-video gems and coins shortly after the scene starts, and runs two
 * small UI animations. Start publishes a static instance, starts a coroutine that checks two
 * PlayerPrefs flags after one second, and starts a looping sunburst tween. Each reward method
 * shows a toast, adds the currency through the main controller, flies star effects from the toast
 * icon and then sets its flag back to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SCGemRewardAnim : MonoBehaviour {

	[SerializeField]
	private Image sunBurst;
	public GameObject Gem;
	public static SCGemRewardAnim instance; 
	private MessageBox msgBox; 
	// Use this for initialization
	void Start () {
		// Each new Start replaces the static reference, so the last instance to start is the one
		// reachable through instance.
		instance = this;
		StartCoroutine (CheckPendingGemsOrCoinsReward ());
		RotateSunBurst ();
	}

	IEnumerator CheckPendingGemsOrCoinsReward()
	{
		yield return new WaitForSeconds (1f); 
		// A flag equal to 1 means a reward is owed; both flags are checked in turn, so gems and
		// coins can both be paid in the same pass.
		if (PlayerPrefs.GetInt (Constants.VIDEO_GEMS_REWARDED, 0) == 1) {
				RewardUserWithGem();
		}

		if (PlayerPrefs.GetInt (Constants.VIDEO_COINS_REWARDED, 0) == 1) {
			RewardUserWithCoin();
		}

        yield return new WaitForSeconds (1f); 
    }

	// Update is called once per frame
	void Update () {

	}

	IEnumerator RewardPendingInApp()
	{
		yield return new WaitForSeconds (1f); 
		if (PlayerPrefs.GetString (Constants.CURRENT_CLICKED_INAPP_ITEM, "") != "") {
			SCInAppOverlay.sharedInstance().updatePendingPurchasesOnSuccess(PlayerPrefs.GetString (Constants.CURRENT_CLICKED_INAPP_ITEM, ""));
		}
	}

	string messageString ="";
	public void RewardUserWithGem()
	{
		messageString = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.DAILY_BONUS_WATCH_AD_MSG_GEM_AWARDED), Constants.REWARDED_VIDEO_GEMS);
		msgBox = MessageBox.MakeToast(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_CONGRATULATIONS_TEXT), messageString, "large_gem_icon", false); 
		if (msgBox != null) {
			SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(msgBox);
		}
		SCMainController.sharedMainController(true).updateAndLogCurrency("Currency Board", Constants.REWARDED_VIDEO_GEMS, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemGem, "RewardedVideoAdBucks", "");
		// Stars start at the toast's item image position, so they are only created when a toast
		// was made.
		if (msgBox != null) {
			SCBezierEffectControlLayer comLayer = new GameObject ().AddComponent (typeof(SCBezierEffectControlLayer)) as SCBezierEffectControlLayer; 
			comLayer.createBezierStars (msgBox.ItemImage.transform.position, Constants.REWARDED_VIDEO_GEMS, kBezierEffectType.kBezierEffectTypeBuck, "Common/gem_icon", 0f);
		}
		PlayerPrefs.SetInt (Constants.VIDEO_GEMS_REWARDED, 0);
	}

	public void RewardUserWithCoin()
	{
		messageString = string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.DAILY_BONUS_WATCH_AD_MSG_COIN_AWARDED), Constants.REWARDED_VIDEO_COINS);
		// Unlike the gem path, the coin balance is updated before the toast is made, and the star
		// call below passes 0.2 as its last argument where gems pass 0.
		SCMainController.sharedMainController(true).updateAndLogCurrency("InApp PopUp", Constants.REWARDED_VIDEO_COINS, kGArithmaticOperationType.kGArithmaticAdd, kGPremiumItemType.kItemCoin, "RewardedVideoAdCoins", "");
		msgBox = MessageBox.MakeToast(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_CONGRATULATIONS_TEXT), messageString, "2_2_1", false); 
		if (msgBox != null) {
			SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(msgBox);
		}
		if (msgBox != null) {
			SCBezierEffectControlLayer comLayer = new GameObject ().AddComponent (typeof(SCBezierEffectControlLayer)) as SCBezierEffectControlLayer; 
			comLayer.createBezierStars (msgBox.ItemImage.transform.position, Constants.REWARDED_VIDEO_COINS, kBezierEffectType.kBezierEffectTypeCoin, "Common/coin_icon", 0.2f);
		}
		PlayerPrefs.SetInt (Constants.VIDEO_COINS_REWARDED, 0);
	}

    public void RotateSunBurst(){
		
		if (sunBurst) {
			// Rotates the image 360 over 10 seconds and ping-pongs back, with -1 as the LeanTween
			// loop count for endless repetition.
			LeanTween.rotate (sunBurst.rectTransform, 360, 10).setLoopPingPong (-1);
		}
	}
	public void ShowAnim()
	{
		Gem.SetActive (true);
		// Each call starts its own five-second timer, so after a second call within five seconds
		// the first timer hides Gem early.
		StartCoroutine (DisableAnim ());

	}

	IEnumerator DisableAnim()
	{
		yield return new WaitForSeconds(5f); 
		Gem.SetActive (false);
	}
}
