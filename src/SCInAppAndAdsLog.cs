/*
 * Turns in-app and ad events into analytics screen names, keeping per-id ad counters in
 * PlayerPrefs so only batched milestones are logged.
 */
using UnityEngine;

public class SCInAppAndAdsLog : MonoBehaviour {

	public static SCInAppAndAdsLog instance;
	// Use this for initialization
	void Start ()
	{
		// The first instance to start keeps the static slot; later ones leave it unchanged.
		if (instance == null) {
			instance = this;
		}

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void LogInAppClicked(string Bundle)
    {
        string BundleName = "";

        // Drops a 21-character prefix: "com.example.farmgame.Multiplier" becomes "Multiplier",
        // logged as "Multiplier_Open".
        if (Bundle.Length > 21)
        {
            BundleName = Bundle.Substring(21);
        }
        else
        {
            BundleName = Bundle;
        }

        BundleName = BundleName.Replace(".", "_");

        SCAnalyticsManager.sharedSCAnalyticsManager(true).LogScreen(BundleName + "_Open");

    }

    public void LogInAppPurchased(string Bundle)
    {
        string BundleName = "";

        if (Bundle.Length > 21)
        {
            BundleName = Bundle.Substring(21);
        }
        else
        {
            BundleName = Bundle;
        }

        BundleName = BundleName.Replace(".", "_");
        SCAnalyticsManager.sharedSCAnalyticsManager(true).LogScreen(BundleName + "_Purch");

    }

    public void LogAdsShown(string id)
    {
        int count = PlayerPrefs.GetInt(id + Constants.ADS_SHOWN_LOG, 0);

        count++;

        PlayerPrefs.SetInt(id + Constants.ADS_SHOWN_LOG, count);
        
        // Logs on shows 1, 11, 21 and so on, naming the range that starts there, e.g. id_11_20 for
        // the eleventh show.
        if (count % 10 == 1)
        {
            SCAnalyticsManager.sharedSCAnalyticsManager(true).LogScreen(id + "_" + count + "_" + (count + 9));
        }

    }

    public void LogAdsClicked(string id)
    {
        int count = PlayerPrefs.GetInt(id + Constants.ADS_CLICKED_LOG, 0);

        count++;

        PlayerPrefs.SetInt(id + Constants.ADS_CLICKED_LOG, count);

        // Clicks are batched by five instead: counts 1 and 6 log id_1_5 and id_6_10.
        if (count % 5 == 1)
        {
            SCAnalyticsManager.sharedSCAnalyticsManager(true).LogScreen(id + "_" + count + "_" + (count + 4));
        }

    }

}
