/*
 * Builds the server function paths for train help actions, each of the form
 * "user/<id>/train/<action>" with the id read from the game state when the method is called. The
 * request, send and help paths always use the player's own id. The cancel-all path switches to the
 * neighbour's id whenever the game is not in city mode and a neighbour user is loaded. The order
 * currently being handled is kept as a string id that starts empty.
 */
using UnityEngine;

public class SCTrainOrdersHelpHandler : MonoBehaviour
{
    string currentOrderId_;
    public SCTrainOrdersHelpHandler(helpRequestTag reqTag)
    {
        currentOrderId_ = "";
    }
    public SCTrainOrdersHelpHandler()
    {
        currentOrderId_ = "";
    }

    /// <summary>
    /// Reads the id on each call rather than caching it, so a change of user is picked up by the
    /// next path built.
    /// </summary>
    string getAskForHelpFunction()
    {
        string uId = SCGameState.sharedGameState().getUser().getUserId();
        string functionName_ = "user/" + uId + "/train/request";
        return functionName_;
    }
    /// <summary>
    /// Always uses the player's own id, unlike getCancelAllRequestFunction, which can target a
    /// neighbour.
    /// </summary>
    private string getRemoveFromServerFunction()
    {
        string uId = SCGameState.sharedGameState().getUser().getUserId();
        string functionName_ = "user/" + uId + "/train/cancel";
        return functionName_;
    }

    private string getSendGiftRequestFunction()
    {
        string uId = SCGameState.sharedGameState().getUser().getUserId();
        string functionName_ = "user/" + uId + "/train/send";
        return functionName_;
    }
    string getHelpRequestFunction()
    {
        string uId = SCGameState.sharedGameState().getUser().getUserId();
        string functionName_ = "user/" + uId + "/train/help";
        return functionName_;
    }

    /// <summary>
    /// Returns exactly the same path as getHelpRequestFunction.
    /// </summary>
    string getDoHelpRequestFunction()
    {
        string uId = SCGameState.sharedGameState().getUser().getUserId();
        string functionName_ = "user/" + uId + "/train/help";
        return functionName_;
    }

    string getCancelAllRequestFunction()
    {
        string uId = SCGameState.sharedGameState().getUser().getUserId();
        // Any mode other than city counts here, not just neighbour visiting; e.g. neighbour id
        // "n1" gives "user/n1/train/cancel".
        if (SCGameState.sharedGameState().getGameMode() != sc_kGameMode.sc_kGameModeCity)
        {
            SCUser nuser = SCGameState.sharedGameState().getNeighborUser();
            if (nuser != null)
            {
                uId = nuser.getUserId();
            }
        }
        string functionName_ = "user/" + uId + "/train/cancel";
        return functionName_;
    }
    string getCurrentOrderId()
    {
        return currentOrderId_;
    }
    void setCurrentOrderId(string orderId)
    {
        currentOrderId_ = orderId;
    }
}
