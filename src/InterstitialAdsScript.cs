/*
 * Gates interstitial ad requests behind the remote delay check and forwards them to the shared ads
 * manager with a placement index. Awake publishes the component as a static instance so other
 * scripts can call it without a reference. Callers pick the index, either explicitly or through
 * the fixed-index wrappers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InterstitialAdsScript : MonoBehaviour {

	public static InterstitialAdsScript instance;
	int count = 1;
	void Awake () {
		instance = this;
	}
  

	public void ShowMatchThreeAds(int index) {
        if (RemoteValues.isDealayCompleteForAds()) {
            SCAdsManager.sharedInstance().ShowInterstitial(index);
        } 
    }

    public void ShowInterstitial()
    {
        if (RemoteValues.isDealayCompleteForAds())
        {
            SCAdsManager.sharedInstance().ShowInterstitial(1);
        }
    }
	public void ShowInterstitialOnExit()
	{
        if (RemoteValues.isDealayCompleteForAds())
        {
            SCAdsManager.sharedInstance().ShowInterstitial(0);
        }
	}
    /// <summary>
    /// Skips the ad only when a reward ad was just collected. The flag is then always cleared, so
    /// the next in-app close shows an ad again if the delay check passes.
    /// </summary>
    public void ShowInterStitialOnInAppClose() {
        if (!Constants.RewardAdCollected) {
            if (RemoteValues.isDealayCompleteForAds()) {
                SCAdsManager.sharedInstance().ShowInterstitial(0);
            }
        }
        Constants.RewardAdCollected = false;
    }


	
}
