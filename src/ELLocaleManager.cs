/// <summary>
/// Maps localization keys to strings loaded from a JSON text asset, held in one lazily created
/// shared instance. configure must run before lookups return translations. Until then, and for any
/// key the map lacks, getValueForKey logs the miss and returns the key itself, so callers always
/// get a displayable string.
/// </summary>
public class ELLocaleManager : ELObject 
{
	private static ELLocaleManager sinstance_;
	private ELMap localizedMap_;


	/// <summary>
	/// Return singleton instance
	/// </summary>
	public static ELLocaleManager sharedInstance()
	{
		if(sinstance_ == null)
		{
			sinstance_ = new ELLocaleManager();
		}
		return sinstance_;
	}

	private ELLocaleManager()
	{
		localizedMap_ = null;
	}

	public void configure(string aFilePath)
	{
		string l_strLocaleMap = SCUtil.LoadTextAsset(aFilePath).text;
		// Calling configure again replaces the whole map; earlier entries are not merged in.
		localizedMap_ = ELJsonUtil.createELMapFromString(l_strLocaleMap);
	}

	public string getValueForKey(string aKey) 
	{
		if(localizedMap_ != null)
		{
			ELString l_str = (ELString)localizedMap_.getValueForKey(aKey);
			if(l_str != null)
			{
				return l_str.getValue();
			}
		}
		
		var msg = aKey + " key Not Found";
		SC.Log(msg);
		
		// Returning the key makes a missing translation visible on screen as its raw key instead
		// of an empty string.
		return aKey;
	}

	public static string EL_LOCAL_VALUE(string aKey)
	{
		try
		{
			return ELLocaleManager.sharedInstance().getValueForKey(aKey);
		}
		catch(System.Exception)
		{
		}
		return ELLocaleManager.sharedInstance().getValueForKey(aKey);
	}

	public static string EL_LOCAL_VALUE_CHAR(string aKey)
	{
		try
		{
			return ELLocaleManager.sharedInstance().getValueForKey(aKey);
		}
		catch(System.Exception)
		{

		}
		return ELLocaleManager.sharedInstance().getValueForKey(aKey);
	}
}
