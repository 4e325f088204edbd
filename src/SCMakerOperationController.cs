
/*
 * Builds the data map shown for the selected maker, or returns null after handling a direct
 * action. Collectable output is gathered on a user tap, and a maker still in its first
 * pre-construction state is completed. Otherwise it fills a "Timer" entry for the running
 * operation or the construction, plus an "Inputs" map of operations the player may choose. The map
 * is stored in a field and reused across calls, so keys set by an earlier call remain.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SCMakerOperationController:ELObject
{
	private ELMap returnable_;
	
	public SCMakerOperationController()
	{
		returnable_ = null;
	}
	
	/// <summary>
	/// isSelfCall suppresses the side effects: no collection, no sounds and no construction
	/// completion, only map filling.
	/// </summary>
	public ELMap getOperationItems(bool isSelfCall)
	{
		SCUIMaker uiObject = (SCUIMaker)SCMainController.sharedMainController(true).selectedObject_;
		if(uiObject == null)
		{
			return null;
		}
		ELArray outputProducts = uiObject.getMakerOutPuts();
		bool isOutPutAvailable =false;
		if(outputProducts != null && outputProducts.count()>0)
		{
			isOutPutAvailable =true;
		}
		// collectOutput must return true for the tap to count as a collection; otherwise the call
		// falls through and the map is still built.
		if(isOutPutAvailable && !isSelfCall && uiObject.collectOutput())
		{
			SoundManager.sharedSoundManager(true).playCollectProductEffect();
            return null;
  		}
		if(uiObject.isConstructionComplete())
		{
			if(!isOutPutAvailable && !isSelfCall)
			{
				SoundManager.sharedSoundManager(true).playMakerEffect(uiObject.modelObject_.getStoreKey(),"Select");
			}
		     populateTimer();
		     populateIdleInputItems();
		}
		else
		{
			if (uiObject.getState() == (int)SCMaker.kSCMakerState.kSCMakerStatePreConstruction1)
			{
				if(!isSelfCall) 
				{
					uiObject.constructionComplete(true);
				}
				return null;
		    }
			populateConstructionTimer();
		}
		return returnable_;
	}
	
	/// <summary>
	/// When construction time has already run out, it starts the preConstruction coroutine and adds
	/// no Timer entry.
	/// </summary>
	void populateConstructionTimer()
	{
		SCUIMaker uiObject = (SCUIMaker)SCMainController.sharedMainController(true).selectedObject_;
		if(returnable_ == null)
		{
			returnable_ = new ELMap();
		}
		ELMap timerMap = new ELMap();
		long mocStartTime = uiObject.getCreationTime();
		int mocTotalTime = uiObject.getConstructionTime();
		if(SCUtil.getRemainingTime(mocStartTime,mocTotalTime) <= 0)
		{
			uiObject.StartCoroutine(uiObject.preConstruction(0));
			return;
		}
		SCVGMakerProduct mocProduct = (SCVGMakerProduct)((SCMaker)uiObject.modelObject_).getVGObject();
		timerMap.setKeyValue("Id",new ELString(uiObject.modelObject_.getStoreKey()));
		timerMap.setKeyValue("Start_Time",new ELLong(mocStartTime));
		timerMap.setKeyValue("Total_Time",new ELInt(mocTotalTime));
		
		timerMap.setKeyValue("Status_Text",new ELString(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_FINISH_NOW)));
		timerMap.setKeyValue("SpeedUp_Cost",new ELInt(mocProduct.getConstructionSpeedupCost()));
		timerMap.setKeyValue("SpeedUp_Currency_Type",new ELInt((int)mocProduct.getConstructionSpeedupCostType()));
		returnable_.setKeyValue("Timer",timerMap);
		
	}
	/// <summary>
	/// Keeps operations whose version range contains the bundled version and that are active. All
	/// unlocked ones at the player's level are listed, and locked ones are listed in order until
	/// Constants.ITEM_UNLOCK_COUNT_BUFFER of them are in. "Inputs" is set even if every operation
	/// is filtered out.
	/// </summary>
	void populateIdleInputItems()
	{
		if(returnable_ == null)
		{
			returnable_ = new ELMap();
		}
		SCUIMaker makerObject = ((SCUIMaker)SCMainController.sharedMainController(true).selectedObject_);
		ELArray mOperations = ((SCMaker)makerObject.modelObject_).getOperations();
		ELMap inputItems = null;
		float currentVersion = ELUtil.getBundledVersion();
		int count = mOperations.count();
		if(count>0)
		{
			inputItems = new ELMap();
			int orderedItemsCount = 0;
			for(int i=0;i< count;i++)
			{
				string vgOperationKey = ((SCVGMakerOperations)mOperations.getValueAtIndex(i)).getId();
				SCVGOperationProduct vgoperation = (SCVGOperationProduct)VGObject.getObjectForKey(vgOperationKey); 
				if(!SCUtil.doVersionExistsBetween(currentVersion,vgoperation.getMinVersion(),vgoperation.getMaxVersion()) || !vgoperation.isActive())
                    continue;
				
				string imagePath = "";
				imagePath = SCUtil.getThumnailImagePath(vgOperationKey);
				int demandLevel = vgoperation.getVisibleFromLevel();
				if(SCGameState.sharedGameState(true).getUser().getLevel() >= demandLevel)
                {
                    inputItems.setKeyValue(vgOperationKey,new ELString(imagePath));
                }
				else
				{
					if (orderedItemsCount < Constants.ITEM_UNLOCK_COUNT_BUFFER)
					{
						orderedItemsCount++;
						inputItems.setKeyValue(vgOperationKey,new ELString(imagePath));
					}
				}

			}
			returnable_.setKeyValue("Inputs",inputItems);
		}
	}
	/// <summary>
	/// Only the first queued operation drives the timer.
	/// </summary>
	void populateTimer()
	{
		SCUIMaker uiObject = (SCUIMaker)SCMainController.sharedMainController(true).selectedObject_;
		ELArray operations = uiObject.getMakerOperations();
		if(operations != null && operations.count()>0)
		{
			if(returnable_ == null)
			{
				returnable_ = new ELMap();
			}
 			ELMap timerMap = new ELMap();
			SCMakerOperationModel operation = (SCMakerOperationModel)operations.getValueAtIndex(0);
			SCVGOperationProduct vgOperation = (SCVGOperationProduct)VGObject.getObjectForKey(operation.getMetaId());
			long mocStartTime = uiObject.getStartTime();
			// Integer division: processing time 300 with boost factor 2 gives 150, and 301 also
			// gives 150.
			int mocTotalTime = vgOperation.getProcessingTime()/operation.getBoostUpFactor();
			// With one second or less left, the next maker operation is scheduled and no Timer
			// entry is added.
			if(SCUtil.getRemainingTime(mocStartTime,mocTotalTime) <= 1)
			{
				uiObject.scheduleMakerOperation1();
				return;
			}
			timerMap.setKeyValue("Id",new ELString(operation.getMetaId()));
			timerMap.setKeyValue("Start_Time",new ELLong(mocStartTime));
			timerMap.setKeyValue("Total_Time",new ELInt(mocTotalTime));
			timerMap.setKeyValue("Status_Text",new ELString(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_FINISH_NOW)));
			timerMap.setKeyValue("SpeedUp_Cost",new ELInt(vgOperation.getSpeedUpCost()));
			timerMap.setKeyValue("SpeedUp_Currency_Type",new ELInt(vgOperation.getSpeedUpCurrencyType()));
			returnable_.setKeyValue("Timer",timerMap);
		}
	}
	
}
