// Stand-in for the ConsoliAds ad-mediation SDK (global namespace). No network: once initialized,
// an interstitial is always at hand, a rewarded video is at hand for a scene index after
// LoadRewarded, and showing a rewarded video completes it at once, raising
// onRewardedVideoAdCompletedEvent so the game's reward path runs.
using System;
using System.Collections.Generic;

public class ConsoliAds
{
    private static ConsoliAds instance_;

    public static ConsoliAds Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new ConsoliAds();
            }
            return instance_;
        }
    }

    public static event Action onRewardedVideoAdCompletedEvent;

    private bool initialized_;
    private readonly HashSet<int> loadedRewarded_ = new HashSet<int>();

    public void initialize(bool userConsent)
    {
        initialized_ = true;
    }

    public void LoadRewarded(int sceneIndex)
    {
        if (initialized_)
        {
            loadedRewarded_.Add(sceneIndex);
        }
    }

    public bool IsRewardedVideoAvailable(int sceneIndex)
    {
        return initialized_ && loadedRewarded_.Contains(sceneIndex);
    }

    // The video plays to its end; the mediation layer loads the next one for the scene itself.
    public void ShowRewardedVideo(int sceneIndex)
    {
        if (!IsRewardedVideoAvailable(sceneIndex))
        {
            return;
        }
        if (onRewardedVideoAdCompletedEvent != null)
        {
            onRewardedVideoAdCompletedEvent();
        }
    }

    public bool IsInterstitialAvailable(int sceneIndex)
    {
        return initialized_;
    }

    // The interstitial is shown and closed; nothing in the game listens for it.
    public void ShowInterstitial(int sceneIndex)
    {
    }

    // No banner is drawn here, so there is nothing to hide.
    public void HideBanner()
    {
    }
}
