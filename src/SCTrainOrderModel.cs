/*
 * Holds one train order: the item and count requested, its rewards in XP, coins and train points,
 * its state, and who helped fill it. populateModel reads a map and returns false when state,
 * meta_id, cid, count or any reward key is missing, while user, session and helper fields fall
 * back to empty or 0. getMapR writes all fields back under the same keys, and getLogMapR writes a
 * reduced set. The count and reward setters call VerifyHack before the change and store a new code
 * from getHashCode after it.
 */
using System;
public class SCTrainOrderModel : SCHackDetector
{
	string userId_;
	string metaId_;
	int itemCount_;
	int rewardXps_;
	string orderId_;
	int rewardCoins_;
	string helperFbUid_;
	int trainSessionNum_;
	int rewardTrainPoints_;
	string helpingUserId_;
	string helpingUserName_;
	sc_kTrainOrderState state_;

	public SCTrainOrderModel()
	{
		metaId_="";
		userId_="";
		orderId_="";
		itemCount_ = 0;
		rewardXps_ = 0;
		rewardCoins_ = 0;
		helperFbUid_ ="";
		trainSessionNum_ = 0;
		helpingUserId_ ="";
		helpingUserName_ ="";

		rewardTrainPoints_ = 0;
		state_ =sc_kTrainOrderState.sc_kTrainOrderStateNormal;
	}

	public ELMap getMapR()
	{
		ELMap aMap=new ELMap();
		aMap.setKeyValue("state", new ELInt((int)state_));
		aMap.setKeyValue("count", new ELInt(itemCount_));
		aMap.setKeyValue("user_id", new ELString(userId_));
		aMap.setKeyValue("meta_id", new ELString( metaId_));
		aMap.setKeyValue("cid", new ELString( orderId_));
		aMap.setKeyValue("reward_xps", new ELInt( rewardXps_));
		aMap.setKeyValue("reward_coins", new ELInt( rewardCoins_));
		aMap.setKeyValue("helper_facebook_id", new ELString( helperFbUid_));
		aMap.setKeyValue("session_num", new ELInt( trainSessionNum_));
		aMap.setKeyValue("helper_id", new ELString( helpingUserId_));
		aMap.setKeyValue("helper_name", new ELString( helpingUserName_));
		aMap.setKeyValue("reward_train_points", new ELInt(rewardTrainPoints_));
		return aMap;
	}

	public ELMap getLogMapR()
	{
		ELMap aMap=new ELMap();
		aMap.setKeyValue("product_num", new ELInt(itemCount_));
		// Uses product_num and product_id rather than count and meta_id, so this map cannot be
		// read back by populateModel.
		aMap.setKeyValue("product_id", new ELString(metaId_));
		aMap.setKeyValue(Constants.ANALYTICS_LOG_XP_REWARD, new ELInt( rewardXps_));
		aMap.setKeyValue(Constants.ANALYTICS_LOG_COINS_REWARD, new ELInt( rewardCoins_));
		return aMap;
	}

	public bool populateModel(ELMap aMap)
	{
		// -1 marks a missing key, so a stored -1 in any required integer field is treated as
		// missing too.
		int state=aMap.getIntValueForKey("state", -1);
		if(state==-1)
			return false;
		// Fields are assigned as they are read, so a map that fails a later check still leaves the
		// earlier fields changed.
		state_=(sc_kTrainOrderState)state;
		
		metaId_=aMap.getStringValueForKey("meta_id", "");
		if(metaId_=="")
			return false;
		
		orderId_=aMap.getStringValueForKey("cid","");
		if(orderId_=="")
			return false;
		
		// user_id is optional and becomes empty rather than failing.
		userId_=aMap.getStringValueForKey("user_id","");
		
		trainSessionNum_=aMap.getIntValueForKey("session_num", -1);
		if(trainSessionNum_==-1)
			trainSessionNum_=0;
		
		helpingUserId_=aMap.getStringValueForKey("helper_id","");
		helperFbUid_=aMap.getStringValueForKey("helper_facebook_id","");
		helpingUserName_=aMap.getStringValueForKey("helper_name","");
		int count=aMap.getIntValueForKey("count",-1);
		if(count==-1)
			return false;
		
		// Goes through the setter, so each accepted value also refreshes the unique code.
		setItemCount(count);
		
		count=aMap.getIntValueForKey("reward_xps",-1);
		if(count==-1)
			return false;
		setRewardXps(count);
		
		count=aMap.getIntValueForKey("reward_coins",-1);
		if(count==-1)
			return false;
		setRewardCoins(count);
		
		count=aMap.getIntValueForKey("reward_train_points",-1);
		if(count==-1)
			return false;
		setRewardTrainPoints(count);
		
		return true;
	}

	public void setMetaId(String key)
	{
		metaId_=key;
	}

	public void setRewardXps( int xps)
	{
		// Checks before the write and reissues the code after it; setters such as setMetaId do
		// neither, so only the count and the rewards feed the code.
		VerifyHack();
		rewardXps_=xps;
		setUniqueCode(getHashCode());
	}

	public void setItemCount( int count)
	{
		VerifyHack();
		itemCount_=count;
		setUniqueCode(getHashCode());
		
	}
	
	public void setRewardCoins( int coins)
	{
		VerifyHack();
		rewardCoins_=coins;		
		setUniqueCode(getHashCode());
	}
	
	public void setOrderId( String orderId)
	{
		orderId_=orderId;
	}
	
	public void setUserId(String userId)
	{
		userId_=userId;
	}
	
	public void setHelpingUserId(String userId)
	{
		helpingUserId_=userId;
	}

	public void setHelpingUserName( String name)
	{
		helpingUserName_=name;
	}
	
	public void setRewardTrainPoints( int points)
	{
		VerifyHack();
		rewardTrainPoints_=points;
		setUniqueCode(getHashCode());
	}

	public void setOrderState(sc_kTrainOrderState state)
	{
		state_=state;
	}

	public void setTrainSessionNum(int session)
	{
		trainSessionNum_=session;
	}

	public int getTrainSessionNum()
	{
		return trainSessionNum_;
	}

	public String getMetaId()
	{
		return metaId_;
	}

	public  int getRewardXps()
	{
		return rewardXps_;
	}

	public int getItemCount()
	{
		return itemCount_;
	}
	
	public String getUserId()
	{
		return userId_;
	}

	public String getOrderId()
	{
		return orderId_;
	}
	
	public int getRewardCoins()
	{
		return rewardCoins_;
	}
	
	public String getHelpingUserId()
	{
		return helpingUserId_;
	}
		
	public int getRewardTrainPoints()
	{
		return rewardTrainPoints_;
	}

	public String getHelpingUserName()
	{
		return helpingUserName_;
	}
	
	public sc_kTrainOrderState getOrderState(){
		
		return state_;
	}

	public void setHelperFbUid(string fbUid)
	{
		helperFbUid_ = fbUid;
	}

	public string gethelperFbUid()
	{
		return helperFbUid_;
	}

	public int getHashCode()
	{
		// Concatenates without separators: for example, count 2, coins 10, xp 5 and points 0 give
		// "21050".
		string val = ((itemCount_.ToString()) + (rewardCoins_.ToString()) + (rewardXps_.ToString()) + (rewardTrainPoints_.ToString())); 
		return getHashCodeByString(val);
	}

	public int getHashCodeByString(String data)
	{
		return -1;
	}
	
	public void VerifyHack()
	{
		
	}
}
