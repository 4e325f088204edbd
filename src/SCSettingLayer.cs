/*
 * Runs the settings popup: it fills localized labels, shows music, sound and notification state as
 * on/off sprites, switches the settings, news and community panels, and opens other popups through
 * the game state's popup manager. A static instance comes from the first Awake.
 * sharedSettingsPopup refreshes the language flag, which re-runs the label setup, before returning
 * that instance. A stored Facebook like reward status moves from 0 to 1 to 2 across the two
 * Facebook buttons. Feedback mail is assembled from the user's stats and handed to an Android
 * plugin.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SCSettingLayer : SCUIObject, IMailResponceHandler
{
	/// <summary>
	/// Kept from the first Awake only. sharedSettingsPopup dereferences it, so a settings layer
	/// must have woken before that call.
	/// </summary>
	private static SCSettingLayer instance_ = null;

	[SerializeField] Text MatchThreeClaimLbl;
	[SerializeField] Text MatchThreeRewardHeader;

	[SerializeField] Text titleLable;

	[SerializeField] Text settingsLable;
	[SerializeField] Text newsLable;
	[SerializeField] Text communityLable;
	[SerializeField] Text rateUsLbl;
    [SerializeField] Text feedbackLbl;
	[SerializeField] GameObject facebooklbl;
	[SerializeField] Button facebookButton;

	[SerializeField] Text helpButtonLabel;

	[SerializeField] Text gameVersionLable;

	[SerializeField] Image musicBtn;
	[SerializeField] Image soundBtn;
	[SerializeField] Image notificBtn;
	[SerializeField] Sprite spMusicOn;
	[SerializeField] Sprite spMusicOff;
	[SerializeField] Sprite spSoundOn;
	[SerializeField] Sprite spSoundOff;
	[SerializeField] Sprite spNotificOn;
	[SerializeField] Sprite spNotificOff;
	[SerializeField] GameObject settingsPanel;
	[SerializeField] GameObject newsPanel;
	[SerializeField] GameObject communityPanel;
	[SerializeField] Text AchievementsText;

	[SerializeField]
	Image languageSelectButtonImage; 

    [SerializeField]
	Text fixIssueLbl;
    [SerializeField]
	Text reportIssueLbl;
    [SerializeField]
	Text redeemCodeLbl;

	private void Awake() 
	{
        if(instance_ == null)
    	  instance_ = this;
	}

	private void Start()
	{
		
	}

	/// <summary>
	/// Re-localizes the labels, so it runs on each language flag update. It also sets the Facebook
	/// button state, refreshes the news notification status and redraws the sound and music
	/// sprites.
	/// </summary>
	private void setStatesForLables() 
	{
		titleLable.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("SETTINGS_TITLE");
		settingsLable.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("SETTINGS_TITLE");
		newsLable.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("USER_MESSAGE_NEWS_BUTTON");
		communityLable.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("TEXT_BUTTON_COMMUNITY");
		rateUsLbl.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("RATE_US");
        feedbackLbl.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_SETTING_FEEDBACK_LABEL);
		helpButtonLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_SETTING_HELP_LABEL);

		gameVersionLable.text = VGGameConfig.sharedInstance().GetBuildVersion();
        fixIssueLbl.text = ELLocaleManager.EL_LOCAL_VALUE (Constants.TEXT_RECOVER_GAME);
        reportIssueLbl.text = ELLocaleManager.EL_LOCAL_VALUE (Constants.SEND_EMAIL);
        redeemCodeLbl.text = ELLocaleManager.EL_LOCAL_VALUE (Constants.TEXT_REDEEM_CODE);
        MatchThreeClaimLbl.text = ELLocaleManager.EL_LOCAL_VALUE (Constants.LOCALIZE_KEY_ACHEIVEMENT_CLAIM);
        MatchThreeRewardHeader.text = ELLocaleManager.EL_LOCAL_VALUE (Constants.LOCALIZE_KEY_REWARDS_TEXT);

		// Status 1 shows the claim button in place of the label. Status 2 also disables it and
		// sets the claimed text. 0 or any other value leaves the button and label untouched.
		if (ELUserDefaults.sharedInstance ().getIntValue ("FacebookLikeRewardStatus", 0) == 1) {
			facebooklbl.SetActive (false);
			facebookButton.gameObject.SetActive (true);
		}

		if (ELUserDefaults.sharedInstance ().getIntValue ("FacebookLikeRewardStatus", 0) == 2) {
			facebooklbl.SetActive (false);
			facebookButton.interactable = false;
			facebookButton.gameObject.SetActive (true);
			facebookButton.GetComponentInChildren<Text> (true).text = "You have claimed your reward";
		}

		SCGameState.sharedGameState().getNewsPanelmanager().updateNotificationStatus();

		setSoundToggleBtnState();
		setMusicToggleBtnState();
	}

	/// <summary>
	/// Reads the state back from SoundManager instead of tracking it here, which is why the click
	/// handlers toggle first and redraw after.
	/// </summary>
	private void setMusicToggleBtnState()
	{
		Sprite toDisplay = SoundManager.sharedSoundManager().isBackgroundMusicOn() ? spMusicOn : spMusicOff;

		musicBtn.sprite = toDisplay;
	}

	private void setSoundToggleBtnState()
	{
		Sprite toDisplay = SoundManager.sharedSoundManager().isSoundOn() ? spSoundOn : spSoundOff;

		soundBtn.sprite = toDisplay;
	}

	private void setNotificationToggleBtnState()
	{
		Sprite toDisplay;

		// With no stored value the read gives 1, so notifications show as on until first turned
		// off.
		if(ELUserDefaults.sharedInstance().getIntValue("isNotificationON", 1) == 1 )
			toDisplay = spNotificOn;
		else
			toDisplay = spNotificOff;

		notificBtn.sprite = toDisplay;
	}

	public override void removePopUp()
	{
		SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
		SCMainController.sharedMainController().removeAttributeWindow();
		SoundManager.sharedSoundManager().playCancelEffect();
	}

	/// <summary>
	/// Every call reloads the flag sprite and re-runs setStatesForLables before returning the
	/// instance, so it costs more than a plain accessor.
	/// </summary>
	public static SCSettingLayer sharedSettingsPopup(bool newInstanceCall = false)
	{
		instance_.updateLanguageFlag(SCUtil.getLanguageFlagPath());
		return instance_;
	}

	public void musicBtnClicked()
	{
		SoundManager.sharedSoundManager().playButtonTapMusic();
		SoundManager.sharedSoundManager().toggleBackGroundMusic();
		setMusicToggleBtnState();
	}

	public void soundBtnClicked()
	{
		SoundManager.sharedSoundManager().playButtonTapMusic();
		SoundManager.sharedSoundManager().toggleSoundBtn();
		setSoundToggleBtnState();
	}

	public void toggleNotificBtn()
	{

		// Flips the stored flag between 1 and 0. With no stored value the read gives 1, so the
		// first tap stores 0 and turns notifications off.
		if(ELUserDefaults.sharedInstance().getIntValue("isNotificationON", 1) == 1 ){

			ELUserDefaults.sharedInstance().setIntValue("isNotificationON", 0);

		}else{

			ELUserDefaults.sharedInstance().setIntValue("isNotificationON", 1);
		}
		
		
		
	}
	
	public void notificationsBtnClicked()
	{
		SoundManager.sharedSoundManager().playButtonTapMusic();
		toggleNotificBtn();
		setNotificationToggleBtnState();
	}

	public void SettingsToggle(bool value)
	{
		settingsPanel.SetActive (value);
	}

	public void NewsToggle(bool value)
	{
		// Loads the JSON data if it is not yet populated, whether the panel is being shown or
		// hidden, before switching the panel.
		if (!SCJsonManager.sharedSCJsonManager().isDataPopulated())
		{
			SCJsonManager.sharedSCJsonManager().loadDataFromJson();
		}
		newsPanel.SetActive (value);
	}

	public void CommunityToggle(bool value)
	{
		communityPanel.SetActive (value);
	}

	public void languageButtonPressed()
	{
		SoundManager.sharedSoundManager().playButtonTapMusic();
	
		// getInstance re-localizes the popup's title, and creatView rebuilds its language list
		// from the game config before the popup manager shows it.
		SCSelectLanguagePopUp veiw = SCSelectLanguagePopUp.getInstance();
		veiw.creatView();
		SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(veiw);	
	}


	public void ShowAchievements()
	{

	}
	
	/// <summary>
	/// Called from the language popup's removePopUp after a language change, alongside
	/// updateLanguageFlag. It forwards to the main controller to relabel the grid.
	/// </summary>
	public void performLanuageChanges()
	{
		//  now pass this data to MainControler to update game screen
		SCMainController.sharedMainController().updateGridLabelLanguage();
	}
	
	/// <summary>
	/// Labels are reset first so the new language reaches each text set in setStatesForLables. The
	/// button sprite then loads from path plus "_unchecked", e.g. path p loads p_unchecked.
	/// </summary>
	public void updateLanguageFlag(string path)
	{
		setStatesForLables();
		SC.Log(path);
		languageSelectButtonImage.sprite = SCUtil.LoadSprite(path+"_unchecked");
	}

	
	public void RateUsPressed()
	{
		SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(SCRateUsPopUp.sharedInstance);
	}

	public void InviteFreindsPressed()
	{
		SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(SCInviteFriends.getInstance());
	}

	public void FacebookButtonClicked()
	{
		Application.OpenURL("https://fanpage.example/game");

		// The page opens on every tap, but only status 0 advances to 1 and swaps the label for the
		// claim button, so later taps just reopen the page.
		if (ELUserDefaults.sharedInstance ().getIntValue ("FacebookLikeRewardStatus", 0) == 0) {
			// change the state of like button to claim
			// showing claim facebookButton

			ELUserDefaults.sharedInstance ().setIntValue ("FacebookLikeRewardStatus", 1);
			facebooklbl.SetActive (false);
			facebookButton.gameObject.SetActive (true);

		}

	}

	public void ClaimFacebookButtonClicked()
	{
		
		// Writes status 2, then adds FACEBOOK_LIKE_GEMS_COUNT gems through the main controller
		// with the "fBRewardBucks" tag.
		ELUserDefaults.sharedInstance().setIntValue("FacebookLikeRewardStatus", 2);

		SCMainController.sharedMainController().updateAndLogCurrency("",Constants.FACEBOOK_LIKE_GEMS_COUNT,kGArithmaticOperationType.kGArithmaticAdd,kGPremiumItemType.kItemGem,"fBRewardBucks","");

		// A new GameObject hosts the bezier star effect. It starts at the button's position and
		// uses the gem icon sprite, with the same count as the gems granted.
		GameObject gameObject = new GameObject();
		SCBezierEffectControlLayer bezierDisplay = (SCBezierEffectControlLayer) gameObject.AddComponent(typeof(SCBezierEffectControlLayer));
		bezierDisplay.createBezierStars(facebookButton.transform.position, Constants.FACEBOOK_LIKE_GEMS_COUNT, kBezierEffectType.kBezierEffectTypeBuck, "Common/gem_icon", 0.2f);

		facebookButton.interactable = false;
		facebookButton.GetComponentInChildren<Text>().text = "You have claimed your reward";
	}

    public void FeedbackBtnPressed (){

        SCUser user = SCGameState.sharedGameState().getUser();

        string level = user.getLevel().ToString ();
        string userId = user.getUserId ();
        string gems = user.getBucks ().ToString ();
        string coins = user.getCoins ().ToString ();
        string xp = user.getExperience ().ToString ();

        // Mail body: one line each for level, user id, gems (bucks), coins, XP and build version.
        string playerId = "User Level: " + level + "\nUser Id: " + userId 
            + "\nUser Gems: " + gems + "\nUser Coins: " + coins
            + "\nUser Xps: " + xp + "\nVersion: " + VGGameConfig.sharedInstance().GetBuildVersion();

        SoundManager.sharedSoundManager().playButtonTapMusic();


		// The subject gets store and platform suffixes, then a semicolon and the feedback address
		// are appended. openEmailDialog receives that joined string as a single argument.
		string feedback = "Feedback-Farm Day Village Farming";
		if(VGGameConfig.sharedInstance().isAmazonBuild())
		{
			feedback+= " Amazon";
		}

		if(Constants.IsIOSDevice())
		{
			feedback+=" iOS";
		}
            openEmailDialog(this,feedback + ";"+ SCGameConstants.sharedGameConstants().getFeedBackEmailAddress(),playerId);
    }


    /// <summary>
    /// The body gets a leading space when non-empty, e.g. "abc" becomes " abc". Only Android sends
    /// mail: subject-and-address, body, two empty strings and "F" go to sendEmail on the plugin's
    /// static instance, and the using blocks dispose both Java handles. On other platforms the call
    /// does nothing.
    /// </summary>
    private void openEmailDialog(IMailResponceHandler _pdelegate, string extras, string parametrs) {
        string strInfo;
        strInfo=""; 

        if(parametrs.Length>0)
            strInfo =strInfo+ " "+parametrs;
        if(Constants.IsAndroidDevice()) {
            object[] args = new object[5];
            args[0] = extras;
            args[1] = strInfo;
            args[2]= "";
            args[3]= "";
            args[4]= "F";
            using(AndroidJavaClass  localgameUtils = new AndroidJavaClass ("com.ids.biglittlefarmerutils.BigLittleFarmerUtils"))
            {
                using(AndroidJavaObject  utilsObject = localgameUtils.CallStatic<AndroidJavaObject> ("instance"))
                {
                    utilsObject.Call("sendEmail", args);    
                }
            }

        }
    }
    /// <summary>
    /// Closes the settings popup, then waits 0.75 seconds in a coroutine on this component before
    /// showing the redeem popup. Unity stops that coroutine if this object is deactivated or
    /// destroyed first.
    /// </summary>
    public void RedeemRewardBtnPressed()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();

        StartCoroutine(ShowRedeemPopupDelayed());
    }

    IEnumerator ShowRedeemPopupDelayed()
    {
        yield return new WaitForSeconds(0.75f);
        SCRewardCodePopup popup = SCRewardCodePopup.getInstance();
        SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(popup);
    }

    /// <summary>
    /// Follows the same close, wait 0.75 seconds and show pattern, opening the recover-game popup
    /// instead.
    /// </summary>
    public void FixIssueBtnPressed()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();

        StartCoroutine(ShowFixIssuePopupDelayed());
    }

    IEnumerator ShowFixIssuePopupDelayed()
    {
        yield return new WaitForSeconds(0.75f);
        SCRecoverGamePopUp popup = SCRecoverGamePopUp.getInstance();
        SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(popup);
    }

    public void ReportIssuePressed()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();
        // Hands the report mail to the rate-us manager with this layer as its
        // IMailResponceHandler.
        SCGameState.sharedGameState().getRateUsManager().sendReportIssueEmail(this);
    }

	public void PrivacyPolicy()
	{
		UserConsentDialog1 popup = UserConsentDialog1.Instance();
		SCGameState.sharedGameState().getPopUpManager().addAndShowPopUp(popup);
	}


    public void onMailResponce(EmailResult responce) {
    }

}
