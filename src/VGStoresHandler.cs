
/// <summary>
/// Store-loading step: start reports success to its delegate at once, and does nothing when no
/// delegate is set.
/// </summary>
public class VGStoresHandler : ELObject
{
  private VGStoresHandlerDelegate delegate_;

  public VGStoresHandler(VGStoresHandlerDelegate aDelegate)
  {
    this.delegate_ = aDelegate;
  }

  public void start()
  {
    SC.Log("VGStoresHandler:start");
    if (this.delegate_ == null)
      return;
    this.initNetworkHandler();
  }

  private void initNetworkHandler()
  {
    SC.Log("VGStoresHandler:initNetworkHandler");
    this.delegate_.storeHandlerSuccess(this);
  }
}
