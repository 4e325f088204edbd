using UnityEngine;

// Stand-in for the match-three mini-game that its asset bundle carries (it is not in this code):
// a level that the player wins or loses (`click Match3Game.Win` / `click Match3Game.Lose`). Either
// way the mini-game hands back to the farm through SCMainController.HideMatchTree.
public class Match3Game : MonoBehaviour
{
    public void Win()
    {
        SCMainController.sharedMainController().HideMatchTree(true);
    }

    public void Lose()
    {
        SCMainController.sharedMainController().HideMatchTree(false);
    }
}
