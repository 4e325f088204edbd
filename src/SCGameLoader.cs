/*
 * Drives game start-up through a lazily created shared instance, whose construction runs the whole
 * set-up. Init resets the progress fields and picks a language, from PlayerPrefs or from the
 * system language, and loads its localization file. It then loads the game configuration, checks
 * the language against the supported languages and configures the shared VGGameLoader. Loading is
 * started with this object as delegate only when that set-up succeeds. The loader then calls back
 * gameLoaderSuccess, which builds the UI, reads the JSON data and shows popups, or
 * gameLoaderFailed, which shows a report popup. It also calls startStorePopulateForStore to read
 * one SQLite store.
 */
using UnityEngine;

public class SCGameLoader : VGGameLoaderDelegate, ELDialogDelegate
{

	/// <summary>
	/// Null until the first sharedSCGameLoader call and again after Reset.
	/// </summary>
	private static SCGameLoader sharedSCGameLoader_;
	
	/**
	 * Map that stores all assets for which animationVersioning is applied.
	 */
	private ELMap animMap;
	/**
	 * Dialog object that would be used for asking retry option to the usern whenever required. 
	 */

	private ELDialogView dialogAlert_;

	private kVGGameLoaderState loaderState_;

	private string message_;

	/**
	 * Loader status code that would help to understand what's going on so that appropriate action can be performed.
	 */

	private int loaderStatusCode_;

	/*
	 * Progress of the loader. 
	 */
	private float current_progress_;

	/*
	 * Total download size
	 */
	private float totalResourceToBeDownloaded_;

	/*
	 * Downloaded size
	 */
	private float currentDownloadedResourceCount_;
	/*
	 * Check to represent that loaderr would be handling case of game restart
	 * as the game session is expired
	 */
	private bool isRestartCase_;
	/*
	 * Check to represent that resource downloading is complete
	 */
	private bool resourcesDownloaded_;
	/*
	 * Check to represent that resource downloading is complete
	 */
	private bool gameMsgsImagesDownload_;
	/*
	 * Check to represent that restart process is in progress
	 */

	private bool restartInProgress_;

	/*
	 * Init function
	 */
	public static SCGameLoader sharedSCGameLoader()
	{
		// The first call builds the instance, and the constructor starts the loading, so this call
		// sets off the whole start-up.
		if (sharedSCGameLoader_ == null)
		{
			sharedSCGameLoader_ = new SCGameLoader();
		}
		return sharedSCGameLoader_;
	}
	
	private SCGameLoader()
	{
		// If configuration fails, the instance still exists but no loading is started from here.
		if (initSCGameLoader() == true)
		{
            VGGameLoader.sharedInstance().startLoading(this);
		}
	}
	/*
	 * Release the shared resources, that are being held by SCGameLoader.
	 */

	public void Reset()
	{
		// Only the static reference is cleared, so the next sharedSCGameLoader call builds a fresh
		// instance and runs init and loading again.
		sharedSCGameLoader_ = null;
	}
	/*
	 * check if resource defined in the map is an animation or not
	 */
	public bool isAnimation(string storeKey = "")
	{
		// Any stored value other than 0 counts as an animation.
		if (animMap.getIntValueForKey(storeKey) != 0)
		{
			return true;
		}
		return false;
	}
	
	// Utility Methods
	
