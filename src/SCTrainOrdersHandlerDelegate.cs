/// <summary>
/// The owner of an SCTrainOrdersHandler. The handler sends no request, so it never calls back
/// through this.
/// </summary>
public interface SCTrainOrdersHandlerDelegate
{
}
