/*
 * Reads the game's bundled JSON configuration into a shared instance created on first use and
 * exposes its values. The constructor parses the config text into an ELMap and hands it to
 * populate, which copies the scalar settings with defaults for missing keys and then builds the
 * supported-language table. populateSupportedLanguages keeps only usable languages and, from how
 * many remain, chooses between one forced language and a multilingual build. getLocalizedGameName
 * later reads that table by numeric language code.
 */
using System;

public class VGGameConfig : ELObject
{
    private bool isGreenAcresReskin_ = true;    
    private bool isMunerisIntegrated_;    
    private bool authenticateInApp_;
    private bool isValidConfig_;
    private string gameReskinCode_;
    private static VGGameConfig instance_;
    private bool isMultiLingualBuild_;
    /// <summary>
    /// Keys come straight from supported_languages and are read back as numeric language codes;
    /// each value holds name, langOrder, langCode, flagImage and, if present, game_name.
    /// </summary>
    ELMap supportedLanguages_;
    String forcedGameLanguageCode_ ;    
    string gameName_ ;
    string jsonLink_;
    string recoveryURL;
    string gameVersion;

    double jsonVersion_ ;
    int Subsciption_Coins;
    int Subsciption_Gems;
    int Subsciption_MegaCoins;
    int Subsciption_MegaGems;

    public VGGameConfig ()
	{
	  
        ELMap gameConfig = ELJsonUtil.createELMapFromString(ELUtil.getGameConfigurations());      
		populate(gameConfig);
	}

    public string getGameReskinCode() {
        return gameReskinCode_;
    }

    public string GetGameVersion()
    {
        return gameVersion;
    }

    public int  GetSubsciption_Coins()
    {
        return Subsciption_Coins;
    }
    public int GetSubsciption_Gems()
    {
        return Subsciption_Gems;
    }
    public int GetSubsciption_MegaCoins()
    {
        return Subsciption_MegaCoins;
    }
    public int GetSubsciption_MegaGems()
    {
        return Subsciption_MegaGems;
    }

    
    /// <summary>
    /// Created on the first call, which reads and parses the bundled config; later calls return
    /// that same object.
    /// </summary>
    public static VGGameConfig sharedInstance()
	{
		if (instance_ == null) {
			instance_ = new VGGameConfig ();
		}
		return instance_;
	}

    public string GetBuildVersion()
    {
        return UnityEngine.Application.version;
    }
   
	
	/// <summary>
	/// Sets the flag true in every case, including the early return for an empty or missing map.
	/// </summary>
	void validateConfiguration () {
		bool returnstatus = false;
		returnstatus = true;
		isValidConfig_ = returnstatus;
	}

    public String getForcedGameLanguageCode()
    {
        return forcedGameLanguageCode_;
    }

	 public bool isConfigurationValid()
	{
		return isValidConfig_;		
	}

    public double getJsonVersionCode()
    {
        return jsonVersion_;
    }

    #region POPULATE_METHODS

    public void populate(ELMap configJsonMap)
    {
        
        // With a null or empty map nothing is parsed and populateSupportedLanguages is not
        // reached, so the forced language code stays null rather than en.
        if (configJsonMap == null || configJsonMap.count() <= 0)
        {
            validateConfiguration();
            return;
        }

        // Missing keys fall back to 1 for jsonV and to an empty string or 0 for the rest.
        jsonVersion_ = configJsonMap.getDoubleValueForKey("jsonV", 1);
        jsonLink_ = configJsonMap.getStringValueForKey("json_link", "");
        recoveryURL= configJsonMap.getStringValueForKey("recovery_json_url", "");
        gameReskinCode_ = configJsonMap.getStringValueForKey("game_reskin_code", "");
        Subsciption_Coins= configJsonMap.getIntValueForKey("Subsciption_Coins", 0);
        Subsciption_Gems= configJsonMap.getIntValueForKey("Subsciption_Gems", 0);
        Subsciption_MegaCoins= configJsonMap.getIntValueForKey("Subsciption_MegaCoins", 0);
        Subsciption_MegaGems= configJsonMap.getIntValueForKey("Subsciption_MegaGems", 0);
        gameVersion = configJsonMap.getStringValueForKey("game_version", "");
        gameName_ = configJsonMap.getStringValueForKey("game_name", "");
        /*********************Localized parsing***************************/
        ELMap supportedLanguages_tmp = (ELMap) configJsonMap.getValueForKey("supported_languages");

        // If supported_languages yields null, the English defaults below are applied.
        populateSupportedLanguages(supportedLanguages_tmp);

        validateConfiguration();
    }

    public bool isGreenAcresReskin()
    {
        return isGreenAcresReskin_;
    }

    public bool isAmazonBuild()
    {
        return false;
    }

