/*
 * Holds the parsed configuration: app version, force-update and close-game flags, store URLs, the
 * store array and the storage base path from which resource and store URLs are built. populate
 * reads the global, game and optional custom config maps from one response map, using a default
 * for each missing key. isLoaded reports loaded_, which populate clears when no stores array is
 * present.
 */
using UnityEngine;

public class VGConfigObject : ELObject
{
    private long time_;
    private float appVersion_;
    private bool forceUpdate_;
    private string gplayUrl_;
    private string itunesUrl_;
    private string versionUpdateText_;
    private ELArray storesMap_;
    private bool loaded_;
    private bool closeGame_;
    private string closeGameMsg_;
    private string storagePath_;
    /// <summary>
    /// Defaults to -1 when the key is missing.
    /// </summary>
    private float lastForceupdateVersion_;
    private bool isPortingEnabled_;
    private int googlePlayMinUserId_;

    public bool isLoaded()
  {
    return this.loaded_;
  }

  public ELArray getStores()
  {
    return this.storesMap_;
  }

  /// <summary>
  /// Missing keys fall back to the given defaults: version 1, last force update -1, empty strings
  /// and false flags. The time is read from a map keyed literally "GameConfig", and the storage
  /// path and stores from the map under VG_KEY_GAME_CONFIG.
  /// </summary>
  public virtual void populate(ELMap aMap)
  {
    if (aMap == null)
      return;
    ELMap valueForKey1 = (ELMap)aMap.getValueForKey(VGConstants.VG_KEY_GLOBAL_CONFIG);
    ELMap valueForKey2 = (ELMap)aMap.getValueForKey("GameConfig");
    this.time_ = valueForKey2.getLongValueForKey(VGConstants.VG_KEY_TIME, 0L);
    this.appVersion_ = valueForKey1.getFloatValueForKey(VGConstants.VG_KEY_VERSION, 1f);
    this.forceUpdate_ = valueForKey1.getBoolValueForKey(VGConstants.VG_KEY_FORCE_UPDATE, 0L);
    this.itunesUrl_ = valueForKey1.getStringValueForKey(VGConstants.VG_KEY_ITUNES_URL, "");
    this.gplayUrl_ = valueForKey1.getStringValueForKey(VGConstants.VG_KEY_GOOGLE_PLAY_URL, "");
    this.versionUpdateText_ = valueForKey1.getStringValueForKey(VGConstants.VG_KEY_VERSION_UPDATE_TEXT, "");
    this.closeGame_ = valueForKey1.getBoolValueForKey(VGConstants.VG_KEY_CLOSE_GAME, 0L);
    this.closeGameMsg_ = valueForKey1.getStringValueForKey(VGConstants.VG_KEY_GAME_CLOSE_TEXT, "");
    this.lastForceupdateVersion_ = valueForKey1.getFloatValueForKey(VGConstants.VG_KEY_LAST_FORCEUPDATE_VERSION, -1f);
    ELMap valueForKey3 = (ELMap)aMap.getValueForKey(VGConstants.VG_KEY_GAME_CONFIG);
    this.storagePath_ = valueForKey3.getStringValueForKey(VGConstants.VG_KEY_URL_STORAGE, "");
    ELArray valueForKey4 = (ELArray)valueForKey3.getValueForKey(VGConstants.VG_KEY_STORES);
    if (valueForKey4 != null)
    {
      this.storesMap_ = valueForKey4;
    }
    else
    {
      // Returning here also skips the custom config, so the porting flag and minimum user id keep
      // their earlier values.
      this.loaded_ = false;
      return;
    }
    // Custom config is optional. When present, populateCustomObj receives the whole response map
    // and the minimum user id defaults to -1.
    ELMap valueForKey5 = (ELMap)aMap.getValueForKey(VGConstants.VG_KEY_CUSTOM_CONFIG);
        if (valueForKey5 != null)
        {
            this.populateCustomObj(aMap);
            this.isPortingEnabled_ = valueForKey5.getBoolValueForKey("is_porting_enabled", 0L);
            this.googlePlayMinUserId_ = valueForKey5.getIntValueForKey("google_play_min_user_id", -1);
        }
    }

  public virtual void populateCustomObj(ELMap aMap)
  {
  }

  public bool isForceUpdate()
  {
    return this.forceUpdate_;
  }

  public void setTime(long time)
  {
    this.time_ = time;
  }

  public int getVersionForStoreId(string aStoreId)
  {
    return 0;
  }

  public string getFileNameForStoreId(string aStoreId)
  {
    return "";
  }

  /// <summary>
  /// The int overloads forward the id as its decimal string.
  /// </summary>
  public int getVersionForStoreId(int aStoreId)
  {
    return this.getVersionForStoreId(aStoreId.ToString());
  }

  public string getFileNameForStoreId(int aStoreId)
  {
    return this.getFileNameForStoreId(aStoreId.ToString());
  }

  public long getTime()
  {
    return this.time_;
  }

  public float getAppVersion()
  {
    return this.appVersion_;
  }

  /// <summary>
  /// Returns the Google Play URL; the iTunes URL is stored but not returned here.
  /// </summary>
  public string getGameURL()
  {
    string str = "";
        str = this.gplayUrl_;
    return str;
  }

  /// <summary>
  /// Example: a storage path "s/" gives "s/assets/virtual_goods/"; getStoresUrl gives "s/stores/".
  /// </summary>
  public string getResourcesUrl()
  {
    return this.storagePath_ + "assets/virtual_goods/";
  }

  public string getStoresUrl()
  {
    return this.storagePath_ + "stores/";
  }

  public string getVersionUpdateText()
  {
    return this.versionUpdateText_;
  }

  public bool shouldCloseGame()
  {
    return this.closeGame_;
  }

  public string getGameCloseText()
  {
    return this.closeGameMsg_;
  }

  public string getStoragePath()
  {
    return this.storagePath_;
  }

  public float getLastForceUpdateVersion()
  {
    return this.lastForceupdateVersion_;
  }

  public bool getIsPortingEnabled()
  {
    return this.isPortingEnabled_;
  }

  public int getGooglePlayMinUserId()
  {
    return this.googlePlayMinUserId_;
  }
}
