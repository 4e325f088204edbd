/*
 * Runs the title and loading menu and starts the "Game" scene. Awake publishes the instance,
 * starts the sunburst spin and defers remote-value setup to the end of the first frame. Start
 * schedules the remove-ads restore check, starts the smoke effect, pulses the play button and
 * applies the saved language. The play button either plays the intro video or loads "Game"
 * asynchronously, holding activation until loading is nearly done. The in-app delegate callbacks
 * and RestoreRemoveAds share the "Ads" PlayerPrefs key; a value of 1 means remove-ads is owned and
 * the menu button is disabled and greyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
public class LoadingHandler : MonoBehaviour, IMailResponceHandler, ELInAppCWrapperDelegate
{
	public static LoadingHandler Instance;
	/// <summary>
	/// LoadingScreen and TitleScreen are switched in opposite directions, so only one of them is
	/// visible at a time.
	/// </summary>
	[SerializeField]
	private GameObject LoadingScreen, staticLoading;
	[SerializeField]
	private GameObject TitleScreen;
	[SerializeField]
	private GameObject disclaimerScreen;
	/// <summary>
	/// Assigned by StartLoadingGame and polled by LoadGame, so LoadGame must only start after that
	/// assignment.
	/// </summary>
	private AsyncOperation sceneLoading;
	[SerializeField]
	private Image loadingFiller;
	[SerializeField]
	private Image sunBurst;
	[SerializeField]
	private VideoPlayer videoPlayer;
	[SerializeField]
	private GameObject[] ButtonsToShake;
	[SerializeField]
	private ParticleSystem smokeParticle;
	[SerializeField]
	private GameObject playButton;
	[SerializeField]
	private AudioClip buttonTap;
	[SerializeField]
	private Text RemoveAdsLabel, FAQ_Label, DisclaimerLabel, PrivacyPolicyLabel, FbLikeUsLabel, DisclaimerDialogLabel, DisclaimerText, LoadingTipText;
	private AudioSource audioSource;
	[SerializeField]
	private GameObject adsFree;


	void Awake()
	{
		Instance = this;
		RotateSunBurst( );
		// The coroutine waits for the end of the first frame, so RemoteValues is initialized after
		// every Awake and Start has run.
		StartCoroutine (InitFb ());
	}

	void Start()
	{
		StartCoroutine (RestoreRemoveAdsHandler ());
		smokeParticle.gameObject.SetActive(true);
		var SP = smokeParticle.emission;
		SP.enabled = true;
		smokeParticle.Play();


		// The same disable-and-grey steps are repeated after a purchase, a restore and the delayed
		// restore check.
		if (PlayerPrefs.GetInt("Ads",0) == 1){
			adsFree.GetComponent<Button> ().enabled = false;
			adsFree.GetComponent<Image> ().color = Color.gray;

		}
		audioSource = GetComponent<AudioSource> ();
		// setLoopClamp keeps repeating a 0.5 s scale to 0.985, which gives a pulsing play button.
		LeanTween.scale (playButton, new Vector2 (.985f, .985f), .5f).setLoopClamp ();
		UpdateMenus (PlayerPrefs.GetInt ("currentLangCode", 0));
	}

	/// <summary>
	/// Waits 1 s and then starts RestoreRemoveAds, which waits another 2 s. The ownership check
	/// therefore runs about 3 s after Start, and only on Android with a connection.
	/// </summary>
	public IEnumerator RestoreRemoveAdsHandler()
	{
        yield return new WaitForSeconds(1f);
        if (SCUtil.GetIsInternetConnected () && Constants.IsAndroidDevice()) {
			StartCoroutine (RestoreRemoveAds ());
		} 
    }

	private IEnumerator InitFb() {
		yield return new WaitForEndOfFrame ();
		RemoteValues.Instance.iniliaze ();
	}


	void OnEnable(){
		PlayerPrefs.SetInt ("Story", 1);
	}
	void OnDisable () {
    }
    private void OnDestroy()
    {
    }
    private void VideoPlayer_errorReceived(VideoPlayer source, string message)
	{
		ShowTitleScreen ();
	}

	/// <summary>
	/// Schedules the switch to loading 92 s after preparation, whether or not the video has ended,
	/// and hides the static placeholder after 1 s. Any exception is swallowed.
	/// </summary>
	private void VideoPlayer_prepareCompleted(VideoPlayer source)
	{
		try
		{
			LeanTween.delayedCall (92f, () => {
				VideoPlayer_loopPointReached (source);
			});

			LeanTween.delayedCall (1f, () => {
				staticLoading.SetActive(false);
			});
		}catch(Exception) {}
	}


	private void VideoPlayer_loopPointReached(VideoPlayer source)
	{

		try{
			if (source != null) {
				source.Pause ();
			}
		if(LoadingScreen != null)
		{
			TitleScreen.SetActive(false);
		}
		LoadingScreen.SetActive(true);
		StartLoadingGame();
		}catch(Exception){

		}
	}


	public void PrivacyPolicy()
	{
		Application.OpenURL("http://zaltaren.com/privacy-policy.html");
	}

	public void ShowTitleScreen()
	{
		LoadingScreen.SetActive(false);
		TitleScreen.SetActive(true);
	}

	public void StartLoadingGame()
	{
		TitleScreen.SetActive(false);
		LoadingScreen.SetActive(true);
		// With allowSceneActivation off, Unity loads the scene but does not switch to it until
		// LoadGame re-enables activation.
		sceneLoading = SceneManager.LoadSceneAsync ("Game");
		sceneLoading.allowSceneActivation = false;
		StartCoroutine(LoadGame());
	}

	IEnumerator LoadGame()
	{
		smokeParticle.Stop();
		var SP = smokeParticle.emission;
		SP.enabled = false;
		smokeParticle.gameObject.SetActive(false);
		// While activation is held, Unity stops reporting progress at 0.9, so the 0.8 threshold is
		// always reached. The filler shows raw progress; for example, 0.45 fills the bar 45%, and
		// it stops before full.
		while (sceneLoading.progress < 0.8f)
		{
			loadingFiller.fillAmount = sceneLoading.progress;
			yield return null;
		}		
		sceneLoading.allowSceneActivation = true;
		PlayerPrefs.SetInt ("Story", 1);
        Debug.Log("Here i am");
		yield return null;
	}

	public void SkipStory()
	{
		PlayerPrefs.SetInt ("Story", 1);
		TitleScreen.SetActive(false);
		LoadingScreen.SetActive(true);
		StartLoadingGame();
	}
	

	public void PrivacyPolicyButtonAction()
	{
		audioSource.PlayOneShot(buttonTap);
		Application.OpenURL("http://zaltaren.com/privacy-policy.html");
	}

	public void FacebookButtonAction()
	{
		audioSource.PlayOneShot(buttonTap);
		Application.OpenURL("https://www.facebook.com/examplegamepage");
	}

	public void SupportButtonAction()
	{
		audioSource.PlayOneShot(buttonTap);
		Application.OpenURL("http://zaltaren.com/FarmDayFaqs.html");
	}

	public void DesclaimerButtonAction()
	{
		audioSource.PlayOneShot(buttonTap);
		disclaimerScreen.SetActive(true);
	}

	public void RemoveAdsButtonAction()
	{
		audioSource.PlayOneShot(buttonTap);
		InAppPurchaser.instance.BuyProduct ("com.bag.farmvillegss.removeads", this);
	}

	/// <summary>
	/// Loads saved special offers before starting. An empty file leaves InAppPurchaser.GowOffers
	/// unchanged.
	/// </summary>
	public void PlayGameButtonAction()
	{
		string offerString = ELFileUtil.getStringFromFile (Application.persistentDataPath + "//SpecialOffers.txt");
		if (offerString != "") {

			InAppPurchaser.GowOffers = JsonHelper.FromJson<SpecialOffer> (offerString);
		}
			
		audioSource.PlayOneShot(buttonTap);

		try
		{
			if(PlayerPrefs.GetInt("Story", 0) == 0)
			{

				// systemMemorySize is in megabytes. Devices with 1024 MB or less skip the intro
				// video and load directly.
				if(SystemInfo.systemMemorySize <= 1024)
                {
					TitleScreen.SetActive(false);
					LoadingScreen.SetActive(true);
					StartLoadingGame();
				}
				else
				{
					TitleScreen.SetActive(false);
				videoPlayer.Play();
				}
			}
		else
		{
			TitleScreen.SetActive(false);
			LoadingScreen.SetActive(true);
            StartLoadingGame();

		}}catch(Exception){

		}
	}


	#region Inapp Delegate
	public void onMailResponce(EmailResult responce)
	{

	}

	public void failedToLoadProducts()
	{
	}

	public void productsLoadedSuccessfully()
	{
	}

	public void inAppFlowEnded()
	{
	}

	public void inAppFlowStarted()
	{
	}

	public void inAppHideProgress()
	{
	}

	public void inAppShowProgress()
	{
	}

	public void onAddGems(int gems)
	{
	}

	public void onAddCoins(int coins)
	{
	}

	public void setBundleString(string bundleId)
	{
	}

	public void awardCurrency(ELInAppCTransaction transaction)
	{
    }

	public void awardFreeCurrency(ELInAppCTransaction transaction)
	{
	}

	public void failedToRestoreProduct()
	{
	}

	public void failedToConsumeProduct(ELInAppCTransaction transaction)
	{
	}

	public void failedToPurchaseProduct(string transaction)
	{
	}

	public void productConsumedSuccessfully(ELInAppCTransaction transaction)
	{

	}

	public void productPurchasedSuccessfully(InAppTransactionProduct transaction)
	{
        Debug.Log ("Purchased Successfully");
        PlayerPrefs.SetInt ("Ads", 1);
		PlayerPrefs.Save ();
		adsFree.GetComponent<Button> ().enabled = false;
		adsFree.GetComponent<Image> ().color = Color.gray;
		// Reports the conversion as RemoveAds +1 and the product id -1. The first report is sent
		// only on Android; the custom log is sent on every platform.
		if (Constants.IsAndroidDevice ())
			GameOfWhales.Converting (new Dictionary<string, long>(){ { "RemoveAds", 1 }, { "com.bag.farmvillegss.removeads", -1 } }, "Main Menu");
		CustomLogs.instance.logEvent (new Dictionary<string, long>(){ { "RemoveAds", 1 }, { "com.bag.farmvillegss.removeads", -1 } }, "Main Menu");
    }

	/// <summary>
	/// Acts only on the remove-ads product id. shouldRemove is not read.
	/// </summary>
	public void productRestoredSuccessfully(string transaction, bool shouldRemove)
	{
        if (transaction.Equals("com.bag.farmvillegss.removeads"))
        {
            Debug.Log(" productRestoredSuccessfully :  "+transaction);
            PlayerPrefs.SetInt("Ads", 1);
            PlayerPrefs.Save();
            adsFree.GetComponent<Button>().enabled = false;
            adsFree.GetComponent<Image>().color = Color.gray;
        }
	}

	public void clickOnRestore()
	{
		ELInAppCWrapper.sharedInstance().restoreStoreProducts(this);
		// Stores a pref recording that restore was requested. The restore result comes back
		// through the delegate callbacks.
		PlayerPrefs.SetInt("RestoreButtonPressed", 1);

	}
	#endregion

	public void RotateSunBurst()
	{
		if (sunBurst)
		{
			// Rotates 360 degrees over 10 s and ping-pongs forever (-1).
			LeanTween.rotate (sunBurst.rectTransform, 360, 10).setLoopPingPong (-1);
		}
	}

	

	IEnumerator ShakeBuuton()
	{
		yield return new WaitForSeconds(3f);
	}

    public void UpdateMenuLabels() {
		FAQ_Label.text = ELLocaleManager.EL_LOCAL_VALUE ("FAQ_LABEL");
		RemoveAdsLabel.text = ELLocaleManager.EL_LOCAL_VALUE ("REMOVE_ADS_LABEL");
		DisclaimerLabel.text = ELLocaleManager.EL_LOCAL_VALUE ("DISCLAIMER_LABEL");
		FbLikeUsLabel.text = ELLocaleManager.EL_LOCAL_VALUE ("FB_LIKE_US_LABEL");
		PrivacyPolicyLabel.text = ELLocaleManager.EL_LOCAL_VALUE ("PRIVACY_POLICY_LABEL");
		DisclaimerDialogLabel.text = ELLocaleManager.EL_LOCAL_VALUE ("DISCLAIMER_LABEL");
		DisclaimerText.text = ELLocaleManager.EL_LOCAL_VALUE ("DISCLAIMER_TEXT");
		LoadingTipText.text = ELLocaleManager.EL_LOCAL_VALUE (Constants.LOCALIZE_KEY_LOADING_TOOL_TIP);
        RestoreText.text = ELLocaleManager.EL_LOCAL_VALUE(Constants.RESTORE_BUTTON);
    }
	public void loadLocalizationFileForLanguageCode(string languageCode) {
		// A code already starting with "_" gets no extra separator. For example, "fr" gives
		// "el_local_fr", and "_fr" also gives "el_local_fr".
		string fileName = (languageCode.IndexOf ("_") == 0 ? "el_local" : "el_local_") + languageCode;
		string appBundlePath = SCUtil.getResourcePath ("2/4/9/2", "/" + fileName, "Localizable/" + fileName, false, "Localizable");
		ELLocaleManager.sharedInstance().configure(appBundlePath);
	}

	/// <summary>
	/// The locale manager must be configured before UpdateMenuLabels runs, because the labels read
	/// their text from it.
	/// </summary>
	public void UpdateMenus (int selectedcode) {
		string languageCode = VGUtil.getLanguageStringFromCode ((kVGLangugaeCode)(selectedcode));
		loadLocalizationFileForLanguageCode (languageCode);
		UpdateMenuLabels ();
	}
    [SerializeField] private Text RestoreText;
    [SerializeField] private GameObject RestoreButton;
    public IEnumerator RestoreRemoveAds()
	{
		yield return new WaitForSeconds (2f);
		// Asks the purchaser whether the product is owned and writes the "Ads" flag only when it
		// is. An unowned result never resets the flag to 0.
		if (InAppPurchaser.instance.ifInAppisPurchased ("com.bag.farmvillegss.removeads")) {
			PlayerPrefs.SetInt ("Ads", 1);
			PlayerPrefs.Save ();
			adsFree.GetComponent<Button> ().enabled = false;
			adsFree.GetComponent<Image> ().color = Color.gray;
		}
	}
    private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
}
