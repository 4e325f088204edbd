/*
 * Wraps ad display for a Unity Android game, along with rate-app and feedback-mail helpers. A
 * PlayerPrefs flag named "RemoveAds" gates interstitials and banners, and areAdsRemoved reads it
 * again on every call. Interstitial requests share a static counter, so every third request uses
 * index 0 instead of the requested one. A rewarded video stores its caller as a listener and
 * subscribes a completion handler. That handler unsubscribes itself, rewards through the listener
 * and reloads slot 4. Native dialogs and toasts are shown by calling static methods on an Android
 * Java class.
 */
using System;
using UnityEngine;

public class AdsUtility {
	
	/// <summary>
	/// Counts showAd calls for the session, including calls made while ads are removed, and returns
	/// to 0 once it reaches 3.
	/// </summary>
	static int CPCheck = 0;
	private static string fullClassName = "com.pelderix.consoligssutils.Utills";
	private static string mainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";
	/// <summary>
	/// Set by showRewardedVideo and read by internalRewardedComplete. It is not cleared, so a later
	/// call with a null caller reuses the previous listener.
	/// </summary>
	private static RewardedVideoListenrer RewardedcallbackObj ;
	private static System.DateTime Time1ForAds;
	
	
	public static void showExitAd() {
        AndroidJavaClass unityPlayer = new AndroidJavaClass(fullClassName);
        if (unityPlayer != null) {
            unityPlayer.CallStatic("showExitDialog");
        }
        
        // This call also advances CPCheck.
        showAd(0);

    }

    public static void removeAds() {
            // The flag is saved before HideBanner, so even if HideBanner throws and the catch
            // swallows it, ads stay removed on later launches.
            PlayerPrefs.SetInt ("RemoveAds", 1);
        try {
            ConsoliAds.Instance.HideBanner();
        } catch {

        }
    }
        
        public static bool areAdsRemoved() {
            if (PlayerPrefs.GetInt ("RemoveAds", 0) == 1) {
                    AdsUtility.log ("Ads are Hidden");
                    return true;
            } else {
                    AdsUtility.log ("Ads are NOT Hidden");
                    return false;
            }
    }


    public static void showAd(int index) {
        // Increments before the removed check. With ads on, calls 1 and 2 show their own index,
        // and call 3 shows index 0 and resets the counter.
        CPCheck++;
        if (!areAdsRemoved()) {
            if (CPCheck == 3) { //Show CP After 3 normal Ads
                    ConsoliAds.Instance.ShowInterstitial(0);
                    log ("Showing CP");
                    CPCheck=0;
             } else {
                ConsoliAds.Instance.ShowInterstitial(index);
                log ("Showing Normal Ad from Mediation.");

            }
        } else {
                log ("Ads Are Removed. No Ads will be Shown.");
        }
    }

    public static void showBigBanner(BigBannerPosition bigBannerPosition) {
        if (!areAdsRemoved()) {
            int posX = 0;
            int posY = 0;

            // Converts pixels to units on a 160 dpi baseline. For example, 1920x1080 at 320 dpi
            // gives 960x540, a 320x245 banner, Left at (48,163) and Right at (592,163). Any other
            // position leaves (0,0).
            int fetchHeight = (int) (Screen.height / (Screen.dpi / 160.0f));
            int fetchWidth = (int) (Screen.width / (Screen.dpi / 160.0f));

            int BannerHeight = (int) (fetchHeight / 2.2f);
            int BannerWidth = (int) (fetchWidth / 3.0f);

            if (bigBannerPosition == BigBannerPosition.Left) {
                posX = fetchWidth / 20;
                posY = fetchHeight / 2 - BannerHeight / 2 + 15;
            } else if (bigBannerPosition == BigBannerPosition.Right) {
                posX = fetchWidth - BannerWidth - fetchWidth / 20;
                posY = fetchHeight / 2 - BannerHeight / 2 + 15;
            }
            ShowLargeBanner(BannerWidth, BannerHeight, posX, posY);
            log("Call Sent to Show BigBanner with :" + fetchWidth + " Height Is: " + fetchHeight + "  " + BannerWidth + "X" + BannerHeight + ":::" + posX + "::" + posY);

        } else {
            log("Ads Are Removed. Banner Ad will be Shown.");

        }
    }

        private static void ShowLargeBanner(int width,int height, int posX, int  posY) {
    }

    public static void showBanner() {
        if (!areAdsRemoved()) {
            showSmartBanner();
            log("Call sent for Banner...");
        } else {
            log("Ads Are Removed. Banner Ad will be Shown.");
        }
    }

    private static void showSmartBanner() {
    }

    public static void hideBanner()
    {
    }

        public static void hideBigBanner() {
        }
	
	
	
    public static void showRewardedVideo(MonoBehaviour callingScript)
    {
        log("Rewarded Button Clicked... showRewardedVideo");
                  // Rewarded slot 4 is used throughout for the availability check, showing and
                  // loading.
                  if (ConsoliAds.Instance.IsRewardedVideoAvailable(4)) {
                    if (callingScript != null) {
                     RewardedcallbackObj = callingScript as RewardedVideoListenrer;
                    }


                      // Removing before adding keeps repeated clicks from stacking several
                      // handlers on the event.
                      ConsoliAds.onRewardedVideoAdCompletedEvent -= internalRewardedComplete;
                       ConsoliAds.onRewardedVideoAdCompletedEvent += internalRewardedComplete;

                       ConsoliAds.Instance.ShowRewardedVideo(4);
                  } else {

                      // Starts a load so a later click may find a video, then tells the user
                      // through a native toast.
                      ConsoliAds.Instance.LoadRewarded(4);
                    log("Rewarded Button Clicked... NotRewardedVideoAvailable 4");
                    AndroidJavaClass unityPlayer = new AndroidJavaClass("com.pelderix.consoligssutils.Utills");
                    if (unityPlayer != null) {
                        unityPlayer.CallStatic("showToast", "No Video is Availble, Please Try Later.");
                    }
                  }
    }


	public static void openRateApp()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id="+Application.identifier);

	}

    public static void sendFeedbackEmail(string supportEmail)
    {
        //The email address you want to send to.
        string email = supportEmail;
        string subject = "Please Type Your Feedback Below";

        string body = MyEscapeURL("Issues With: "+Application.productName + " Platform: "+ Application.platform);

        subject = MyEscapeURL(subject);

        //Open the Default Mail App
        Application.OpenURL("mailto:" + email + "?subject=" + body + "&body=" + subject);
    }


    public static string MyEscapeURL(string url)
    {
        // EscapeURL writes spaces as '+', which a mailto target may leave undecoded. A literal '+'
        // is already escaped as %2B, so only spaces become %20.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }


	public static bool isDealayCompleteForAds(){


		return true;

	}
		
	public static void setTime1ForAds()
	{
		Time1ForAds = System.DateTime.UtcNow;
	}

    public static void internalRewardedComplete(){
		// Unsubscribing first makes the handler run once per showRewardedVideo call.
		ConsoliAds.onRewardedVideoAdCompletedEvent -= internalRewardedComplete;
		log ("Rewarded Video Complete User Shall be rewarded");

		if(RewardedcallbackObj !=null)
        {
			RewardedcallbackObj.RewardedVideoComplete ();
			// The next video is loaded only when a listener was present to reward.
			ConsoliAds.Instance.LoadRewarded(4);

		}else{
			log ("Call Back Object is Null, Cant Reward Users. Needs a Fix in Code.");
		}

	}

	public static void log(string msg) {
		// The fixed prefix lets these messages be filtered in the device log.
		Debug.Log ("UnityUtilities : " + msg);
	}
}
