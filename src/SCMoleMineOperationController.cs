
/*
 * Builds the timer data for the selected mole mine, using a wait time and speed-up cost that both
 * depend on its dynamite count. Each call replaces the "Timer" entry in a map that is created once
 * and reused. The entry is flagged as a special object and carries the mine's name and image.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SCMoleMineOperationController : ELObject
{
  
    ELMap returnable_;

    public SCMoleMineOperationController()
    {
        returnable_ = null;
    }
    public ELMap getOperationItems()
    {
        populateTimer();
        return returnable_;
    }
    public void populateTimer()
    {
        if (returnable_ == null)
        {
            returnable_ = new ELMap();
        }
        ELMap timerMap = new ELMap();
        // Assumes the selected object's model is a mole mine model; the cast fails for any other
        // model type.
        SCMoleMineModel molemineModel = (SCMoleMineModel)SCMainController.sharedMainController(true).selectedObject_.modelObject_;
		SCMoleMineManager molemineManager = SCGameState.sharedGameState(true).getMoleMineManager();
        int numberOfDynamites = molemineModel.getDynamiteCount();
		long startTime = molemineModel.getStartTime();
        int totalTime = molemineManager.getWaitTime(numberOfDynamites);
		
		timerMap.setKeyValue("is_special_object",new ELBool(true));
        timerMap.setKeyValue("Start_Time", new ELLong(startTime));
        timerMap.setKeyValue("Total_Time", new ELInt(totalTime));
		timerMap.setKeyValue("name",new ELString(molemineManager.getMoleMineName()));
		timerMap.setKeyValue("image_path",new ELString(molemineManager.getMoleMineImage()));
		timerMap.setKeyValue("SpeedUp_Cost",new ELInt(molemineManager.speedUpCost(numberOfDynamites)));
		timerMap.setKeyValue("SpeedUp_Currency_Type",new ELInt((int)molemineManager.getCurrencyType()));
		timerMap.setKeyValue("Status_Text",new ELString(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_FINISH_NOW)));
        returnable_.setKeyValue("Timer", timerMap);
	
    }
}
