using System;
using UnityEngine;

/// <summary>
/// The game's entry to ads, over the scene's AdHelper. Interstitials are skipped once the player
/// has bought anything (PlayerPrefs "Ads" is 1). A rewarded video that plays to its end pays
/// REWARDED_VIDEO_GEMS or REWARDED_VIDEO_COINS as asked; every result is also passed to the
/// listeners of RewardedVideoRespnce.
/// </summary>
public class SCAdsManager : IRewardedVideoHandler
{
	private static SCAdsManager instance_;

	public event Action<RewardedVideoResult> RewardedVideoRespnce;

	private VideoRewards videoRewardType_;

	public static SCAdsManager sharedInstance()
	{
		if (instance_ == null)
		{
			instance_ = new SCAdsManager();
		}
		return instance_;
	}

	public void ShowInterstitial(int index)
	{
		if (PlayerPrefs.GetInt("Ads", 0) == 1)
		{
			return;
		}
		AdHelper.SharedAdHelper().ShowInterstitial(index);
	}

	public bool checkIfRewardedVideoAvailable()
	{
		return AdHelper.SharedAdHelper().IfRewardedVideoAvailable(this);
	}

	public void showRewardedVideo(VideoRewards rewardType)
	{
		videoRewardType_ = rewardType;
		AdHelper.SharedAdHelper().ShowRewardedVideoHandler(this);
	}

	/// <summary>
	/// The reward is first marked as owed in PlayerPrefs, then paid by SCGemRewardAnim, which
	/// clears the mark; a reward that could not be paid now is paid at its next start.
	/// </summary>
	public void onRewardedVideoResponce(RewardedVideoResult result)
	{
		if (result == RewardedVideoResult.VIDEO_COMPLETE)
		{
			Constants.RewardAdCollected = true;
			if (videoRewardType_ == VideoRewards.GEMS)
			{
				PlayerPrefs.SetInt(Constants.VIDEO_GEMS_REWARDED, 1);
				if (SCGemRewardAnim.instance != null)
				{
					SCGemRewardAnim.instance.RewardUserWithGem();
				}
			}
			else if (videoRewardType_ == VideoRewards.COINS)
			{
				PlayerPrefs.SetInt(Constants.VIDEO_COINS_REWARDED, 1);
				if (SCGemRewardAnim.instance != null)
				{
					SCGemRewardAnim.instance.RewardUserWithCoin();
				}
			}
			PlayerPrefs.Save();
		}
		if (RewardedVideoRespnce != null)
		{
			RewardedVideoRespnce(result);
		}
	}
}
