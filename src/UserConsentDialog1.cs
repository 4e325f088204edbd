/*
 * First step of a two-step privacy consent. Yes closes the popup and saves "Yes" under
 * IsAgreeToPolicy. No closes it and shows UserConsentDialog2, whose Awake must already have
 * registered its instance. PrivacyPolicy opens the policy page.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserConsentDialog1 : SCBasePopUp
{
    private static UserConsentDialog1 instance;
    
    
    private void Awake()
    {
        instance = this;
    }
    
    public static UserConsentDialog1 Instance()
    {
        
        
        return instance;
    }
    
    
    public void NoPressed()
    {
        SCGameState sc = SCGameState.sharedGameState(true);
        SCPopUpManager Popmgr = sc.getPopUpManager();
        Popmgr.removeCurrentPopUp();
        UserConsentDialog2 P2 = UserConsentDialog2.Instance();
        Popmgr.addAndShowPopUp(P2);
    }
    
    public void YesPressed()
    {
        SCGameState sc = SCGameState.sharedGameState(true);
        SCPopUpManager Popmgr = sc.getPopUpManager();
        Popmgr.removeCurrentPopUp();
        PlayerPrefs.SetString("IsAgreeToPolicy", "Yes");
    }
    
    public void PrivacyPolicy()
    {
        Application.OpenURL("http://studio.example/privacy-policy.html");
    }
}
