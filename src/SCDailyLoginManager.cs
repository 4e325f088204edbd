/*
 * Holds the daily login package model, loaded from the game constants map, plus two session flags:
 * whether the double spin was awarded and whether the free bonus was taken. The price and bundle
 * id getters read from the model, so the model must have been loaded first.
 */
using UnityEngine;

public class SCDailyLoginManager : ELObject
{
    private bool doubleSpinAwarded_;
    private bool isFreeBonusAchieved_;
    private SCDailyLoginModel dailyLoginModel_;

    public void loadMetaModelFromServerJson()
    {
        ELMap pMap = SCGameConstants.sharedGameConstants().getDailyLoginMap();
        if (pMap != null)
        {
            loadStarterPackModelFromServer(pMap);   
        }
    }

    /// <summary>
    /// A null or empty map keeps the earlier model. The result of populate is not checked, so a
    /// model that failed validation is still stored.
    /// </summary>
    public void loadStarterPackModelFromServer(ELMap dailyLoginMap)
    {
        if (dailyLoginMap != null && dailyLoginMap.count() > 0)
        {
            dailyLoginModel_ = new SCDailyLoginModel();
            dailyLoginModel_.populate(dailyLoginMap);
        }
    }

    public bool getIsDoubleSpinAwarded()
    {
        return doubleSpinAwarded_;
    }

    public void setIsDoubleSpinAwarded(bool isAwarded)
    {
        doubleSpinAwarded_ = isAwarded;
    }

    public bool GetIsFreeBonusAvailed()
    {
        return isFreeBonusAchieved_;
    }

    public void SetIsFreeBonusAvailed(bool canAvail)
    {
        isFreeBonusAchieved_ = canAvail;
    }

    /// <summary>
    /// This getter and the two bundle id getters below use dailyLoginModel_ directly, so they
    /// require a loaded model.
    /// </summary>
    public float getDailyLoginPkgPrice()
    {
        return dailyLoginModel_.getPackagePrice();
    }

    public string getDoubleOfferBundleId()
    {
        return dailyLoginModel_.getBundleIdForDoubleSpin();
    }

    public string getDailyLoginBundleID()
    {
        return dailyLoginModel_.getPackageBundleId();
    }

    public SCDailyLoginModel getDailyLoginModel()
    {
        return dailyLoginModel_;
    }
}
