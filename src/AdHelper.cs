/*
 * Keeps one scene instance that starts the ConsoliAds SDK with the player's stored policy consent
 * and shows interstitial and rewarded ads through it. Awake records the instance and the consent,
 * then a coroutine waits a frame, logs the consent outcome while the isLoged preference is still
 * 0, and initializes the SDK. Rewarded calls store the caller's handler in a static field, and
 * later completion, unavailability or GiveReward reply to that field, so only the most recent
 * handler gets a result. Most ad requests are deferred to the end of the frame through coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdHelper : MonoBehaviour 
{
    /// <summary>
    /// Set by the most recent Awake; SharedAdHelper returns null before any instance has woken.
    /// </summary>
    private static AdHelper Instance;

    public static AdHelper SharedAdHelper()
    {
        return Instance;
    }

    void Awake()
    {
        Instance = this;
        // Consent is read here as well as in InitConsentAd, so it is still set when the first-run
        // branch there is skipped.
        if(PlayerPrefs.GetString("IsAgreeToPolicy", "").Equals("Yes"))
        {
            consent = true;
        }
        StartCoroutine(InitConsentAd());
    }

    IEnumerator InitConsentAd()
    {
        yield return new WaitForEndOfFrame();
        if (PlayerPrefs.GetInt("isLoged") == 0)
        {
            if (PlayerPrefs.GetString("IsAgreeToPolicy", "").Equals("Yes"))
            {
                SCAnalyticsManager.sharedSCAnalyticsManager(true).LogScreen("We_have_User_Consent");
                consent = true;
            }
            else
            {
                SCAnalyticsManager.sharedSCAnalyticsManager(true).LogScreen("We_Dont_have_User_Consent");
            }
            PlayerPrefs.SetInt("isLoged", 1);
            PlayerPrefs.Save();
        }
        // Runs on every launch, not only the first, and passes whatever consent was gathered
        // above.
        ConsoliAds.Instance.initialize(consent);
    }

    public IEnumerator RequestRewradBasedAd()
    {
        yield return new WaitForEndOfFrame();
        ConsoliAds.Instance.LoadRewarded(4);
    }

    public void ShowInterstitial(int index)
    {
        StartCoroutine(ShowInterstitialHandler(index));
    }

    public IEnumerator ShowInterstitialHandler(int index)
    {
        yield return new WaitForEndOfFrame();
        if (ConsoliAds.Instance.IsInterstitialAvailable(index))
        {
            ConsoliAds.Instance.ShowInterstitial(index);
            // The timestamp is recorded only when an interstitial was actually shown.
            RemoteValues.setTime1ForAds();
        }
    }

    public void ShowRewardedVideoHandler(IRewardedVideoHandler _pdelegate)
    {
        StartCoroutine(ShowRewardedVideo(_pdelegate));
    }

    public IEnumerator ShowRewardedVideo(IRewardedVideoHandler _pdelegate)
    {
        // The handler is stored before the availability check, so both the unavailable reply below
        // and a later completion reach it.
        _delegate = _pdelegate;
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(4))
        {
            // Removing before adding keeps one subscription however often videos are shown; the
            // completion removes it, so a video shown through AdsUtility does not call it.
            ConsoliAds.onRewardedVideoAdCompletedEvent -= internalRewardedComplete;

            ConsoliAds.onRewardedVideoAdCompletedEvent += internalRewardedComplete;
            ConsoliAds.Instance.ShowRewardedVideo(4);            
		}
		else
		{			
            // This reply is sent synchronously, before the coroutine's first yield.
            _delegate.onRewardedVideoResponce(RewardedVideoResult.VIDEO_UNAVAILABLE);
        }
        yield return new WaitForEndOfFrame();
    }

    public static void internalRewardedComplete()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= internalRewardedComplete;
        // Replies to whichever handler is stored in _delegate when the event fires.
        _delegate.onRewardedVideoResponce(RewardedVideoResult.VIDEO_COMPLETE);
    }

    public bool IfRewardedVideoAvailable( IRewardedVideoHandler _pdelegate )
    {
        // This also replaces the stored handler, so a plain availability check redirects the next
        // completion or GiveReward reply.
        _delegate = _pdelegate;
        
        if( ConsoliAds.Instance.IsRewardedVideoAvailable( 4 ) )
        {
            return true;
        }
        return false;
    }

    public void GiveReward()
    {
        // Reports completion without asking the SDK; it needs an earlier call that set _delegate.
        _delegate.onRewardedVideoResponce(RewardedVideoResult.VIDEO_COMPLETE);
    }

    static IRewardedVideoHandler _delegate;
    /// <summary>
    /// Static and only ever set to true in this class, so once granted it stays true for the app's
    /// lifetime.
    /// </summary>
    static bool consent = false;
}
