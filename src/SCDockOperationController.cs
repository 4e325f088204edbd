/*
 * Builds a Timer map for the selected dock, flagged as a special object. It reads the start time
 * and dynamite count from the selected object's model, and derives the wait time and speed-up cost
 * from that count through the shared dock manager. The map is created once, and its Timer entry is
 * replaced on each getOperationItems call.
 */
using UnityEngine;

public class SCDockOperationController : ELObject {
    private ELMap returnable_;

    public SCDockOperationController () {
        returnable_ = null;
    }

    public ELMap getOperationItems() {
        populateTimer();
        return returnable_;
    }

    public void populateTimer() {
        if (returnable_ == null) {
            returnable_ = new ELMap();
        }
        ELMap       timerData           = new ELMap();
        // The selection must be a dock; the cast of its model assumes so.
        SCDockModel dockModel           = (SCDockModel)SCMainController.sharedMainController(true).selectedObject_.modelObject_;
        SCDockManager dockmanager       = SCGameState.sharedGameState(true).GetDockManager();
        int         dynamiteCount       = dockModel.getDynamiteCount();
        long        startTime           = dockModel.getStartTime();

        int         waitTime = dockmanager.getWaitTime(dynamiteCount);

        timerData.setKeyValue("is_special_object", new ELBool(true));
        timerData.setKeyValue("Start_Time", new ELLong(startTime));
        timerData.setKeyValue("Total_Time", new ELInt(waitTime));
        timerData.setKeyValue("name", new ELString(dockmanager.getDockName()));
        timerData.setKeyValue("image_path", new ELString(dockmanager.getDockImage()));
        timerData.setKeyValue("SpeedUp_Cost", new ELInt(dockmanager.speedUpCost(dynamiteCount)));
        timerData.setKeyValue("SpeedUp_Currency_Type", new ELInt((int)dockmanager.getCurrencyType()));
        // The status text is always the localized finish-now string, not a state read from the
        // dock.
        timerData.setKeyValue("Status_Text", new ELString(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_FINISH_NOW)));
        returnable_.setKeyValue("Timer", timerData);
    }
}