	private bool initSCGameLoader()
	{
		// Stays false unless the game configuration loads at the step below.
		bool ret = false;
		animMap = new ELMap();
		
		resourcesDownloaded_ = false;
		gameMsgsImagesDownload_ = false;
		
		loaderStatusCode_ = VGConstants.VG_LOADER_STATUS_CODE_NONE;
		totalResourceToBeDownloaded_ = 0.0f;
		currentDownloadedResourceCount_ = 0.0f;
		
		current_progress_ = 0.0f;
		
		// set all assets for which animation versioning is required
		ELMapI animAssetIds = new ELMapI();
		
		// These asset ids are handed to configure together with the chosen language.
		animAssetIds.setKeyValue(1, new ELInt(1));
		
		animAssetIds.setKeyValue(2, new ELInt(2));
		
		animAssetIds.setKeyValue(3, new ELInt(3));
		
		// Language selection logic
		
		kVGLangugaeCode lang = kVGLangugaeCode.kVGLangugaeCode_en;
		
		// -1 is the sentinel for "no language saved yet".
		int storedLangCode = PlayerPrefs.GetInt("currentLangCode", -1);
				
		// With no saved language, the system language is only a guess until the configuration is
		// read, so English is loaded first as the fallback text.
		if (storedLangCode == -1) {
			lang = SCUtil.getLanguageCode(Application.systemLanguage);
			loadLocalizationFileForLanguageCode("en");
		}else {
			// A saved code is trusted as is: its file is loaded here, and the supported-language
			// check below runs only when nothing was saved.
			lang = (kVGLangugaeCode) storedLangCode;
			
			string langStr = VGUtil.getLanguageStringFromCode(lang);
			loadLocalizationFileForLanguageCode(langStr);
		}
		
		// The supported languages and the forced language come from the configuration, so they can
		// only be checked after it has loaded.
		if (VGGameLoader.sharedInstance().loadGameConfiguraion(this) == true) {
			if (storedLangCode == -1) {
				string key = ((int) lang).ToString();
				ELMap supportedLanguages = VGGameConfig.sharedInstance().getSupportedLanguages();
				// The guessed system language is kept only if the configuration lists its numeric
				// code as a key; otherwise the configured forced language is used.
				if (supportedLanguages == null || supportedLanguages.getValueForKey(key) == null)
				{
					string langStr = VGGameConfig.sharedInstance().getForcedGameLanguageCode();
					
					// For example, a forced code of "en" or "" gives English with no reload,
					// because the English file was already loaded on the first-launch path.
					if (langStr.Equals("en") == true || langStr.Equals("") == true) {
						lang = kVGLangugaeCode.kVGLangugaeCode_en;
					}else {
						lang = VGUtil.getLanguageCodeFromString(langStr);
						loadLocalizationFileForLanguageCode(langStr);
					}
				}else {
					string langStr = VGUtil.getLanguageStringFromCode(lang);
					// English is skipped because its file is already loaded; any other supported
					// language replaces the fallback file.
					if (langStr.Equals("en") == false)
					{
                        loadLocalizationFileForLanguageCode(langStr);
					}
				}
			}
			
			VGGameLoader.sharedInstance().configure<SCConnectObject, SCConfigObject>(lang, animAssetIds);
			ret = true;
		}
		
		return ret;
	}
	
	// VGGameLoaderDelegate
	
	public Vector2 getWindowSize()
	{
        // Returns the same fixed size on every device.
        return new Vector2(1536f, 2048f);
	}
	
	/// <summary>
	/// proceedToLoadUI takes a dt argument but doesn't read it, so the 1.0f has no effect.
	/// </summary>
	public void gameLoaderSuccess(VGGameLoader aLoaderObj)
	{
		// Do what ever has to be done after successful load from the server
		
		proceedToLoadUI(1.0f);
		SCDownloadHelper.sharedSCDownloadHelper().loadDataFromJson();
		
		SCControlLayer.sharedControlLayer(true).checkAndShowAllPopups();
	}
	
