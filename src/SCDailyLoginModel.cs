/*
 * Holds the daily login package price and bundle id, and a second price and bundle id for the
 * double spin purchase. All four are read from a server map by populate.
 */
using UnityEngine;

public class SCDailyLoginModel : ELObject
{
    private string packageBundleId_;
    private float packagePrice_;
    private float priceForDoubleSpin;
    private string bundleIdForDoubleSpin;

    /// <summary>
    /// A null or empty map returns true without setting anything. The checks run in order and the
    /// first failure returns false: any price at or below -1, or an empty bundle id. Fields read
    /// before the failure keep their values.
    /// </summary>
    public bool populate(ELMap starterPackModelMap)
    {
        if (starterPackModelMap != null && starterPackModelMap.count() > 0)
        {
            packagePrice_ = starterPackModelMap.getFloatValueForKey(Constants.KEY_PRICE);
            if (packagePrice_ <= -1)
            {
                return false;
            }

            packageBundleId_ = starterPackModelMap.getStringValueForKey(Constants.KEY_BUNDLE_ID);
            if (packageBundleId_.Equals(""))
            {
                return false;
            }

            // The double spin price uses the same rule as the package price, so a value of -1 or
            // lower rejects the whole model.
            priceForDoubleSpin = starterPackModelMap.getFloatValueForKey("double_spin_price");
            if (priceForDoubleSpin <= -1)
            {
                return false;
            }

            bundleIdForDoubleSpin = starterPackModelMap.getStringValueForKey("double_spin_id");
            if (bundleIdForDoubleSpin.Equals(""))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Writes back only the package price and bundle id; the double spin values are not included.
    /// </summary>
    public ELMap getMapR()
    {
        ELMap map = new ELMap();
        map.setKeyValue(Constants.KEY_PRICE, new ELFloat(packagePrice_));
        map.setKeyValue(Constants.KEY_BUNDLE_ID, new ELString(packageBundleId_));
        return map;
    }

    public float getPackagePrice()
    {
        return packagePrice_;
    }

    public string getPackageBundleId()
    {
        return packageBundleId_;
    }

    public float getPriceForDoubleSpin()
    {
        return priceForDoubleSpin;
    }

    public string getBundleIdForDoubleSpin()
    {
        return bundleIdForDoubleSpin;
    }
}
