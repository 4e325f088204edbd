/// <summary>
/// Keeps one lazily created, shared set of in-app offer settings: a start time, an end time and a
/// map of per-item offer data keyed by item key. Both queries compare these times against the
/// server time from VGGameLoader.
/// </summary>
public class SCInAppOffersManager : ELObject
{
	private long endTime;

	private long startTime;

	private ELMap offersDataMap;

	public static SCInAppOffersManager instance_;

    public static SCInAppOffersManager sharedInstance()
    {
        if (instance_ == null)
        {
            instance_ = new SCInAppOffersManager();
        }
        return instance_;
    }

    /// <summary>
    /// A null or empty map changes nothing, so the previous window and data stay in effect.
    /// </summary>
    public void populate(ELMap offerConfigMap)
    {
        if (offerConfigMap != null && offerConfigMap.count() > 0)
        {
            endTime = offerConfigMap.getIntValueForKey("end_time", 0);
            startTime = offerConfigMap.getIntValueForKey("start_time", 0);
            offersDataMap = (ELMap)offerConfigMap.getValueForKey("offer_data");
        }
    }

    public long getInAppOffersRemainingTime()
    {
        long serverTime = VGGameLoader.sharedInstance().getServerTime();
        if (endTime <= serverTime)
        {
            return 0L;
        }
        // Example: end 1000 and server 900 give 100; at or after the end the result is 0, never
        // negative.
        return endTime - serverTime;
    }

    public SCInAppOfferModel getOfferDataForInAppItemR(SCVGInAppItem inAppItem)
    {
        int offerRate = 0;
        kInAppOfferType offerType = kInAppOfferType.kOfferTypeNone;
        string itemVGKey = ((inAppItem != null) ? inAppItem.getKey() : "");
        long serverTime = VGGameLoader.sharedInstance().getServerTime();
        // The window includes its start and excludes its end. Outside it, or with no data, the
        // result is rate 0 with no offer type.
        if (serverTime >= startTime && serverTime < endTime && offersDataMap != null)
        {
            ELMap offerDataMap = (ELMap)offersDataMap.getValueForKey(itemVGKey);
            if (offerDataMap != null)
            {
                offerRate = offerDataMap.getIntValueForKey("rate", 0);
                offerType = (kInAppOfferType)offerDataMap.getIntValueForKey("offer_type", 0);
                bool isInAppItemEligibleForSale = inAppItem.isSaleSKUAddedForSalePercent(offerRate);
                // A sale becomes no offer when the item has no sale SKU for that rate.
                if (offerType == kInAppOfferType.kOfferTypeSale && !isInAppItemEligibleForSale)
                {
                    offerRate = 0;
                    offerType = kInAppOfferType.kOfferTypeNone;
                }
            }
        }
        return new SCInAppOfferModel(offerRate, offerType);
    }
}
