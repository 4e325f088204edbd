
/// <summary>
/// Request wrapper for a delegate, with a method name, numeric tag, request method and logging
/// flag. getTag and getResponse expose the tag and the response. The five-argument constructor
/// routes through init.
/// </summary>
public class VGRequestHandler
{
  public static int VG_REQUEST_TIME_OUT = 60;
  private VGRequestHandlerDelegate delegate_;
  private string methodName_;
  private int tag_;
  private int curStatusCode_;
  private kELRequestMethod requestMethod_;
  private bool isLoggingCall_;
  private VGResponse vgResponse_;

  public VGResponse getResponse()
  {
    return this.vgResponse_;
  }

  public int getTag()
  {
    return this.tag_;
  }

  public void init(VGRequestHandlerDelegate aDelegate, string aMethodName, int aTag, kELRequestMethod aRequestMethod, bool isLoggingCall)
  {
  }

  public VGRequestHandler(VGRequestHandlerDelegate aDelegate, string aMethodName, int aTag)
  {
  }

  public VGRequestHandler(VGRequestHandlerDelegate aDelegate, string aMethodName, int aTag, kELRequestMethod aRequestMethod, bool isLoggingCall)
  {
    this.init(aDelegate, aMethodName, aTag, aRequestMethod, isLoggingCall);
  }

  public void start(ELMap tParams)
  {
  }
}
