/// <summary>
/// The owner of the peddler's special order popup. The popup keeps it but calls nothing through
/// it.
/// </summary>
public interface SCSpecialPeddlerDelegate
{
}
