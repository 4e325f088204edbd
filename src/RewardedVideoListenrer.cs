/// <summary>
/// Told by AdsUtility that a rewarded video was watched to its end.
/// </summary>
public interface RewardedVideoListenrer
{
	void RewardedVideoComplete();
}
