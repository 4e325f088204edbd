/// <summary>
/// Stores the rewarded video, offer wall and interstitial sub-maps from a server map. A null or
/// empty map keeps the earlier values, and each cast requires the value under its key to be an
/// ELMap or null.
/// </summary>
public class SCSponsorPayOffersManager : ELObject
{
	private ELMap offerWallMeta_;

	private ELMap interstitialMeta_;

	private ELMap rewardedVideoMeta_;

	private bool isRewardedVideoAvailable_;

	public void loadFromServer(ELMap sponsorPayOffersMap)
	{
		if (sponsorPayOffersMap != null && sponsorPayOffersMap.count() > 0)
		{
			rewardedVideoMeta_ = (ELMap)sponsorPayOffersMap.getValueForKey("rewarded_video");
			offerWallMeta_ = (ELMap)sponsorPayOffersMap.getValueForKey("offer_wall");
			interstitialMeta_ = (ELMap)sponsorPayOffersMap.getValueForKey("interstitial");
		}
	}

	public void awardPendingGems()
	{
	}
}
