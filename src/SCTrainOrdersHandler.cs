/*
 * Prepares calls to the game server about train orders for the current player and records whether
 * a call is under way. Both sendRequestToServer and postTrainPointsToServer check and set the
 * shared serverCallStatus_, so once it is in progress any further call to either returns at once.
 * The send path works out whose user id applies: the player's own, or the neighbour's while
 * visiting. The post path builds a map holding the player's train points and a function path for
 * them, then logs that path.
 */
using UnityEngine;

public class SCTrainOrdersHandler : ELObject, VGRequestHandlerDelegate
{
    void Start()
    {

    }

    void Update()
    {

    }

    int retryCount_;
    ELMap datToPostMap_;
    SCTrainOrdersHandlerDelegate delegate_;
    VGRequestHandler requestHandler_;
    /// <summary>
    /// Starts as not initiated; set to in progress by either request method and checked first by
    /// both.
    /// </summary>
    kServerCallState serverCallStatus_;
    public SCTrainOrdersHandler()
    {
        retryCount_ = 0;
        delegate_ = null;
        datToPostMap_ = null;
        requestHandler_ = null;
        serverCallStatus_ = kServerCallState.kServerCallStateNotInitiated;
    }
    public void sendRequestToServer()
    {
        // One status field guards both request methods, so a pending send also blocks a post and
        // the other way round.
        if (serverCallStatus_ == kServerCallState.kServerCallStateInprogress)
            return;
        serverCallStatus_ = kServerCallState.kServerCallStateInprogress;

        SCUser aUser = SCGameState.sharedGameState().getUser();
        string uId = aUser.getUserId();
        // While visiting a neighbour the neighbour's id replaces the player's own, but only if a
        // neighbour user is loaded; otherwise the player's own id is kept.
        if (SCGameState.sharedGameState().getGameMode() == sc_kGameMode.sc_kGameModeVisitingNeighbor)
        {
            SCUser neiguser1 = SCGameState.sharedGameState().getNeighborUser();
            if (neiguser1 != null)
                uId = neiguser1.getUserId();
        }
    }
    public void postTrainPointsToServer()
    {
        if (serverCallStatus_ == kServerCallState.kServerCallStateInprogress)
            return;
        serverCallStatus_ = kServerCallState.kServerCallStateInprogress;

        // A new map is made on each call, so it only ever holds the one "train_points" entry,
        // stored as an ELLong.
        datToPostMap_ = new ELMap();
        long trainPts = SCGameState.sharedGameState().getUserStats().getTrainPoints();
        datToPostMap_.setKeyValue("train_points", new ELLong(trainPts));
        string functionName_ = "";
        // The path is the user id followed by "/post/score_points", e.g. id "u7" gives
        // "u7/post/score_points".
        functionName_ = SCGameState.sharedGameState().getUser().getUserId() + "/post/score_points";
        SC.Log("Function" + functionName_);
    }
    public void setDelegate(SCTrainOrdersHandlerDelegate pdelegate)
    {
        delegate_ = pdelegate;
    }
    public void VgRequestSucess(VGRequestHandler aRequestHandler)
    {

    }
    public void VgRequestFailed(VGRequestHandler aRequestHandler, uint astatusCode)
    {

    }
    public void vgRequestSucess(VGRequestHandler aRequestHandler)
    {
    }

    public void vgRequestFailed(VGRequestHandler aRequestHandler, int astatusCode)
    {
    }
}
