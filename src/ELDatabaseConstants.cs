/// <summary>
/// Holds no fields or methods; its only member is a public constructor that does nothing.
/// </summary>
public class ELDatabaseConstants
{
	public ELDatabaseConstants()
	{
	}
}
