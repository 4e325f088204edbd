/// <summary>
/// Holds an offer rate and an offer type for one item, as built by the offers manager; the
/// constructor sets both, and the rate can be changed afterwards.
/// </summary>
public class SCInAppOfferModel : ELObject
{
	private int offerRate_;

	private kInAppOfferType offerType_;

    public SCInAppOfferModel(int offerRate, kInAppOfferType offerType)
    {
        offerRate_ = offerRate;
        offerType_ = offerType;
    }

    public int getOfferRate()
    {
        return offerRate_;
    }

    public kInAppOfferType getOfferType()
    {
        return offerType_;
    }

    public void setOfferRate(int offerRate)
    {
        offerRate_ = offerRate;
    }

    public void getOfferType(kInAppOfferType offerType)
    {
        offerType_ = offerType;
    }
}
