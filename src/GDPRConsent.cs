/*
 * Gates the title screen behind a one-time consent prompt on Android. While the saved PlayerPrefs
 * flag is missing or "N", Start asks a native consent plugin to check consent. It then waits for
 * callbackFromConsent, which saves the answer and shows the title screen.
 */
using System;
using UnityEngine;

public class GDPRConsent : MonoBehaviour
{

	public bool testMode=false;
	public string deviceHash;

	string fullClassName = "nativ.com.nativeconsentlibrary.NativeConsent";
	static bool firstRunOnly = true;
	string publisherID;
	string privalyLink;
	string appPackage;


	public void Start ()
	{
		// Any saved answer skips the prompt on later runs, including "No", because the callback
		// writes "Yes" or "No" and never "N".
		if(PlayerPrefs.GetString("IsAgreeToPolicy","N").Equals("N"))
		{
			configureConsent();
			firstRunOnly = false;
			return;
		}
		LoadingHandler.Instance.ShowTitleScreen();
	}

	void configureConsent()
	{
		appPackage = Application.identifier;
		privalyLink = "http://privacy.example/privacy-policy.html";
		publisherID = "pub-YOUR_PUBLISHER_ID";
		try
		{
			log("Call to Concent");

			AndroidJavaClass jc = new AndroidJavaClass(fullClassName);
			if (jc != null)
			{
				log("Plugin Class Found");
				jc.CallStatic("setPubID_policyLink", publisherID, privalyLink, testMode, deviceHash);
				jc.CallStatic("CheckUserConsent");
			}
		}
		catch (Exception err)
		{
			// If the Java class cannot be loaded or called, the flow falls back to the title
			// screen instead of waiting for a callback.
			log("Error in Unity: " + err);
			LoadingHandler.Instance.ShowTitleScreen();
		}
	}

	void callbackFromConsent(string consentStatus)
	{
		log("Call Back " + consentStatus);
		// Only the exact string "true" counts as agreement; any other status is saved as "No".
		if(consentStatus.Equals("true"))
		{
			PlayerPrefs.SetString("IsAgreeToPolicy","Yes");
			PlayerPrefs.Save();
		}
		else
		{
			PlayerPrefs.SetString("IsAgreeToPolicy","No");
			PlayerPrefs.Save();
		}
		
		LoadingHandler.Instance.ShowTitleScreen();
	}

	void log(string msg)
	{
		UnityEngine.Debug.Log("NativeConsentMSG: " + msg);
	}

}
