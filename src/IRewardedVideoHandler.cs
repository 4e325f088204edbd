/// <summary>
/// Told by AdHelper how showing a rewarded video ended.
/// </summary>
public interface IRewardedVideoHandler
{
	void onRewardedVideoResponce(RewardedVideoResult result);
}
