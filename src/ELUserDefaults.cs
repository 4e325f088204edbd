/*
 * Offers one shared store of user settings. Typed get and set calls pass straight through to Unity
 * PlayerPrefs, while map and array lookups read from an in-memory keyed map held by the singleton.
 */
using UnityEngine;

public class ELUserDefaults: ELObject
{
	private static ELUserDefaults instance_;
	private bool alreadyWorking_ = false;
	private const string EL_DEF_FILE_NAME = "udefault";

	private const int EL_DEFAULT_THREAD_TIME = 2;
	private ELMap keyMap_= new ELMap();

	public static ELUserDefaults sharedInstance() 
	{
		if (instance_ == null) {
			instance_ = new ELUserDefaults ();
		}
		return instance_;
	}

	public string getPersistedPath()
	{
		return ELFileUtil.getDocumentDirectoryPath() + EL_DEF_FILE_NAME;
	}

	/// <summary>
	/// The explicit cast throws InvalidCastException if the stored value is not an ELMap;
	/// getArrayForKey behaves the same way for ELArray.
	/// </summary>
	public ELMap getMapForKey(string aKey)
	{
		return (ELMap) keyMap_.getValueForKey(aKey);
	}

	public ELArray getArrayForKey(string aKey)
	{
		return (ELArray) keyMap_.getValueForKey(aKey);
	}

	public void setStringVale(string key,string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	/// <summary>
	/// Returns defaultVal when the key was never stored. None of the setters here calls
	/// PlayerPrefs.Save, so their values are not forced to disk.
	/// </summary>
	public string getStringVale(string key,string defaultVal)
	{
		string val = PlayerPrefs.GetString(key, defaultVal);
		return val;
	}
	
	public void setIntValue(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public int getIntValue(string key, int defaultVal = 0)
	{
		int val = PlayerPrefs.GetInt(key, defaultVal);
		return val;
	}

	public void setFloatValue(string key,float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public float getFloatValue(string key,float defaultVal)
	{
		float val = PlayerPrefs.GetFloat(key, defaultVal);
		return val;
	}

}
