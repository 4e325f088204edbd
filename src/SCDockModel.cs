/*
 * Holds a dock's state: an id, a state, a start time, a count, a map of reward keys to quantities,
 * and a repair status with its start time. populateDockModel reads these from a map. It returns
 * false for an empty id, a count below 1, a free state, or a reward value that is missing or has
 * the wrong id. getMapR writes the same keys back. addRewardMeta stores rewards under numbered
 * keys, and updateMineItemsOnServer queues the dock with the delta manager. Location, size and
 * grid position are fixed values, not read from the map.
 */
using System;
using UnityEngine;




public class SCDockModel : SCObject
  {
   
    private String cid_;
    private ELMap rewardMeta_;
    private int dynamiteCount_;
    private long startTime_;
    private kDockState mineState_;
    private long repairingStartTime_;
    private kGDockRepairModeType RepairStatus_;   

    public SCDockModel()
    {
        cid_ = "1";
        startTime_ = 0;
        rewardMeta_ = null;
        dynamiteCount_ = 0;
        mineState_ = kDockState.kDockStateFree;
        RepairStatus_ = kGDockRepairModeType.kgTrainReadyToRepair;
    }

	public bool populateDockModel(ELMap aMap){
		 cid_ = aMap.getStringValueForKey ("cid", "");
        if (cid_ == "")
        {
            return false;
        }

		// A missing repair status reads as 1 cast to the enum.
		RepairStatus_ = (kGDockRepairModeType)aMap.getIntValueForKey("DOCK_repair_status", 1);
		// The repair start time is read and written back as a long.
		repairingStartTime_ = aMap.getLongLongValueForKey ("DOCK_repair_start_time", 0);

        // Start time defaults to -1 and is kept as read. It and the fields above are assigned
        // before any check, so a map rejected later has still changed them.
        startTime_ = aMap.getLongLongValueForKey(GConstants.kG_KEY_MINE_START_TIME, -1);

        dynamiteCount_ = aMap.getIntValueForKey(GConstants.kG_KEY_MINE_DYNAMITE_COUNT, -1);
        // A count below 1, including the -1 default for a missing key, rejects the map.
        if (dynamiteCount_ < 1)
        {
            return false;
        }

        mineState_ = (kDockState)aMap.getIntValueForKey(GConstants.kG_KEY_DOCK_STATE, 1);
        // A map whose stored state is free is rejected, even though free is also the constructor
        // default.
        if (mineState_ == kDockState.kDockStateFree)
        {
            return false;
        }

        ELMap rewardMeta = (ELMap)aMap.getValueForKey(GConstants.kG_KEY_MINE_REWARD_META);
        // The reward value must exist and report a CID of 51; anything else makes populate return
        // false.
        if (rewardMeta == null || rewardMeta.getCID() != 51)
        {
            return false;
        }

	// Rewards are merged into the existing map, not swapped for it, so keys from an earlier
	// populate or addRewardMeta remain.
	if (rewardMeta_ == null) { 
			rewardMeta_ = new ELMap (); 
		}
        //copy map, as we dont want to store dict_ self map in our instance variable

	ELArray allKeysArray = rewardMeta.getAllKeysN();
	if (allKeysArray != null)
	{
		int allKeysCount = allKeysArray.count();
		// Each non-empty key is copied as an int quantity, read with a default of 0.
		for(int i = 0;i < allKeysCount;i++)
		{
			string key =allKeysArray.getStringValueAtIndex(i,"");
			if(key.Length == 0)
			{
				continue;
			}
			int quantity = rewardMeta.getIntValueForKey(key,0);
			rewardMeta_.setKeyValue(key, new ELInt(quantity));
		}
	}
	else
	{
			// Without a key list the dock is put back to free, yet populate still returns true.
			mineState_ = kDockState.kDockStateFree;
	}

        return true;
    }


    public String getMineCID()
    {
        return cid_;
    }

    public ELMap getMapR()
    {
        ELMap mapObject = new ELMap();
        mapObject.setKeyValue("cid", new ELString(cid_));        
        mapObject.setKeyValue(GConstants.kG_KEY_DOCK_STATE, new ELInt((int)mineState_));
        mapObject.setKeyValue(GConstants.kG_KEY_MINE_START_TIME, new ELLong(startTime_));
        // rewardMeta_ is written as is, so it is null here if no rewards were ever set.
        mapObject.setKeyValue(GConstants.kG_KEY_MINE_REWARD_META, rewardMeta_);
        mapObject.setKeyValue(GConstants.kG_KEY_MINE_DYNAMITE_COUNT, new ELInt(dynamiteCount_));
		mapObject.setKeyValue("DOCK_repair_start_time",new ELLong(repairingStartTime_));
		mapObject.setKeyValue("DOCK_repair_status",new ELInt((int)RepairStatus_));

        return mapObject;
    }
    
    public void setDockRepairStartTime(long time)
    {
        repairingStartTime_ = time;
    }
    
    public void setDockRepairStatus(kGDockRepairModeType status)
    {

        RepairStatus_ = status;
    }
    
    public kGDockRepairModeType getDockRepairStatus()
    {
        return RepairStatus_;
    }
    
    public long getDockRepairStartTime()
    {
        return repairingStartTime_;
    }

	public ELMap  getRewardMeta()
	{
		return rewardMeta_;
	}
	public int getDynamiteCount()
	{
		return dynamiteCount_;
	}
	public long getStartTime()
	{
		return startTime_;
	}
	public void setStartTime(long time)
	{
		startTime_ = time;
	}

	public void addRewardMeta(string meta,int quantity)
	{
		if (rewardMeta_ == null) { 
			rewardMeta_ = new ELMap (); 
		}
		int count = 1;
		string key = meta;
		bool loop = true;
		
		// Looks for the first numbered key meta-1, meta-2, ... whose stored quantity is 0 or
		// below, or missing. Example: with coin-1=5 and coin-2=3, the loop checks coin-1 and
		// coin-2, then stops at coin-3 (reads 0) and stores the quantity there. A stored quantity
		// of 0 counts as empty, so the next add overwrites it.
		while(loop)
		{
			key = meta +"-"+count;
			int val = rewardMeta_.getIntValueForKey(key, 0);
			if(val <=0)
			{
				loop = false;
			}
			count++;
		}

		rewardMeta_.setKeyValue (key, new ELInt (quantity));
	}

	public void setDynamiteCount(int count)
	{
		dynamiteCount_ = count;
	}
	public kDockState getDockState()
	{
		return mineState_;
	}	


    public GridPoint getLocation()
	{
		return SCUtil.convertLayerPointToGridPoint(this.getPositionOnGrid());
	}

    /// <summary>
    /// The footprint is a fixed 3x3, and the grid location is a constant layer point converted by
    /// getLocation.
    /// </summary>
    public GridSize getSize()
	{
		return new GridSize(3,3);

	}
    
    public Vector3 getPositionOnGrid()
	{	
		return new Vector3(3093,-4786,0);
	}

	/// <summary>
	/// No catalog object backs the dock, so this returns null.
	/// </summary>
	public VGObject getVGObject(){
		return null;
	}

	public override sc_kObjectType getObjectType(){
		return sc_kObjectType.sc_kObjectTypeDock;
	}
	public override string getImagesPath(sc_kObjectOrientation pOrientation)
	{
		return "mine";
	}

	public void resourceNeededCallback(bool result,int gemUsed)
	{

	}
	public void updateMineItemsOnServer()
	{
		// Queues this dock with the shared delta manager under the Dock object type.
		SCDeltaManager.sharedDeltaManager(true).addObject(this,sc_kObjectType.sc_kObjectTypeDock);
	}

	public void setDockState(kDockState mineState)
	{
		mineState_ = mineState;
	}
	
	/// <summary>
	/// With no reward map this does nothing.
	/// </summary>
	public void deleteRewardForKey(string key)
	{
		if(rewardMeta_ != null)
		{
			rewardMeta_.deleteValueForKey(key);
		}
	}
   
}
