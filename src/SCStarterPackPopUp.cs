/*
 * Shows the starter pack offer: gem and coin counts, a decoration item with its thumbnail, the
 * discount rate and price, and a countdown. createView fills everything from the starter pack
 * model and restarts a one-second countdown coroutine. When the countdown reaches zero the popup
 * closes. Purchases are logged and handed to the starter pack manager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SCStarterPackPopUp : SCBasePopUp {

	[ SerializeField ]
	private Text titleLbl_;
	[ SerializeField ]
	private Text gemsCountLbl_;
	[ SerializeField ]
	private Text coinsCountLbl_;
	[ SerializeField ]
	private Image decoSp_;
	
	[ SerializeField ]
	private Text purchaseBtnLbl_;
	
	[ SerializeField ]
	private Text discountPercentLbl_;
	[ SerializeField ]
	private Text actualPriceLbl_;
	[ SerializeField ]
	private Text discountPriceLbl_;
	
	[ SerializeField ]
	private Text timeTitleLbl_;
	[ SerializeField ]
	private Text timerLbl_;

	[ SerializeField ]
	private Text  bonusTitleLbl_;
	[ SerializeField ]
	private Text  gemsTitleLbl_;

	[ SerializeField ]
	private Text  coinsTitleLbl_;
	[ SerializeField ]
	private Text  decoTitleLable_;

	/// <summary>
	/// Overwritten by each Awake, so the last instance awakened is the one getInstance rebuilds.
	/// </summary>
	private static SCStarterPackPopUp instance;

	private long remainingTime_;
	private Coroutine starterOfferTimerCoroutine;

	void Awake()
	{
		instance = this;
	}

	public static SCStarterPackPopUp getInstance()
	{
		instance.createView ();
		return instance;
	}

	public override void removePopUp () 
	{
		SCControlLayer.sharedControlLayer (true).checkAndShowStarterPackOffer ();
	}

	void createView()
	{


		titleLbl_.text =  ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_STARTER_PACK_TEXT);

		bonusTitleLbl_.text =  ELLocaleManager.EL_LOCAL_VALUE_CHAR("BONUS_TEXT");
		SCStarterPackManager manager = SCGameState.sharedGameState (true).getStarterPackManager ();
		SCStarterPackModel model = manager.getStarterPackModel ();

		gemsTitleLbl_.text =  ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_GEMS_TITLE);
		coinsTitleLbl_.text =  ELLocaleManager.EL_LOCAL_VALUE_CHAR("COINS_TEXT");
		gemsCountLbl_.text = model.getGems ().ToString ();
		coinsCountLbl_.text = model.getCoins ().ToString ();

		// The model's deco key must name a decoration product, as the cast requires.
		SCVGDecorationProduct decoItem = (SCVGDecorationProduct)VGObject.getObjectForKey(model.getDecoItemKey());
		string name1 = decoItem.getName ();

		decoTitleLable_.text = name1;

		string decoItemImageKey = SCUtil.getThumnailImagePath (model.getDecoItemKey ());
		// An empty thumbnail path keeps the previous sprite.
		if (decoItemImageKey != "") {
			decoSp_.sprite = SCUtil.LoadSprite (decoItemImageKey);
			}

		// A rate of 30 shows as "-30 %"; the price label puts a "$" in front of the discounted
		// price.
		discountPercentLbl_.text = string.Format("-{0} %",model.getPackageDiscountRate ());
		purchaseBtnLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR (Constants.LOCALIZE_KEY_SPECIAL_OFFER_PURCHASE_BUTTON_TEXT);
		timeTitleLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR (Constants.LOCALIZE_KEY_SPECIAL_OFFER_TIME_LEFT);

		discountPriceLbl_.text = string.Format("${0}",model.getGackageDiscountedPrice ());

		//get the remainig time here
		remainingTime_ = manager.getPackageRemainingTime ();

		// With 3 seconds left the label shows 3 and the count drops to 2, the coroutine at once
		// shows 2, then 1 a second later, and closes a second after that. With no time left the
		// timer is hidden.
		if (remainingTime_ > 0) {
			timerLbl_.text = SCUtil.getFormattedEventTime ((int)remainingTime_);
			timerLbl_.enabled = true;
			remainingTime_ -- ;
		} else {
						//hide the remaing time
			timerLbl_.enabled = false;
				}

		// Stopping the earlier coroutine keeps a reopened popup from running two countdowns.
		if (starterOfferTimerCoroutine != null)
						StopCoroutine (starterOfferTimerCoroutine);
		starterOfferTimerCoroutine = StartCoroutine (updateTimerLabel(1.0f));
	
		
	}

	
	IEnumerator updateTimerLabel(float dt)
	{
		
		// If no time was left the loop is skipped and the popup closes straight away.
		while( remainingTime_ > 0 )
		{
						timerLbl_.text = SCUtil.getFormattedEventTime ((int)remainingTime_);
						remainingTime_ -- ;
						yield return new WaitForSeconds (dt);
		
		}
		// when the offer end then bring back to normal mode
		closeButtonPressed ();
	}


	
	/// <summary>
	/// Stops the countdown, removes the popup, re-runs the starter pack offer check and deactivates
	/// the popup's GUI object.
	/// </summary>
	public void closeButtonPressed(){
		if (starterOfferTimerCoroutine != null)
						StopCoroutine (starterOfferTimerCoroutine);

		SoundManager.sharedSoundManager (true).playCancelEffect ();
		SCGameState.sharedGameState (true).getPopUpManager().removeCurrentPopUp ();
		SCControlLayer.sharedControlLayer (true).checkAndShowStarterPackOffer ();
		PopupGUI.SetActive (false);
	}

	public void purchaseButtonPressed(){
		SCInAppAndAdsLog.instance.LogInAppClicked("com.example.game.Starter_pack");
		
		SC.Log ("StarterPackPopup.purchaseButtonPressed");
		SoundManager.sharedSoundManager (true).playButtonTapMusic ();
		SCGameState.sharedGameState (true).getStarterPackManager ().purchaseStarterPack ();
	}


}
