/*
 * Models the mole mine: its id, state, start time, dynamite count, and a map from reward keys to
 * quantities. populateMineModel fills it from a server map, and getMapR writes the same five keys
 * back. updateMineItemsOnServer queues the object with the delta manager under the mole-mine type.
 * Unlike other grid objects, its position, 3 by 3 size, image name and type are fixed constants,
 * and it has no catalogue object.
 */
using UnityEngine;

public class SCMoleMineModel : SCObject 
{
	string cid_;
	kMoleMineState mineState_;
	ELMap rewardMeta_;
	int dynamiteCount_;
	long startTime_;
	
	public SCMoleMineModel():base()
	{
		cid_  = "1";
		startTime_ = 0;
		rewardMeta_ = null;
		dynamiteCount_ = 0;
		mineState_ = kMoleMineState.kMoleMineStateNone;
	}
	
	public bool populateMineModel(ELMap aMap)
	{
		// Each failed check returns false at once, leaving the fields already read set.
		cid_ = aMap.getStringValueForKey("cid", "");
		if(cid_ == "")
			return false;
		startTime_ = aMap.getLongLongValueForKey(GConstants.kG_KEY_MINE_START_TIME, -1);
		dynamiteCount_ = aMap.getIntValueForKey(GConstants.kG_KEY_MINE_DYNAMITE_COUNT, -1);
		// A dynamite count below 1, including a missing key (-1), rejects the map.
		if(dynamiteCount_ < 1)
			return false;
		mineState_ = (kMoleMineState)aMap.getIntValueForKey(GConstants.kG_KEY_MINE_STATE, 0);
		// State 0, which is also what a missing key gives, rejects the map.
		if((int)mineState_ == 0)
			return false;
		
		ELMap rewardMeta = (ELMap)(aMap.getValueForKey(GConstants.kG_KEY_MINE_REWARD_META));
		
		if(rewardMeta == null || rewardMeta.getCID() != 51)
			return false;
		
		// Copied keys are merged into any existing reward map rather than replacing it.
		if(rewardMeta_ == null)
			rewardMeta_ = new ELMap();
		
		//Copying key values pair from the response details map into the C# map
		ELArray allKeys = rewardMeta.getAllKeysN();
		// Each non-empty key is copied with its value as an int. When the key list is null, the
		// mine is set free instead and the map still counts as populated.
		if(allKeys != null)
		{
			int totalKeys = allKeys.count();
			for(int i=0; i<totalKeys; i++)
			{
				string key = allKeys.getStringValueAtIndex(i);
				if(key.Length > 0)
				{
					int value = rewardMeta.getIntValueForKey(key);
					rewardMeta_.setKeyValue(key, new ELInt(value));
				}
			}
		}
		else
			mineState_ = kMoleMineState.kMoleMineStateFree;
			
		return true;
	}

	public string getMineCID()
	{
		return cid_;
	}
	
	public ELMap getMapR()
	{
		ELMap map = new ELMap();
		
		map.setKeyValue("cid", new ELString(cid_));
		map.setKeyValue(GConstants.kG_KEY_MINE_STATE, new ELInt((int)mineState_));
		map.setKeyValue(GConstants.kG_KEY_MINE_START_TIME, new ELLong(startTime_));
		map.setKeyValue(GConstants.kG_KEY_MINE_REWARD_META, rewardMeta_);
		map.setKeyValue(GConstants.kG_KEY_MINE_DYNAMITE_COUNT, new ELInt(dynamiteCount_));	
		
		return map;
	}
	
	public ELMap getRewardMeta()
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
	
	/// <summary>
	/// Stores the quantity under the first of meta-1, meta-2, … whose current value is not
	/// positive, so repeated rewards of one meta get separate entries. Example: if meta-1 and
	/// meta-2 hold 5 and 3, the call writes meta-3; a zero-valued entry is overwritten.
	/// </summary>
	public void addRewardMeta(string meta, int quantity)
	{
		if(rewardMeta_ == null)
			rewardMeta_ = new ELMap();
		
		int zeroIndex = 1;
		string realKey = meta;
		bool keyFound = true;
		while(keyFound)
		{
			realKey = meta + "-" + zeroIndex;
			int existingQuantity = rewardMeta_.getIntValueForKey(realKey);
			if(existingQuantity <= 0)
				keyFound = false;
			zeroIndex++;
		}
		rewardMeta_.setKeyValue(realKey, new ELInt(quantity));
	}
	
	public void setDynamiteCount(int count)
	{
		dynamiteCount_ = count;
	}
	
	public kMoleMineState getMineState()
	{
		return mineState_;
	}
	
	/// <summary>
	/// Converts the fixed layer position from getPositionOnGrid into a grid point.
	/// </summary>
	public GridPoint getLocation()
	{
		return (SCUtil.convertLayerPointToGridPoint(getPositionOnGrid()));
	}
	
	public GridSize getSize()
	{
		return new GridSize(3, 3);
	}
	
	public Vector3 getPositionOnGrid()
	{
		return new Vector3(-1243, -401);
	}
	
	public VGObject getVGObject()
	{
		return null;
	}
	
	public override sc_kObjectType getObjectType()
	{
		return sc_kObjectType.sc_kObjectTypeMoleMine;
	}
	
	public override string getImagesPath(sc_kObjectOrientation pOrientation) {
		return "mine";
	}
	
	public void resourceNeededCallback(bool result, int gemUsed)
	{
	}
	
	public void updateMineItemsOnServer()
	{
		SCDeltaManager.sharedDeltaManager().addObject(this, sc_kObjectType.sc_kObjectTypeMoleMine);
	}
	
	public void setMineState(kMoleMineState mineState)
	{
		mineState_ = mineState;
	}
	
	/// <summary>
	/// Takes the full suffixed key, such as meta-1, as written by addRewardMeta.
	/// </summary>
	public void deleteRewardForKey(string key)
	{
		if(rewardMeta_ != null)
			rewardMeta_.deleteValueForKey(key);
	}
}
