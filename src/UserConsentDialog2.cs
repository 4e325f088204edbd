/*
 * Second consent step, shown after the first is declined. Either button closes the popup and saves
 * the answer under IsAgreeToPolicy, so "No" is stored only after declining twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserConsentDialog2 : SCBasePopUp
{
    private static UserConsentDialog2 instance;
    
    void Awake()
    {
        instance = this;
    }
    
    public static UserConsentDialog2 Instance()
    {
        
        return instance;
    }
    
    
    public void NoPressed()
    {
        SCGameState sc = SCGameState.sharedGameState(true);
        SCPopUpManager Popmgr = sc.getPopUpManager();
        Popmgr.removeCurrentPopUp();
        
        PlayerPrefs.SetString("IsAgreeToPolicy", "No");
    }
    
    public void YesPressed()
    {
        SCGameState sc = SCGameState.sharedGameState(true);
        SCPopUpManager Popmgr = sc.getPopUpManager();
        Popmgr.removeCurrentPopUp();
        
        PlayerPrefs.SetString("IsAgreeToPolicy", "Yes");
    }
}
