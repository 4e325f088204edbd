/// <summary>
/// The owner an SCAlertLayer is opened for. The alert keeps it but calls nothing through it.
/// </summary>
public interface SCAlertLayerDelegate
{
}