    public bool isMunerisIntegrated()
    {
        return isMunerisIntegrated_;
    }

    public bool shouldAuthenticateInApp()
    {
        return authenticateInApp_;
    }

    #endregion



    #region POPULATE_LANGUAGE_FEATURES
    public void populateSupportedLanguages(ELMap configurationMap)
    {
        isMultiLingualBuild_ = false; // setting default fir all conditions
        forcedGameLanguageCode_ = "en"; // its a must, to avoid NULL ptr exceptions

        // A null map or a map with no key list returns with English forced and multilingual off.
        ELArray allKeysN = (configurationMap != null) ? configurationMap.getAllKeysN() : null;
        if (configurationMap == null || allKeysN == null)
        {
            return;
        }

        int nKeys = allKeysN.count();

        if (nKeys <= 0)
        {

            return; // we are done here
        }

         // The table is created fresh here, replacing any earlier one; an empty
         // supported_languages returns above and leaves it as it was.
         supportedLanguages_ = (nKeys > 0) ? new ELMap() : null;
      
        for (int i = 0; i < nKeys; i++)
        {
            string curKey = allKeysN.getStringValueAtIndex(i, "");
            ELMap curSupportedLanguage = (ELMap) configurationMap.getValueForKey(curKey);

            // Null entries and those not marked available are skipped without logging.
            if ( (curSupportedLanguage != null) && curSupportedLanguage.getBoolValueForKey("available", 0))
            {
                string langageName = curSupportedLanguage.getStringValueForKey("name", "");
                int langOrder = curSupportedLanguage.getIntValueForKey("langOrder", -1);
                string langageCode = curSupportedLanguage.getStringValueForKey("langCode", "");

                string localizedGameName = curSupportedLanguage.getStringValueForKey("game_name", "");

                string flagURL = curSupportedLanguage.getStringValueForKey("flagImage", "");
                // Kept only when name, code and flag image are all non-empty, otherwise logged;
                // langOrder defaults to -1 and game_name is stored only when non-empty, which lets
                // getLocalizedGameName fall back to the default name.
                if (!Equals(langageName, "") && !Equals(langageCode, "") && !Equals(flagURL, "")) {
                    ELMap temp = new ELMap();
                    temp.setKeyValue("name", new ELString(langageName));
                    temp.setKeyValue("langOrder", new ELInt(langOrder));
                    temp.setKeyValue("langCode", new ELString(langageCode));
                    temp.setKeyValue("flagImage", new ELString(flagURL));
                    if (!Equals(localizedGameName, "")) {
                        temp.setKeyValue("game_name", new ELString(localizedGameName));
                    }
                    supportedLanguages_.setKeyValue(curKey, temp);
                } else {
                    SC.Log("VGGameConfig:: missing entries for langCode: " + curKey);
                }

            }
        }

        isMultiLingualBuild_ = false;
        int langCount = (supportedLanguages_ != null) ? supportedLanguages_.count() : 0;
        // Example: one kept language under key 3 forces the language string for code 3 via
        // Int32.Parse, which throws on a non-numeric key; two or more set the multilingual flag
        // and keep en; none keeps en.
        if (langCount > 0) {
            if (langCount <= 1) {

                String firstLang = supportedLanguages_.getAllKeysN().getStringValueAtIndex(0, "");
                int langCode = !Equals(firstLang, "") ? System.Int32.Parse(firstLang) : 0;

                // make it single language
                forcedGameLanguageCode_ = VGUtil.getLanguageStringFromCode((kVGLangugaeCode) langCode);
            } else {
                isMultiLingualBuild_ = true; // multi lang = true
            }
        } else {
            forcedGameLanguageCode_ = "en";
        }
    }

    /// <summary>
    /// Turns the language string into its enum (unknown strings become English), looks the table up
    /// by that enum's integer as text, and falls back to game_name when the table, the entry or its
    /// localized name is missing or empty.
    /// </summary>
    public String getLocalizedGameName(String currentLanguage) {
        String ret = gameName_;
       kVGLangugaeCode langCode = VGUtil.getLanguageCodeFromString(currentLanguage);

       if (supportedLanguages_ != null) {
            ELMap supportedLanguage = (ELMap) supportedLanguages_.getValueForKey( ((int)langCode).ToString() );
           if (supportedLanguage != null) {
               String localName =  supportedLanguage.getStringValueForKey("game_name", gameName_);
               ret = Equals(localName, "") ? gameName_ : localName;
           }
       }
       return ret;
   }

    public ELMap getSupportedLanguages() {
        return supportedLanguages_;
    }

    #endregion
    public string getJsonDownloadLink()
    {
        return jsonLink_;
    }

    public String getRecoveryJsonURL() {
        return recoveryURL;
    }

}
