/// <summary>
/// The owner a forced save of the game state is made for. SCGameStateHandler keeps it but calls
/// nothing through it.
/// </summary>
public interface SCGameStateDelegate
{
}
