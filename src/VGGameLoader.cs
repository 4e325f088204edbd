/*
 * Singleton that drives game loading as a state machine and reports each stage to a
 * VGGameLoaderDelegate. configure must run first to create the connect object and config handler;
 * startLoading then moves through GetConfig, DownloadStores, ParseStores where the delegate
 * populates each configured store, PortGame, and Connect, which reads or seeds the saved-game
 * file. Each stage stores loaderState_ before notifying the delegate, so a restart after a failure
 * resumes at the stage that failed.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// VG game loader.
/// </summary>
public class VGGameLoader : VGConfigHandlerDelegate,VGRequestHandlerDelegate ,VGStoresHandlerDelegate  
{
	private static VGGameLoader instance_;
    ELMap gameStateData_;
	float processStartTime_;
	bool isConfigured_;
	VGGameLoaderDelegate delegate_;
	VGConfigHandler configHandler_;
	VGRequestHandler connectHandler_;
	VGStoresHandler storesHandler_;
	VGRequestHandler gamePortHandler_;
	kVGGameLoaderState loaderState_;
	bool isFailed_;
	/// <summary>
	/// Set once a success or failure is reported; handleFailed checks it so a second report is
	/// dropped, and starLoadLogic clears it for each new attempt.
	/// </summary>
	private bool delegateAlreadySent_;
	string languageCode_;
	kVGLangugaeCode languageCodeNum_;
	VGConnectObject connectObj_;
	ELMapI liableStores_;
	bool timeDiffConfigured_;
	bool useLocalTime_;
    bool isSocialActivityStarted = false;
    #region CALLBACK_VGRequestHandlerDelegate
    bool isgameload;

    /// <summary>
    /// Connect stage: picks the saved-game file from the CurrentGameState preference (1, the
    /// default, selects SampleGameState.txt, any other value the backup file), parses it, hands it
    /// to the delta manager and lets the connect object populate from it before reporting
    /// completion.
    /// </summary>
    public void vgRequestSucess(VGRequestHandler aRequestHandler) 
    {             
        SCGameLoader.sharedSCGameLoader().getCurrentProgress();
        int state = 2;
        if (state == 2)
        {        // Load saved game, if loading is success only , do flurry event.
            string gamestate;
            if (PlayerPrefs.GetInt("CurrentGameState", 1) == 1)
            {
                gamestate = ELFileUtil.getDocumentDirectoryPath() + "/SampleGameState.txt";
            }
            else
            {
                gamestate = ELFileUtil.getDocumentDirectoryPath() + "/SampleGameStateBackup.txt";
            }

            if (!ELFileUtil.doFileExist(gamestate))
            {
                // A missing file is created and filled with the bundled SampleGameState asset, and
                // that text is parsed directly instead of reading the file back.
                StreamWriter writer = File.CreateText(gamestate);
                writer.Close();
                TextAsset newgamestatefile = SCUtil.LoadTextAsset("SampleGameState");

                string dataAsJson = newgamestatefile.text.ToString();
                ELFileUtil.writeStringToFile(dataAsJson, gamestate);
                gameStateData_ = ELJsonUtil.createELMapFromString(dataAsJson);
            }
            else
            {
                // A read or parse exception fails with the user-state error and returns; a null
                // result goes to the null branch below and fails the same way.
                try
                {
                    gameStateData_ = ELJsonUtil.createELMapFromString(File.ReadAllText(gamestate));
                }
                catch (Exception)
                {
                    handleFailed(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.KG_S_CRITICAL), Constants.VG_LOADER_STATUS_CODE_USER_STATE_ERROR);
                    return;
                }

            }

            if (gameStateData_ != null)
            {
                // The state and its data section reach the delta manager before the connect object
                // parses, so they are set even when parsing fails.
                SCDeltaManager.sharedDeltaManager(true).setgameStateData(gameStateData_);
                SCDeltaManager.sharedDeltaManager(true).setPutData((ELMap)gameStateData_.getValueForKey(GConstants.kG_KEY_DATA));


                // On success delegateAlreadySent_ is set before gameLoaderSuccess, so any later
                // handleFailed in this attempt is ignored.
                if (connectObj_.populate(gameStateData_) == true)
                {
                    isgameload = true;
                    loaderState_ = kVGGameLoaderState.kVGGameLoaderState_Completed;
                    delegate_.gameLoaderProgress(this, kVGGameLoaderState.kVGGameLoaderState_Completed);
                    delegateAlreadySent_ = true;
                    delegate_.gameLoaderSuccess(this);
                }
                else
                {
                    Debug.Log("Parsing Failed");
                    handleFailed(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.KG_S_CRITICAL), Constants.VG_LOADER_STATUS_CODE_USER_STATE_ERROR);
                }
            }
            else
            {
                handleFailed(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.KG_S_CRITICAL), Constants.VG_LOADER_STATUS_CODE_USER_STATE_ERROR);
            }
     
        }       // State Connect
        else if (state == 3)
        {
            startConnectRequest();
        }

	}
	
	public void vgRequestFailed(VGRequestHandler aRequestHandler, int astatusCode) {
	}

    public bool getGameStatus()
    {
        return isgameload;
    }
    #endregion
	
	/// <summary>
	/// Created on the first call; later calls return the same loader, so its state carries over
	/// between loading attempts.
	/// </summary>
	public static VGGameLoader sharedInstance()
	{
		if (instance_ == null)
		{
			instance_ = new VGGameLoader();
		}
		return instance_;
	}

	/// <summary>
	/// Does nothing without a delegate; otherwise stamps the start time, reports Connect and runs
	/// the Connect stage synchronously with no request handler.
	/// </summary>
	void startConnectRequest()
	{
		
		SC.Log ("VGGameLoader.startConnectRequest");
		if (delegate_ == null) {
			return;
		}
 
        processStartTime_ = System.DateTime.Now.Ticks;

        loaderState_ = kVGGameLoaderState.kVGGameLoaderState_Connect;
		delegate_.gameLoaderProgress (this, kVGGameLoaderState.kVGGameLoaderState_Connect);

         vgRequestSucess(null);

    }
	
   

    /// <summary>
    /// Calls after the first are ignored, so the connect and config classes and the language stay
    /// as first given; the suffix comes from VGUtil.getLanguageCode, e.g. French gives _fr and
    /// English an empty string.
    /// </summary>
    public void configure<CustomConnectClass, CustomConfigClass>(kVGLangugaeCode aLanguageCode, ELMapI theLiableStores)
       where CustomConnectClass : VGConnectObject, new()
       where CustomConfigClass : VGConfigObject, new() {
		if (isConfigured_) {
			SC.Log ("Call Ignored... GameLoad class already configured...");
			return;
		}
		languageCode_ = VGUtil.getLanguageCode (aLanguageCode);
		languageCodeNum_ = aLanguageCode;
		CustomConnectClass ccustomObj = new CustomConnectClass ();
		connectObj_ = ccustomObj;

		CustomConfigClass customObj = new CustomConfigClass ();
		configHandler_ = new VGConfigHandler (this);
		configHandler_.configObj_ = customObj;

		isConfigured_ = true;

		SC.Log ("Configured");
	}

	public long getServerTime()
	{
		// DateTime ticks are 100 ns, so dividing by 10,000,000 gives whole seconds of the local
		// DateTime.Now.
		return (System.DateTime.Now.Ticks/10000000);
	}

	public void startLoading(VGGameLoaderDelegate aDelegate)
	{
		starLoadLogic (aDelegate);
	}
	
	/// <summary>
	/// Ignored once Completed, and while a load is running unless the last attempt failed. A fresh
	/// loader moves from None to GetConfig; a failed one reruns the stage kept in loaderState_,
	/// e.g. a failure in ParseStores calls storeHandlerSuccess again with the existing stores
	/// handler.
	/// </summary>
	void starLoadLogic(VGGameLoaderDelegate aDelegate)
	{
		if (loaderState_ == kVGGameLoaderState.kVGGameLoaderState_Completed) {
			return;
		}
		
		if ((loaderState_ != kVGGameLoaderState.kVGGameLoaderState_None) && (isFailed_ == false)) {
			return;
		}
		
		// The new delegate replaces any earlier one before any progress is sent.
		delegate_ = aDelegate;
		
		SC.Log ("VGGameLoader. startLoadLogic 1");
		
		if (loaderState_ == kVGGameLoaderState.kVGGameLoaderState_None) {
			SC.Log("calling GMAINCLASS gameLoaderProgress");
			loaderState_ = kVGGameLoaderState.kVGGameLoaderState_GetConfig;
			delegate_.gameLoaderProgress(this, kVGGameLoaderState.kVGGameLoaderState_GetConfig);
		}
		SC.Log ("VGGameLoader starLoadLogic");
		// Cleared for each attempt so a failure in this run can be reported again.
		delegateAlreadySent_ = false;
		switch (loaderState_) {
		case kVGGameLoaderState.kVGGameLoaderState_SocialConnect:
			SC.Log ("VGGameLoader.startLoadLogic case kVGGameLoaderState_SocialConnect");
			break;
			
		case kVGGameLoaderState.kVGGameLoaderState_GetConfig:
			SC.Log ("VGGameLoader.startLoadLogic case kVGGameLoaderState_GetConfig");
			startConfigRequest ();
			break;
			
		case kVGGameLoaderState.kVGGameLoaderState_DownloadStores:
			SC.Log ("VGGameLoader.startLoadLogic case kVGGameLoaderState_DownloadStores");
			
			SC.Log ("VGGameLoader.startLoadLogic case kVGGameLoaderState_DownloadStores COnfiguration done");
			startStoresUpdateRequest ();	
				SC.Log ("VGGameLoader.startLoadLogic case kVGGameLoaderState_DownloadStores Stores updated done");
			break;
			
		case kVGGameLoaderState.kVGGameLoaderState_ParseStores:
			SC.Log ("VGGameLoader.startLoadLogic case kVGGameLoaderState_ParseStores");
			storeHandlerSuccess (storesHandler_);
			break;

		case kVGGameLoaderState.kVGGameLoaderState_PortGame:
             startAmazonUserPortRequest(); 
            break;

		case kVGGameLoaderState.kVGGameLoaderState_Connect:
                startConnectRequest();
		          break;
		}
	}
	
	/// <summary>
	/// Needs configure to have created configHandler_; the handler holds this loader as its
	/// delegate, whose configHandlerSuccess moves on to the stores download.
	/// </summary>
	void startConfigRequest()
	{
		if (delegate_ == null) {
			return;
		}
        SC.Log("VGGameLoader.startConfigRequest");
        
		loaderState_ = kVGGameLoaderState.kVGGameLoaderState_GetConfig;

		delegate_.gameLoaderProgress (this, kVGGameLoaderState.kVGGameLoaderState_GetConfig);

		configHandler_.start ();
	}
	
	
	#region CALLBACK_VGConfigHandlerDelegate
	public void configHandlerSuccess(VGConfigHandler theCurrConfigHandler)
	{

		SC.Log ("VGGameLoader:configHandlerSuccess");
		startStoresUpdateRequest ();
	}
	
	public void configHandlerFailed(VGConfigHandler theCurrConfigHandler, string anErrorMessage, int aStatusCode)
	{
	}
	#endregion
	
	/// <summary>
	/// The stores handler is created once and reused for later downloads, with this loader as its
	/// delegate; storeHandlerSuccess continues from here.
	/// </summary>
	void startStoresUpdateRequest ()
	{		SC.Log ("VGGameLoader:startStoresUpdateRequest");
		if (delegate_ == null) {
			return;
		}		
			
		loaderState_ = kVGGameLoaderState.kVGGameLoaderState_DownloadStores;		
		delegate_.gameLoaderProgress (this, kVGGameLoaderState.kVGGameLoaderState_DownloadStores);	
		if (storesHandler_ == null) 
		{
			
			storesHandler_ = new VGStoresHandler (this);		
		}		
		storesHandler_.start ();
	}

	
	/// <summary>
	/// Throws if configure has not run, since configHandler_ is created there.
	/// </summary>
	public VGConfigObject getConfigObj()
	{
		return configHandler_.GetConfigObject ();
	}
	#region CALLBACK_VGStoresHandlerDelegate
	public void storeHandlerSuccess(VGStoresHandler aHandler)
	{
		SC.Log ("VGGameLoader:storeHandlerSuccess");
        VGLoadUtil.getStorePathForId (1);
		// Continues only if every store parsed Ok. An empty store list returns None, so loading
		// is reported as failed as well.
		if (startStoresParsing () == kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk) {
			startAmazonUserPortRequest ();
		} else {
			handleFailed (ELLocaleManager.EL_LOCAL_VALUE_CHAR(GConstants.KG_L_CRITICAL), VGConstants.VG_LOADER_STATUS_CODE_CONFIG_FAILED);
		}
	}
	
	/// <summary>
	/// Records and reports the PortGame stage, then goes straight to the Connect stage.
	/// </summary>
	void startAmazonUserPortRequest ()
	{
		SC.Log ("VGGameLoader::startAmazonUserPortRequest");
		if (delegate_ == null) {
			return;
		}
		
		loaderState_ = kVGGameLoaderState.kVGGameLoaderState_PortGame;
		
		delegate_.gameLoaderProgress (this, kVGGameLoaderState.kVGGameLoaderState_PortGame);
        startConnectRequest();
	}
	
	public void storeHandlerFailed(VGStoresHandler aHandler)
	{
	}
	#endregion
	
	/// <summary>
	/// Asks the delegate to populate each store id from the config object in list order, stopping
	/// at the first code other than Ok and returning it; e.g. ids 1, 2, 3 with store 2 failing
	/// return that code and store 3 is not tried. No delegate or an empty list returns None.
	/// </summary>
	kELSqliteDbstatusCode startStoresParsing ()
	{
		if (delegate_ == null) {
			return kELSqliteDbstatusCode.kELSqliteDbstatusCodeNone;
		}
		
		loaderState_ = kVGGameLoaderState.kVGGameLoaderState_ParseStores;
		delegate_.gameLoaderProgress (this, kVGGameLoaderState.kVGGameLoaderState_ParseStores);		
		kELSqliteDbstatusCode returnCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeNone;
        ELArray storeList = VGLoadUtil.getConfigObj().getStores();
		int count = storeList.count ();
		if (count > 0) {
			for (int i = 0; i < count; i++) 
			{
                
				int storeid = storeList.getIntValueAtIndex (i, 0);
                returnCode = delegate_.startStorePopulateForStore (storeid);
				if (returnCode != kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk) {
					VGLoadUtil.getStorePathForId (storeid);
					break;
				}
			}
		}
		return returnCode;
	}
	
	 /// <summary>
	 /// Changes only the stored code and suffix; nothing is reparsed here.
	 /// </summary>
	 public void changeLanguage(kVGLangugaeCode aLanguageCode)
	{
		languageCode_ = VGUtil.getLanguageCode (aLanguageCode);
		languageCodeNum_ = aLanguageCode;
	}
	
	 public kVGLangugaeCode getLangugeCodeNum()
	{
		return languageCodeNum_;
	}
	
	/// <summary>
	/// Each store is attempted in turn with no progress report, and the value returned is the
	/// outcome of the last store tried; an empty list returns true. A false result frees the shared
	/// access map.
	/// </summary>
	public bool startStoresParsingForLanguage ()
	{
		if (delegate_ == null) {
			return false;
		}
		
		loaderState_ = kVGGameLoaderState.kVGGameLoaderState_ParseStores;
		
		bool returnstatus = true;
		ELArray storeList = VGLoadUtil.getConfigObj().getStores();
		int count = storeList.count ();
		if (count > 0) {
			for (int i = 0; i < count; i++) {
				
				int storeid = int.Parse(storeList.getIntValueAtIndex (i, 0).ToString());		
				returnstatus = (delegate_.startStorePopulateForStore (storeid) == kELSqliteDbstatusCode.kELSqliteDbstatusCodeOk);
			}
		}
		
		if (returnstatus == false) {
			VGObject.freeAccessMap ();
		}
		return returnstatus;
	}
	
	public string getCurrentLanguageCode()
	{
		return languageCode_;
	}
	
	/// <summary>
	/// Replaces the delegate and checks the shared VGGameConfig, creating it on first use; an
	/// invalid config is reported through handleFailed with the config-failed code.
	/// </summary>
	public bool loadGameConfiguraion(VGGameLoaderDelegate aDelegate)
	{	
		delegate_ = aDelegate;
		
		bool returnvalue = VGGameConfig.sharedInstance().isConfigurationValid();
		if (returnvalue== false) {
			handleFailed (ELLocaleManager.EL_LOCAL_VALUE_CHAR(GConstants.KG_L_CRITICAL), VGConstants.VG_LOADER_STATUS_CODE_CONFIG_FAILED);  
		}
		return returnvalue;
	}
	
	/// <summary>
	/// Drops the report with no delegate or once a result was sent this attempt; otherwise marks
	/// the loader failed so starLoadLogic can rerun the current stage.
	/// </summary>
	void handleFailed (string aMessage, int aStatusCode)
	{
		if (delegate_ == null || delegateAlreadySent_ == true) {
		  return; 
		}

        isFailed_ = true;
        delegateAlreadySent_ = true;

        delegate_.gameLoaderFailed(this, aMessage, aStatusCode);
	}
}
