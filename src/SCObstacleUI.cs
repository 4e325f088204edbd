/*
 * Switches an obstacle between idle and cutting visuals by swapping which child object is active,
 * and passes the same flag to the object's Animator as the "isRemoving" parameter.
 */
using UnityEngine;

public class SCObstacleUI:SCLayer
{
    [SerializeField]
    GameObject IdleState;
    [SerializeField]
    GameObject CuttingState;

    SCObstacleUI(){}

    public static GameObject getInstance(string path)
    {
        return null;
    }

    public void changeState(bool isCutting)
    {
        // A true flag shows the cutting child and hides the idle one, and a false flag does the
        // reverse; the Animator parameter is set after the children in both cases.
        if (isCutting && IdleState != null)
        {
            IdleState.SetActive(false);
            CuttingState.SetActive(true);
        } else if (CuttingState != null)
        {
            IdleState.SetActive(true);
            CuttingState.SetActive(false);
        }
        GetComponent<Animator>().SetBool("isRemoving", isCutting);
        print("todo, change Animator state for Obstacle");
    }

}
