using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The parts of one target counter of the match-three target panel, which TargetPanelMenuPreview
/// restyles for the menu preview.
/// </summary>
public class TargetCounterColor : MonoBehaviour
{
    public GameObject nodeTarget;
    public GameObject Menubox;
    public GameObject Mask;
    public Text counter;
}
