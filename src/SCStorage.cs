/// <summary>
/// A grid-placed object that adds capacity, stage, orientation, upgrade start time and the level of
/// its last image swap to the base object's data. populate reads these from a map and fails when
/// capacity or curr_stage is absent, while orientation, upgraded_at and last_img_replaced_level
/// fall back to defaults. getMapR and getAsJSON write the same keys back. The image path is built
/// from the resource folder and lastImgReplacedLevel_.
/// </summary>
public class SCStorage:SCObject
{
	int currentCapacity_;
	int currentLevel_;
	sc_kObjectOrientation orientation_;
	long upgradeTimeStart_;
	int lastImgReplacedLevel_;

	public override sc_kObjectOrientation getOrientation()
	{
		return orientation_;
	}
	
	public override void setOrientation(sc_kObjectOrientation orientation)
	{
		orientation_=orientation;
	}


	public SCStorage(string clientId,GridPoint loc,string key,sc_kObjectType type)
		:base(clientId,loc,key,type)
	{
		SC.Log ("SCStorage Custom Constructor 2");
		// upgradeTimeStart_ 0 and lastImgReplacedLevel_ 1 equal the fallbacks populate uses;
		// capacity starts at 50 here but has no fallback there.
		upgradeTimeStart_ = 0;
		currentLevel_ = 1;
		lastImgReplacedLevel_=1;
		currentCapacity_=50;
	}

	public SCStorage()
	{
		SC.Log ("SCStorage Constructor");
	}
	
	public override bool populate (ELMap aMap)
	{
		if(!base.populate (aMap))
		{
			UnityEngine.Debug.LogError("SC Storage Base bot Parsed");
			return false;	
		}
		
		// -1 is the missing-key sentinel, so a stored capacity of -1 is rejected as well.
		currentCapacity_=aMap.getIntValueForKey("capacity",-1);
		if(currentCapacity_==-1)
		{
			UnityEngine.Debug.LogError("currentCapacity_ null");
			return false;	
		}
		currentLevel_=aMap.getIntValueForKey("curr_stage",-1);
		if(currentLevel_==-1)
		{
			UnityEngine.Debug.LogError("currentLevel_ null");
			return false;	
		}
		int orientation=aMap.getIntValueForKey("orientation", -1);
		// Only the None value is mapped to FrontLeft; any other integer, including the -1
		// fallback, is cast through unchanged.
		orientation_=(sc_kObjectOrientation)orientation;
		
		if(orientation_==sc_kObjectOrientation.sc_kObjectOrientationNone)
			orientation_=sc_kObjectOrientation.sc_kObjectOrientationFrontLeft;
		
		upgradeTimeStart_= aMap.getLongValueForKey("upgraded_at", -1);
		if(upgradeTimeStart_==-1)
			upgradeTimeStart_ = 0;
		
		lastImgReplacedLevel_= aMap.getIntValueForKey("last_img_replaced_level", -1);
		if(lastImgReplacedLevel_==-1)
			lastImgReplacedLevel_ = 1;
		return true;
	}

	public void setCurrentCapacity(int capacity)
	{
		currentCapacity_=capacity;
	}

	public int getCurrentCapacity()
	{
		return currentCapacity_;
	}

	public void setCurrentLevel(int level)
	{
		currentLevel_=level;
	}

	public int getCurrentLevel()
	{
		return currentLevel_;
	}

	public int getLastImgReplacedLevel()
	{
		return lastImgReplacedLevel_;
	}
	
	public void setLastImgReplacedLevel(int level)
	{
		lastImgReplacedLevel_=level;
	}
	
	public void setUpgradeTimeStart(long time)
	{
		upgradeTimeStart_=time;
	}
	private long getUpgradeTimeStart()
	{
		return upgradeTimeStart_;
	}
	
	public ELMap getMapR()
	{	
		// Builds on the base map; the keys added here are the same ones populate reads.
		ELMap aMap=base.getMapR();
		aMap.setKeyValue("orientation", new ELInt((int)orientation_));
		aMap.setKeyValue("curr_stage", new ELInt(currentLevel_));
		aMap.setKeyValue("capacity", new ELInt( currentCapacity_));
		aMap.setKeyValue("upgraded_at", new ELLong(upgradeTimeStart_));
		aMap.setKeyValue("last_img_replaced_level", new ELLong(lastImgReplacedLevel_));
		return aMap;
	}
	
	/// <summary>
	/// Reduced form carrying the base fields plus capacity only.
	/// </summary>
	public ELMap getLogMapR()
	{
		ELMap aMap=base.getMapR();
		aMap.setKeyValue("capacity", new ELInt( currentCapacity_));
		return aMap;
	}
	
	public override string getAsJSON ()
	{
		// Appends fields and the closing brace, so the base string must be an unclosed JSON
		// object; for example, stage 2 and capacity 50 add ...,"curr_stage":2,"capacity":50,...}.
		return   base.getAsJSON () +",\"orientation\":"+ (int)orientation_ +",\"last_img_replaced_level\":"+ lastImgReplacedLevel_ +",\"curr_stage\":"+ currentLevel_ +",\"capacity\":"+  currentCapacity_ +",\"upgraded_at\":"+  upgradeTimeStart_+"}"; 
	}

	public string getFolderPath()
	{
		return SCUtil.getResourceFolderPath((SCVGProduct) getVGObject(),kGResourceType.kGResourceTypeZip);
	}

	public override string getImagesPath(sc_kObjectOrientation pOrientation)
	{
		// The orientation argument is not used; for lastImgReplacedLevel_ 3 the result is the
		// folder path followed by "3/1".
		return getFolderPath() + lastImgReplacedLevel_ + "/1";
	}
}
