/// <summary>
/// Holds one custom offer parsed from a server map: the gem and coin amounts, prices, item keys and
/// count, offer type, a background image name, a bundle id, and a description and title localized
/// through a language suffix on the key. populate fills these and reports whether the offer can be
/// used, and the getters return them unchanged; the winter sale flag and item type are not set by
/// populate.
/// </summary>
public class SCCustomOfferModel : ELObject
{
    private int itemsCount_;
    private int numberOfGems_;
    private int numberOfCoins_;
    private ELArray itemKeys_;
    private bool isWinterSale_;
    private kSCustomItemType itemType_;
    private int offerType_;
    private string titleTxt_;
    private string imageName_;
    private float packagePrice_;
    private float originalPrice_;
    private string descriptionTxt_;
    private string packageBundleId_;
    private string discountPercent_;

    /// <summary>
    /// A null or empty map returns true with nothing set. Otherwise, it returns false when the
    /// price is -1, the offer type is -1 or the bundle id is empty. Fields read before a failed
    /// check keep their values.
    /// </summary>
    public bool populate(ELMap pMap)
    {
        if (pMap != null && pMap.count() > 0)
        {
            numberOfGems_ = pMap.getIntValueForKey(Constants.KEY_GEMS);
            numberOfCoins_ = pMap.getIntValueForKey(Constants.KEY_COINS);
            packagePrice_ = pMap.getFloatValueForKey(Constants.KEY_PRICE);
            originalPrice_ = pMap.getFloatValueForKey(Constants.KEY_PRICE_ORIGINAL);

            if (packagePrice_ == -1)
            {
                return false;
            }

            itemKeys_ = (ELArray)pMap.getValueForKey(Constants.KEY_ITEM_KEYS);
            itemsCount_ = pMap.getIntValueForKey(Constants.KEY_ITEM_COUNT);

            // The language code is read from user defaults and used as a suffix on the text keys.
            // For example, a language string "en" makes the description key
            // Constants.KEY_TEXT_DESCRIPTION + "_en".
            kVGLangugaeCode lang = (kVGLangugaeCode)ELUserDefaults.sharedInstance().getIntValue("currentLangCode", -1);
            string langCode = "_" + VGUtil.getLanguageStringFromCode(lang);

            // A missing offer type defaults to 1.
            offerType_ = pMap.getIntValueForKey(Constants.KEY_OFFER_TYPE, 1);
            ELMap descriptionMap = (ELMap)pMap.getValueForKey(Constants.KEY_TEXT_DESCRIPTION);
            imageName_ = pMap.getStringValueForKey("bgName");
            if (descriptionMap != null && descriptionMap.count() > 0)
            {
                descriptionTxt_ = descriptionMap.getStringValueForKey(Constants.KEY_TEXT_DESCRIPTION + langCode);
            }

            if (offerType_ == -1)
            {
                return false;
            }
            else if (offerType_ == (int)kcSaleOfferType.kcDoubleDollarMega)
            {
                ELMap titleMap = (ELMap)pMap.getValueForKey(Constants.KEY_TEXT_TITLE);
                if (titleMap != null && titleMap.count() > 0)
                {
                    discountPercent_ = titleMap.getStringValueForKey("off" + langCode);
                    titleTxt_ = titleMap.getStringValueForKey(Constants.KEY_TEXT_TITLE + langCode);
                }
            }

            packageBundleId_ = pMap.getStringValueForKey(Constants.BUNDLE_ID);
            // An empty bundle id rejects the offer, because the manager adds this id to its in-app
            // id list.
            if (packageBundleId_.CompareTo("") == 0)
            {
                return false;
            }
        }
        return true;
    }

    public int getOfferType()
    {
        return offerType_;
    }

    public int getNumberOfGems()
    {
        return numberOfGems_;
    }

    public bool getIsWinterSale()
    {
        return isWinterSale_;
    }

    public int getNumberOfCoins()
    {
        return numberOfCoins_;
    }

    public string getImageName()
    {
        return imageName_;
    }

    public int getItemsCount()
    {
        return itemsCount_;
    }

    public string getTitleText()
    {
        return titleTxt_;
    }

    public float getPackagePrice()
    {
        return packagePrice_;
    }

    public float getOriginalPrice()
    {
        return originalPrice_;
    }

    public string getFirstKeyItem()
    {
        // Reads index 0 of the item keys array that populate stored.
        return itemKeys_.getStringValueAtIndex(0);
    }

    public ELArray getGetItemKeys()
    {
        if (itemKeys_ != null)
        {
            return itemKeys_;
        }

        return null;
    }

    public string getPackageBundleId()
    {
        return packageBundleId_;
    }

    public string getDescriptionText()
    {
        return descriptionTxt_;
    }

    public string getDiscountPercent()
    {
        return discountPercent_;
    }

    public kSCustomItemType getItemType()
    {
        return itemType_;
    }

}