	public void scheduleReportingPopUp()
	{
		if (VGGameLoader.sharedInstance().getGameStatus() == true)
		{
			showReportErrorPopUp();
		}
		else
		{
			showReportErrorPopUp();
		}
	}
	void showReportErrorPopUp()
	{
		// The button labels, title and message are all looked up by locale key, so they follow the
		// language chosen during init.
		string btnReport = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_REPORT_THIS_ERROR);
		string btnRecover = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_RECOVER);

		string errorTitle = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_LOADING_FAIL_STATUS);
		string errorMsg = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_REPORT_THIS_ISSUE_STATUS);
		
		// Uses the shared dialog instance, not dialogAlert_, and sets no delegate or tag on it.
		ELDialogView dialogAlert = ELDialogView.getInstance();
		dialogAlert.setTitle(errorTitle, errorMsg, btnReport, btnRecover);
		
		dialogAlert.showDialog();

	}
	
	/// <summary>
	/// The fail message and status code are not copied into message_ or loaderStatusCode_, so
	/// showErrorDialogWithStatusCode does not see them.
	/// </summary>
	public void gameLoaderFailed(VGGameLoader aLoaderObj, string aFailMessage, int statusCode)
	{
		//Do what ever has to be done once stopped loading.
        scheduleReportingPopUp();
	}

	/*
	 * Method to show alertview to begin load, in case of any error.
	 * 
	 * Note: It's handling all cases at this moment, once the new requirements are finalized
	 * it can be modified.
	 */
	private void showErrorDialogWithStatusCode(float dt)
	{
		// Cleared only by the force-update and game-close branch, which uses SCUserMessagePopUp
		// instead of dialogAlert_.
		bool showDefaultDialog = true;
		if (loaderStatusCode_ == Constants.VG_LOADER_STATUS_CODE_FORCE_UPDATE ||
		    loaderStatusCode_ == Constants.VG_LOADER_STATUS_CODE_GAME_CLOSE)
		{
			showDefaultDialog = false;
			
			// These defaults suit force update; for game close they are replaced by an empty back
			// title, the force-close action, the OOPS title and an OK button.
			string backButtonTitle = "default";
			kUserMessageActionEvent actionEvent = kUserMessageActionEvent.kActionForceUpgrade;
			string title = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_INFORMATION");
			string customOk = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_UPDATE");
			if (loaderStatusCode_ == Constants.VG_LOADER_STATUS_CODE_GAME_CLOSE)
			{
				backButtonTitle = "";
				actionEvent = kUserMessageActionEvent.kActionForceClose;
				title = ELLocaleManager.EL_LOCAL_VALUE_CHAR("OOPS_TEXT");
				customOk = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_OK");
			}
			SCUserMessageMeta userMessageMeta = new SCUserMessageMeta(title, 
				message_, backButtonTitle, customOk, actionEvent, "", false);

			// The popup is created and shown by getInstance; its return value is not kept.
			SCUserMessagePopUp.getInstance(userMessageMeta, false);
		}
		else if (loaderStatusCode_ == Constants.VG_LOADER_STATUS_CODE_QUOTA_EXCEED)
		{
		}
		else if (loaderStatusCode_ == Constants.VG_LOADER_STATUS_CODE_OPTIONAL_UPDATE)
		{
			// For an optional update, the buttons are continue and update.
			dialogAlert_.setTitle(string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_INFORMATION")),
				string.Format(message_), string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_CONTINUE")),
				string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_UPDATE")));
		}
		else if (loaderStatusCode_ == Constants.VG_LOADER_STATUS_CODE_META_DATA_ERROR)
		{
			dialogAlert_.setTitle(string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_CONNECTION_LOST")),
				string.Format(message_), string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_OK")),
				null);
		}
		else if (loaderStatusCode_ == Constants.VG_LOADER_STATUS_CODE_USER_STATE_ERROR)
		{
			dialogAlert_.setTitle(string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_CONNECTION_LOST")),
				string.Format(message_), string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_RETRY")),
				string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_EXIT")));
		}
		else if (loaderStatusCode_ == Constants.VG_LOADER_STATUS_CODE_CONFIG_FAILED)
		{
			dialogAlert_.setTitle(string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_CONNECTION_LOST")),
				string.Format(message_), string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_EXIT")),
				null);
		}
		else if (loaderStatusCode_ == Constants.VG_LOADER_STATUS_CODE_GAMESTATE_MISMATCH)
		{
			dialogAlert_.setTitle(string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_GAMESTATE_MISMATCH")),
				string.Format(message_), string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_EXIT")),
				null);
		}
		else if (showDefaultDialog == true)
		{
			dialogAlert_.setTitle(string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_CONNECTION_LOST")),
				string.Format(message_), string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_RETRY")),
				string.Format(ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_EXIT")));
		}
		
		// Reached for every code except force update and game close, including quota exceed, which
		// sets no text of its own. The dialog gets this loader as delegate and the status code as
		// tag.
		if (showDefaultDialog == true)
		{
			dialogAlert_.delegate__ = this;
			dialogAlert_.tag = loaderStatusCode_;
			dialogAlert_.showDialog();
		}
	}
	
	public bool getRestartInProgress(){
		return restartInProgress_ ;
	}
	
	public void gameLoaderProgress(VGGameLoader aLoaderObj, kVGGameLoaderState aLoaderState)
	{
	}

	public kELSqliteDbstatusCode startStorePopulateForStore(int aStoreId)
	{
		SC.Log("SCGameLoader:startStorePopulateForStore");
		
		// Each call opens a new database instance for the store's path; an open failure is
		// returned at once without running a query.
		string storePath = VGLoadUtil.getStorePathForId(aStoreId);
		ELSqliteStatus status = new ELSqliteStatus();
		ELSqliteDbManager dbInstance = ELSqliteDbManager.getNewInstance(storePath, 1, ref status);
		kGStoreId storeId = (kGStoreId)aStoreId;

		if (status.statusCode == kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk)
		{
			// The store id picks both the stores row id (1, 2 or 3) and the store type that
			// receives the selected rows.
			switch(storeId) {
			case kGStoreId.kGStoreIdSCVGObject:
			{
				string query = "select " + VGStore.getQueryCols() + " from stores where _id = " + 1;
				SC.LogQuery(query);
				dbInstance.execSelectQuery<SCVGStore>(query, status);
				if (status.statusCode != kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk)
				{
					return status.statusCode;
				}
			}
				break;
			case kGStoreId.kGStoreIdConfigs:
			{
				string query = "select " + VGStore.getQueryCols() + " from stores where _id = " + 2;
				SC.LogQuery(query);
				
				dbInstance.execSelectQuery<SCVGConfigurationStore>(query, status);
				if (status.statusCode != kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk)
				{
					return status.statusCode;
				}
			}
				break;
			case kGStoreId.kGStoreIdOperations:
			{
				string query = "select " + VGStore.getQueryCols() + " from stores where _id = " + 3;
				SC.LogQuery(query);
				
				dbInstance.execSelectQuery<SCVGOperationsStore>(query, status);
				if (status.statusCode != kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk)
				{
					return status.statusCode;
				}
			}
				break;
				
			}
		}else {
			return status.statusCode;
		}
		// Also returned for a store id outside the three cases, where no query runs.
		return kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk;
	}

	public float getCurrentProgress()
	{
		return current_progress_;
	}

	private void proceedToLoadUI(float dt)
	{		
		// Language-dependent tutorial tasks run before the main controller loads its objects.
		SCGameState.sharedGameState(true).getTutorialManager().performLanguageChangedTasks();
		
		SCMainController.sharedMainController(true).loadObjects();
		
		//Performing this operation in place of moving to grow state. as the app is launching.
		SCGameState.sharedGameState(true).getTutorialManager().isTutorialActive();

		// Pending purchases are consumed only when no tutorial is active.
		if (SCGameState.sharedGameState(true).getTutorialManager().isTutorialActive() == false) {
			SCInAppOverlay.sharedInstance().consumeAllPendingPurchases();
		}
	}
	
	void loadLocalizationFileForLanguageCode(string languageCode)
	{
		// A code that starts with an underscore supplies its own separator. Example: "en" gives
		// "el_local_en", and "_en" gives "el_local" + "_en", also "el_local_en".
		string resourceName = (languageCode.IndexOf("_") == 0? "el_local": "el_local_") + languageCode;
		
        string inputPath = SCUtil.getResourcePath("2/4/9/2", "/" + resourceName, "Localizable/" + resourceName, false, "Localizable");
        
		ELLocaleManager.sharedInstance().configure(inputPath);
	}

}
