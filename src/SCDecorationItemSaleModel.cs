/// <summary>
/// Holds a decoration item's sale figures: its meta key, discount rate and price after discount.
/// Both numbers read -1 and the key is empty until populate sets all three, and populate takes the
/// price before the rate.
/// </summary>
public class SCDecorationItemSaleModel : ELObject
{
    string metaKey_; // meta item key	
    int discountRate_; // sale discount	
    int discountedPrice_; // sale price after discount	


    public SCDecorationItemSaleModel()
    {
        metaKey_ = "";
        discountedPrice_ = -1;
        discountRate_ = -1;
    }


    public void populate(string metaKey, int discountedPrice, int discountRate)
    {
        metaKey_ = metaKey;
        discountRate_ = discountRate;
        discountedPrice_ = discountedPrice;
    }

    public string getMetaKey()
    {
        return metaKey_;
    }
    public int getDiscountedPrice()
    {
        return discountedPrice_;
    }

    public int getDiscountRate()
    {
        return discountRate_;
    }
}
