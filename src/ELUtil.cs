/*
 * Static helpers for a fixed bundled version of 1, the text of the bundled config asset, and
 * Base64 over UTF-8 text.
 */
using UnityEngine;


public class ELUtil : MonoBehaviour
{ 
	public static float getBundledVersion()
	{
		float version = 1f;
		return version;
	}


	public static string getGameConfigurations()
	{
        return SCUtil.LoadTextAsset(ELFileUtil.getBundledPathWithFile("config")).text;
	}

    public static string Base64Encode(string plainText)
    {
        var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
        return System.Convert.ToBase64String(plainTextBytes);
    }

    public static string Base64Decode(string base64EncodedData)
    {
        // Throws FormatException when the input is not valid Base64; null input throws from
        // FromBase64String.
        var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
        return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
    }

	public static void quitGame()
	{
	}

	public static void openURL(string url)
	{
	}

	

}
