/*
 * Holds the saved state of a placed maker machine on top of the grid object the base class keeps:
 * slot count, orientation, operation start time, creation time, animation state and boost-up
 * timing. The constructor fills a newly placed maker from its SCVGMakerProduct catalogue entry and
 * the current server time. populate restores a maker from a saved map, falling back to catalogue
 * or time-derived values for missing keys. getMapR and getAsJSON write the same seven keys back,
 * so any key populate reads must stay in step with both. Boost timing is derived on each call from
 * boostUpStartTime_, the product's boost duration and the server time.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class SCMaker : SCObject
{
	/// <summary>
	/// The values drive SCMakerCCB.changeState and its Animator "State": 1 shows the
	/// under-construction object, 2 the finished-construction cover, 3 the idle machine and 4 the
	/// working machine. Empty is the state of a newly placed maker.
	/// </summary>
	public enum kSCMakerState
	{
		kSCMakerStateEmpty = 0,
		kSCMakerStateUnderConstruction = 1,
		kSCMakerStatePreConstruction1 = 2,
		kSCMakerStateCompleted = 3,
		kSCMakerStateInProgress = 4
	}

	sc_kObjectOrientation orientation_;
	
	/// <summary>
	/// Unlocked slots; addSlot raises it by one at a time, up to the product's total slots.
	/// </summary>
	int available_slots_;
	/// <summary>
	/// Server time at which the current slot operation began; 0 when no operation was running at
	/// load.
	/// </summary>
	long slotOpStartTime_;
	long createdAt_;
	/// <summary>
	/// Holds a kSCMakerState value as a plain int, the form in which it is saved.
	/// </summary>
	int state_;
	long boostUpStartTime_;
	bool isBoostUpOn_;
	string imagePath_;
	ELArray makerOutputs_;
	ELArray makerOperations_;
	
	
	Vector2 outputLocation;
	string name; 
	
	public SCMaker(string clientId, GridPoint loc, string key, sc_kObjectType type):base(clientId, loc, key, type)
	{
		SCVGMakerProduct vgProduct = (SCVGMakerProduct)getVGObject();
		name = vgProduct.getName();
		available_slots_ = ((SCVGMakerProduct)getVGObject()).getAvailableSlots();
		// A newly placed maker is stamped as created at the current server time.
		createdAt_ = VGGameLoader.sharedInstance().getServerTime();
		outputLocation = vgProduct.getOutputLocation();
		orientation_ = sc_kObjectOrientation.sc_kObjectOrientationFrontLeft;
		slotOpStartTime_ = 0;
		boostUpStartTime_ = 0;
		isBoostUpOn_ = false;
		state_ = (int) kSCMakerState.kSCMakerStateEmpty;
		imagePath_ = "";
	}
	
	public SCMaker()
	{
		imagePath_ = "";
	}
	
	public override bool populate(ELMap aMap)
	{
		long serverTime = VGGameLoader.sharedInstance().getServerTime();
		// The catalogue name and output location are read before the success check, so they are
		// set even when the base parse fails.
		bool success = base.populate(aMap);

		SCVGMakerProduct defaultItem = (SCVGMakerProduct)getVGObject();
		outputLocation = defaultItem.getOutputLocation();
		name = defaultItem.getName(); 

		if(!success)
		{
			return false;
		}
		
		slotOpStartTime_ = aMap.getLongValueForKey("started_at", -1);
		// With no saved start time, operations still queued in the operation manager for this
		// maker are treated as starting now; otherwise the start time is 0.
		if(slotOpStartTime_ == -1)
		{
			ELArray ops = SCGameState.sharedGameState().getMakerOperationManager().getMakerOperations(getClientId());
			if(ops.count() > 0)
			{
				slotOpStartTime_ = serverTime;
			}
			else
			{
				slotOpStartTime_ = 0;
			}
		}
		
		createdAt_ = aMap.getLongValueForKey("created_at", -1);
		// A missing created_at is back-dated by the construction time. Example: server time 1000
		// and construction time 300 give 700.
		if(createdAt_ == -1) {
			createdAt_ =  serverTime - getConstructionTime();
		}
		orientation_ = (sc_kObjectOrientation)aMap.getIntValueForKey("orientation", -1);
		
		if(orientation_ == sc_kObjectOrientation.sc_kObjectOrientationNone)
		{
			orientation_ = sc_kObjectOrientation.sc_kObjectOrientationFrontLeft;
		}
		
		// -1 marks a missing key, in which case the catalogue's starting slot count is used.
		available_slots_ = aMap.getIntValueForKey("available_slots", -1);
		if(available_slots_ == -1)
		{
			available_slots_ = defaultItem.getAvailableSlots();
		}
		
		boostUpStartTime_ = aMap.getLongValueForKey("boostUpStartTime", 0);
		isBoostUpOn_ = aMap.getBoolValueForKey("isBoostUpON", 0);
		// A missing state key means the Empty state.
		state_ = aMap.getIntValueForKey("state", (int)kSCMakerState.kSCMakerStateEmpty);
		
		return success;
	}
	
	public long getStartTime()
	{
		return slotOpStartTime_;
	}
	
	public long getBoostUpStartTime()
	{
		return boostUpStartTime_;
	}
	
	public bool isBoostUpOn()
	{
		return isBoostUpOn_;
	}
	
	public void setIsBoostUpOn(bool boostUpStatus)
	{
		isBoostUpOn_ = boostUpStatus;
	}
	
	public void setStartTime(long slotTime)
	{
		slotOpStartTime_ = slotTime;
	}
	
	public long getBoostUpTimeRequired()
	{
		if(getVGObject() != null)
		{
			SCVGMakerProduct makerProduct = (SCVGMakerProduct)getVGObject();
			
			return makerProduct.getBoostUpDuration();
		}
		
		return 0;
	}
	
	/// <summary>
	/// Remaining boost time is the end time minus now, clamped at 0. Example: start 100, duration
	/// 50, now 120 returns 30; now 160 returns 0.
	/// </summary>
	public long getBoostUpRemainingTime()
	{
		long currentTime = VGGameLoader.sharedInstance().getServerTime();
		long makerDuration = getBoostUpTimeRequired();
		
		if(boostUpStartTime_+makerDuration < currentTime)
		{
			return 0;
		}
		
		return (boostUpStartTime_+makerDuration-currentTime);
	}
	
	/// <summary>
	/// Fraction of the boost still left, not clamped, so it falls below 0 after the boost ends.
	/// Example: start 100, duration 50, now 120 gives 30/50 = 0.6.
	/// </summary>
	public float getBoostUpRemainingPercentage()
	{
		long currentTime = VGGameLoader.sharedInstance().getServerTime();
		long makerDuration = getBoostUpTimeRequired();
		
		return ((float)(boostUpStartTime_+makerDuration-currentTime)/(float)makerDuration);
	}
	
	public void setBoostUpStartTime(long boostStartUpTime)
	{
		boostUpStartTime_ = boostStartUpTime;
	}
	
	/// <summary>
	/// Boosting is derived only from the remaining time, independently of the isBoostUpOn_ flag.
	/// </summary>
	public bool isMakerBoosting()
	{
		if(0 < getBoostUpRemainingTime())
		{
			return true;
		}
		
		return false;
	}
	
	public string getImagesPath(sc_kObjectOrientation pOrientation)
	{
		// The resolved path is cached in imagePath_, and an empty string means it has not been
		// resolved yet.
		if(imagePath_.Equals(""))
		{
			imagePath_ = VGLoadUtil.getResourcePath(getVGObject(), getVGObject().getResourceCheckPath(1));
		}
		
		return  imagePath_;
	}
	
	public int getTotalSlots()
	{
		return ((SCVGMakerProduct)getVGObject()).getTotalSlots();
	}
	
	/// <summary>
	/// Does nothing once available_slots_ has reached getTotalSlots.
	/// </summary>
	public void addSlot()
	{
		if(canAddSlot())
		{
			available_slots_++;
		}
	}
	
	public bool canAddSlot()
	{
		int totalSlots = getTotalSlots();
		
		return (available_slots_ < totalSlots);
	}
	
	public int getAvailableSlots()
	{
		return available_slots_;
	}
	
	public void setAvailableSlots(int slots)
	{
		available_slots_ = slots;
	}
	
	public int getState()
	{
		return state_;
	}
	
	public void setState(int state)
	{
		state_ = state;
	}
	
	public int getConstructionTime()
	{
		return ((SCVGMakerProduct)getVGObject()).getConstructionTime();
	}
	
	public int getBoostUpFactor()
	{
		return ((SCVGMakerProduct)getVGObject()).getBoostUpFactor();
	}
	
	public int getMakersType()
	{
		return ((SCVGMakerProduct)getVGObject()).getMakersType();
	}
	
	public int getTotalStates()
	{
		return ((SCVGMakerProduct)getVGObject()).getTotalStates();
	}
	
	public ELArray getSlotsInfo()
	{
		return ((SCVGMakerProduct)getVGObject()).getSlotsInfo();
	}
	
	public ELArray getOperations()
	{
		return ((SCVGMakerProduct)getVGObject()).getOperations();
	}

	public override sc_kObjectOrientation getOrientation()
	{
		return orientation_;
	}

	public override void setOrientation(sc_kObjectOrientation orientation)
	{
		orientation_ = orientation;
	}
	
	/// <summary>
	/// Processing means the operation manager holds at least one operation for this maker's client
	/// id.
	/// </summary>
	public bool isMakerProcessing()
	{
		ELArray opList = SCGameState.sharedGameState().getMakerOperationManager().getMakerOperations(getClientId());
		if(opList != null && 0 < opList.count())
		{
			return true;
		}
		
		return false;
	}
	
	public SCVGSlotsInfo getSlotInfoForIndex(int index)
	{
		SCVGMakerProduct makerProduct = (SCVGMakerProduct)getVGObject();
		
		ELArray slotInfo = makerProduct.getSlotsInfo();
		
		// Slot info lists only the slots beyond the product's starting ones, so the index is
		// shifted by the product's starting count (not this maker's). Example: with 2 starting
		// slots, index 3 reads entry 1. An index past the list returns null.
		index -= makerProduct.getAvailableSlots();
		if(index < slotInfo.count())
		{
			return (SCVGSlotsInfo)slotInfo.getValueAtIndex(index);
		}
		
		return null;
	}
	
	public long getCreationTime()
	{
		return createdAt_;
	}

	public void setCreationTime(long time)
	{
		createdAt_ = time;
	}
	
	public ELMap getMapR()
	{
		// Adds the maker's own fields to the base map under the same keys populate reads.
		ELMap map = base.getMapR();
		
		map.setKeyValue("available_slots", new ELInt(available_slots_));
		map.setKeyValue("orientation", new ELInt((int)orientation_));
		map.setKeyValue("started_at", new ELLong(slotOpStartTime_));
		map.setKeyValue("created_at", new ELLong(createdAt_));
		map.setKeyValue("state", new ELInt(state_));
		map.setKeyValue("boostUpStartTime", new ELLong(boostUpStartTime_));
		map.setKeyValue("isBoostUpON", new ELBool(isBoostUpOn_));
		
		return map;
	}
	
	public override string getAsJSON()
	{
		string time = slotOpStartTime_.ToString();
		string boostTime = boostUpStartTime_.ToString();
		string created = createdAt_.ToString();
		
		// The base JSON is left unclosed so these fields can follow after a comma; the closing
		// brace is added at the end.
		string json = base.getAsJSON();
		json = json + ",";
		json += "\"available_slots\":" + available_slots_;
		json += ",";
		// The orientation is written as its int value and isBoostUpOn as a JSON true/false literal,
		// matching the int and bool values that getMapR
		// stores.
		json += "\"orientation\":" + (int)orientation_;
		json += ",";
		json += "\"started_at\":" + time;
		json += ",";
		json += "\"created_at\":" + created;
		json += ",";
		json += "\"state\":" + state_;
		json += ",";
		json += "\"isBoostUpON\":" + (isBoostUpOn() ? "true" : "false");
		json += ",";
		json += "\"boostUpStartTime\":" + boostTime;
		json += "}";
		return json;
	}
	
	public Vector3 getOutputLocation() 
	{
		return outputLocation;
	}

	public string GetName()
	{
		return name; 
	}
	
}
