/*
 * Stores the player's answer to a consent prompt in PlayerPrefs under "IsAgreeToPolicy" as "Yes"
 * or "No", and switches between two dialog objects. A No on the first dialog hides it and shows
 * the second one. A Yes on the first dialog, or either answer on the second, hides the open dialog
 * and asks LoadingHandler to show the title screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsentDialogueScript : MonoBehaviour
{
    static UserConsentDialog1 instance;
  

    public GameObject dialogue;
    public GameObject dialogue2;


    public static UserConsentDialog1 Instance()
    {
        return instance;
    }

    void Start()
    {
    }

    public void NoPressed()
    {

        PlayerPrefs.SetString("IsAgreeToPolicy", "No");
        PlayerPrefs.Save();
        dialogue.SetActive(false);
        dialogue2.SetActive(true);
    }

    public void YesPressed()
    {
        PlayerPrefs.SetString("IsAgreeToPolicy", "Yes");
        PlayerPrefs.Save();
        dialogue.SetActive(false);

       LoadingHandler.Instance.ShowTitleScreen();
    }

    public void NoPressedFromConfirmDialogue()
    {
        dialogue2.SetActive(false);
        PlayerPrefs.SetString("IsAgreeToPolicy", "No");
       
        LoadingHandler.Instance.ShowTitleScreen();

    }

    public void YesPressedConfirmDialogue()
    {
        dialogue2.SetActive(false);
        PlayerPrefs.SetString("IsAgreeToPolicy", "Yes");
        
        LoadingHandler.Instance.ShowTitleScreen();
    }

    public void PrivacyPolicy ()
    {
        // Opens a fixed address with the platform's default handler and leaves the stored consent
        // value unchanged.
        Application.OpenURL("http://studio.example/privacy-policy/");
    }
}
