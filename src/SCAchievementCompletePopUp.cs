/*
 * Shows an achievement-complete banner and hides it again. Start publishes the component through
 * the static instance and hides the particles. ShowAchievementCompletePopUp blocks camera touch
 * input, fills in the localized status and the quest name, and slides the panel from the
 * controller's out position to its in position in 0.2 s. Close restores touch input, slides the
 * panel back out, and hides Popup only once that tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using BitBenderGames;

public class SCAchievementCompletePopUp : MonoBehaviour
{
    public static SCAchievementCompletePopUp instance;
    [SerializeField]
    private Text achievementNameLabel;
    [SerializeField]
    private Text achievementStatusLabel;

    [SerializeField]
    private GameObject particls;
    [SerializeField]
    private GameObject Popup;
    [SerializeField]
    private GameObject Shadow;

    
    void Start()
    {
        instance = this;
        particls.SetActive(false);

    }

    public void ShowAchievementCompletePopUp(string questName)
    {
        // Touch input stays off while the banner is up, and Close turns it back on through the
        // MobileTouchCamera's object.
        FindObjectOfType<TouchInputController>().enabled = false;
        SCMainController.sharedMainController().hideAttributeWindow();

        achievementStatusLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("ACHIEVEMENT_COMPLETE");
        achievementNameLabel.text = questName;
        particls.SetActive(true);

        Shadow.SetActive(true);

        // The panel is snapped to the out position first, so every show animates the full distance
        // inward.
        transform.position = SCMainController.sharedMainController().popupPositionOut.position;
        Popup.SetActive(true);
        LeanTween.move(gameObject, SCMainController.sharedMainController().popupPositionIn.position, 0.2f).setOnComplete(delegate
        { });
    }

    public SCAchievementCompletePopUp getInstance(string questName)
	{
        
        achievementStatusLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("ACHIEVEMENT_COMPLETE");
        achievementNameLabel.text = questName;
        particls.SetActive(true);

		LeanTween.scale(gameObject, Vector3.one, 0.5f).setOnComplete(delegate 
		{
			LeanTween.delayedCall(5.0f, delegate 
			{
			});
		});


		return instance;
	}

	public void Close()
	{
        FindObjectOfType<MobileTouchCamera>().gameObject.GetComponent<TouchInputController>().enabled = true;
        Shadow.SetActive(false); 

        particls.SetActive(false);
        // The reverse of the show path: the panel snaps to the in position, and Popup is
        // deactivated only in the tween's completion callback.
        transform.position = SCMainController.sharedMainController().popupPositionIn.position;
        LeanTween.move(gameObject, SCMainController.sharedMainController().popupPositionOut.position, 0.2f).setOnComplete(delegate
        {
            Popup.SetActive(false);
        });
	}

	
}
