/// <summary>
/// An empty class with no fields or methods.
/// </summary>
public class SCEnums
{
}
