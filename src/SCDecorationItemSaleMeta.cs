/// <summary>
/// Holds one sale record for a decoration item: its meta key, discount rate, and start and end
/// times. A new instance reads -99 for both times and -1 for the rate until populate sets all four
/// at once.
/// </summary>
public class SCDecorationItemSaleMeta : ELObject
{
    long endTime_; // sale end time
    string metaKey_; // meta item key
    long startTime_; // sale start time
    int discountRate_; // sale discount rate

    public SCDecorationItemSaleMeta()
    {
        endTime_ = -99L;
        metaKey_ = "";
        startTime_ = -99L;
        discountRate_ = -1;
    }


    public void populate(string metaKey, int discountRate, long startTime, long endTime)
    {
        endTime_ = endTime;
        metaKey_ = metaKey;
        startTime_ = startTime;
        discountRate_ = discountRate;
    }

    public string getMetaKey()
    {
        return metaKey_;
    }

    public int getDiscountRate()
    {
        return discountRate_;
    }

    public long getStartTime()
    {
        return startTime_;
    }
    public long getEndTime()
    {
        return endTime_;
    }
}
