/*
 * Static helpers that resolve file paths for game data. OpenDB copies a bundled database from the
 * app package into persistent storage, store databases are named by their id, and localized names
 * and per-object resource paths are built by string concatenation.
 */
using System.IO;
using UnityEngine;

public class VGLoadUtil : ELObject
{

    public static VGConfigObject getConfigObj()
    {
        return VGGameLoader.sharedInstance().getConfigObj();
    }

    /// <summary>
    /// Copies when the file is missing or the version recorded in PlayerPrefs for this name is
    /// below the current app version. An unset record defaults to a very large negative float, so a
    /// first run copies. The loop blocks until the WWW read finishes.
    /// </summary>
    public static string OpenDB(string p)
    {
        float appVersion = getConfigObj().getAppVersion();
        SC.Log("Call to OpenDB:" + p);
        string text = Application.persistentDataPath + "/" + p;
        if (!File.Exists(text) || PlayerPrefs.GetFloat("PreviousVersion" + p, -2147483648f) < appVersion)
        {
            SC.Log("File \"" + text + "\" does not exist. Attempting to create from \"" + Application.dataPath + "!/assets/" + p);
            WWW loader = new WWW("jar:file://" + Application.dataPath + "!/assets/" + p);
            while (!loader.isDone)
            {
            }
            File.WriteAllBytes(text, loader.bytes);
            PlayerPrefs.SetFloat("PreviousVersion" + p, appVersion);
        }
        return text;
    }

    public static string getStorePathForId(int storeId)
    {
        return VGLoadUtil.OpenDB(storeId + ".sqlite");
    }

    public static string getLocalName(string aString)
    {
        return aString + VGLoadUtil.getCurrLanguageCode();
    }

    private static string getCurrLanguageCode()
    {
        return VGGameLoader.sharedInstance().getCurrentLanguageCode();
    }

    /// <summary>
    /// A null object yields the empty image name instead of a path.
    /// </summary>
    public static string getResourcePath(VGObject obj, string aSubFilePath)
    {
        if (obj != null)
        {
            return obj.getPath() + "/" + aSubFilePath;
        }
        return ELConfig.VG_EMPTY_IMAGE_NAME;
    }
}
