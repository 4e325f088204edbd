/// <summary>
/// Marks a class whose members are exported to the game's script side. It carries no data; the
/// mark itself is the information.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class, Inherited = false)]
public class ELCSExportClassAttribute : System.Attribute
{
	public ELCSExportClassAttribute()
	{
	}
}
