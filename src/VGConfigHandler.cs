/// <summary>
/// Loads game configuration from a bundled text asset and reports the result to a delegate. start
/// reports success at once when it already holds a loaded VGConfigObject. Otherwise it calls
/// vgRequestSucess directly with no handler, which parses the JSON, fills configObj_ and reports
/// success or failure. configObj_ has to be assigned before that path runs, because populate is
/// called on it.
/// </summary>
public class VGConfigHandler
{
  private VGRequestHandler requestHandler_ = (VGRequestHandler)null;
  private VGConfigHandlerDelegate delegate_;
  public VGConfigObject configObj_;
  private float processStartTime_;

  public VGConfigObject GetConfigObject()
  {
    return this.configObj_;
  }

  public VGConfigHandler(VGConfigHandlerDelegate aDelegate)
  {
    this.delegate_ = aDelegate;
    this.requestHandler_ = (VGRequestHandler)null;
    this.configObj_ = (VGConfigObject)null;
    this.processStartTime_ = 0.0f;
  }

  public void start()
  {
    SC.Log("VGConfigHandler.start");
    if (this.delegate_ == null)
      return;
    if (this.configObj_ != null && this.configObj_.isLoaded())
    {
      SC.Log("already loaded but due to update available Failure was sent to delegate");
      this.delegate_.configHandlerSuccess(this);
    }
    else
      this.vgRequestSucess((VGRequestHandler)null);
  }

  /// <summary>
  /// The Response map must contain the global config block. Without it, the code is the response
  /// prefix plus 100 and configHandlerFailed is called. On success the delegate is notified before
  /// the JSON version is passed to the user.
  /// </summary>
  public virtual void vgRequestSucess(VGRequestHandler aRequestHandler)
  {
    SCGameLoader.sharedSCGameLoader().getCurrentProgress();
        SC.Log("VGConfigHandler.vgRequestSuccess");
        SC.Log("gameconfig. game configjson");
        ELMap returnObj = ELJsonUtil.createELMapFromString(SCUtil.LoadTextAsset("gameConfig").text);
        ELMap elMap = (ELMap)returnObj.getValueForKey("Response");
        ELObject elObject = elMap.getValueForKey(VGConstants.VG_KEY_GLOBAL_CONFIG);
        if (elObject == null)
        {
            UnityEngine.Debug.LogError((object)"Global Config Null");
        }
        else
        {
            double doubleValue = ((ELMap)elObject).getDoubleValueForKey(VGConstants.VG_KEY_VERSION, 1.0);
        }
        ELMap aMap = (ELMap)returnObj.getValueForKey(VGConstants.VG_KEY_RESPONSE);
        if (aMap.getValueForKey(VGConstants.VG_KEY_GLOBAL_CONFIG) == null)
        {
            string aCode = VGConstants.k_L_RESPONSE_CODE_PREFIX + (object)100;
            this.delegate_.configHandlerFailed(this, aCode, 100);
        }
        else
        {
            this.configObj_.populate(aMap);
            this.delegate_.configHandlerSuccess(this);
            float valueForKey = aMap.getFloatValueForKey(VGConstants.kG_KEY_JSON_VERSION, 0.0f);
            SCGameState.sharedGameState(true).getUser().updateJsonVersion(valueForKey);
        }
    }
}
