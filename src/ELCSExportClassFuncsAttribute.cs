/// <summary>
/// Goes with ELCSExportClass and says which methods of the marked class are exported: its own
/// only, or also those it inherits when IncludeParentClassFuncs is true.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class, Inherited = false)]
public class ELCSExportClassFuncsAttribute : System.Attribute
{
	public bool IncludeParentClassFuncs { get; set; }

	public ELCSExportClassFuncsAttribute()
	{
		IncludeParentClassFuncs = true;
	}
}
