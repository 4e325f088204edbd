/*
 * A harvestable grid object whose state comes from how often it has been harvested and how far its
 * growing time has run. getState compares the harvest count against the product's harvest
 * frequency plus revives, and otherwise uses percent complete. collectFruits adds the output to
 * central storage and, only on success, records the harvest time, quest progress, XP and the
 * changed object. populate and getMapR read and write harvest_count and revive_count on top of the
 * base fields.
 */
using System;

public class SCTrees : SCHarvestable
{
	int reviveCount_;
	string thumbPath_;

	public int current_harvest_count_;

	public override bool populate(ELMap aMap)
	{
		if(!base.populate (aMap))
		{
			return false;
		}
		// harvest_count is required, while revive_count falls back to 0.
		current_harvest_count_=aMap.getIntValueForKey("harvest_count",-1);
		if(current_harvest_count_==-1)
			return false;
		int reviveCount=aMap.getIntValueForKey("revive_count",-1);
		if(reviveCount==-1)
			reviveCount_=0;
		else
			reviveCount_=reviveCount;
		return true;
	}
	
	public SCTrees():base(){}
	
	public SCTrees(string clientId,GridPoint loc,string key,sc_kObjectType type):base(clientId,loc,key,type)
	{
		current_harvest_count_=0;
		reviveCount_ = 0;
		thumbPath_="";
	}
	
	public sc_kTreeState getState()
	{
		// Withered takes priority over growth: with harvest frequency 3 and reviveCount_ 1, the
		// tree withers once current_harvest_count_ reaches 4, even if fully grown.
		if(current_harvest_count_ >= ((SCVGTreeProduct)getVGObject()).getHarvestFrequency() + reviveCount_)
		{
			return sc_kTreeState.sc_kTreeStateWithered;
		}
		else if(getPercentComplete() <100)
		{
			return sc_kTreeState.sc_kTreeStateGrowing;
		}
		else
		{
			return sc_kTreeState.sc_kTreeStateFullyGrown;
		}
	}
	
	public float getPercentComplete ()
	{
		return getPercentComplete(((SCVGTreeProduct)getVGObject()).getGrowingTime());
	}
	
	public SCVGTreeProduct getMetaModel()
	{
		return ((SCVGTreeProduct)getVGObject());
	}
	
	public bool collectFruits(UnityEngine.Vector2 position)
	{
		int count=getMetaModel().getOutputCount();
		string itemKey=getMetaModel().getOutputString();
		// Posting is stopped before the storage change and resumed afterwards whether or not the
		// item was added.
		SCGameState.sharedGameState(true).stopPosting();
		bool flag=SCCentralStorageWrapper.sharedStorageWrapper(true).checkAndAddItem(itemKey,count,position);
		if(flag)
		{
			SCMainController.sharedMainController(true).checkAndGenerateTool(position);
			long harvestTime= VGGameLoader.sharedInstance().getServerTime();
			// Resets the harvest time to server time, which restarts the period getRemainingTime
			// measures.
			setHarvestTime(harvestTime);
			SCGameState.sharedGameState(true).getQuestManager().performQuestAction(sc_kQuestAction.sc_kQuestActionTreeHarvest, itemKey,count);
			SCLevelController.sharedSCLevelController(true).updateExperienceLevel(getMetaModel().getGrowingXP(),(UnityEngine.Vector3)position);	
			// Counted only on success, so each harvest moves the tree one step closer to withered.
			current_harvest_count_++;
			SCDeltaManager.sharedDeltaManager(true).addObject(this, getObjectType());
		}
		SCGameState.sharedGameState(true).resumePosting();
		return flag;
	}
	
	public  int getCurrentHarvestCount()
	{
		return current_harvest_count_;
	}
	
	public override string getImagesPath(sc_kObjectOrientation pOrientation)
	{
		// Cached on first use; the orientation argument does not affect the path.
		if( string.IsNullOrEmpty(thumbPath_))
		{
			SCVGGridProduct prod=(SCVGGridProduct)getVGObject();
			thumbPath_= SCUtil.getThumnailImagePath(prod.getKey());
		}
		return thumbPath_;
	}

	public ELMap getMapR()
	{
		ELMap aMap=base.getMapR();
		aMap.setKeyValue("harvest_count", new ELInt( current_harvest_count_));
		aMap.setKeyValue("revive_count", new ELInt(reviveCount_));
		return aMap;
	}
	
	public String getAsJSON()
	{
		return "";
	}

	public long getRemainingTime()
	{
		long currentTime= VGGameLoader.sharedInstance().getServerTime();
		// Turns negative once the growing time has passed: harvest at 1000, growing time 300 and
		// now 1500 give -200.
		return getHarvestTime()+ getMetaModel().getGrowingTime()- currentTime;
	}

	public int getReviveCount()
	{
		return reviveCount_;
	}
	
	public void setReviveCount(int count)
	{
		reviveCount_=count;
	}

	public bool removeWitheredTree(UnityEngine.Vector2 position)
	{
		// Awards the completion XP of the obstacle product keyed by the tree's withered operation,
		// then queues the object's removal; the method always returns true.
		SCVGObstacleProduct product=( SCVGObstacleProduct) VGObject.getObjectForKey(getMetaModel().getWitheredOperation().getKey());
		SCLevelController.sharedSCLevelController(true).updateExperienceLevel(product.getCompletionXp(),(UnityEngine.Vector3) position);
		SCDeltaManager.sharedDeltaManager(true).removeObject(this, getObjectType());
		return true;
	}
}
