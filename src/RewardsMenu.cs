/// <summary>
/// The rewards of one match-three level, as set on the control layer (Season1Rewards): each one
/// coins, gems or an item (Desc holds the item key) with its count.
/// </summary>
[System.Serializable]
public class RewardsMenu
{
    [System.Serializable]
    public class Reward
    {
        public VideoRewards Rewards;
        public string Desc;
        public int count;
    }

    public Reward[] rewards;
}
