/// <summary>
/// The owner a VGRequestHandler is created for. The handler sends no request, so it never calls
/// back through this.
/// </summary>
public interface VGRequestHandlerDelegate
{
}
