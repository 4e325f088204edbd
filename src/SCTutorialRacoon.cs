using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The racoon guide of the tutorial's action steps: it stands next to the object to use and says
/// what to do, and the farm stays touchable while it shows.
/// </summary>
public class SCTutorialRacoon : MonoBehaviour
{
    [SerializeField]
    private GameObject popUp;

    [SerializeField]
    private Text descriptionLabel_;

    public void setDescription(string description)
    {
        descriptionLabel_.text = description;
    }

    /// <summary>
    /// Shows the remaining count of a repeated step in place of the step's message.
    /// </summary>
    public void updateRacoonMessage(string message)
    {
        descriptionLabel_.text = message;
    }

    public void setPositionByGridPoint(GridPoint coordinates)
    {
        Vector2 positionAtGridPoint = SCSettings.GetPositionAtGridPoint(coordinates);
        transform.position = positionAtGridPoint;
    }

    public void showPopUp()
    {
        popUp.SetActive(true);
    }

    public void hidePopUp()
    {
        popUp.SetActive(false);
    }
}
