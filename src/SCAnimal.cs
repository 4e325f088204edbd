/// <summary>
/// An animal on the grid, tied to a habitat by id and carrying the server time it was last fed. Its
/// state is worked out on demand. A feed time of zero means hungry; otherwise the elapsed server
/// time is compared with the habitat product's production time. populate reads habitat_id and
/// last_feed_time and rejects a map without a habitat id. getMapR and getAsJSON write the same two
/// keys next to the base fields.
/// </summary>
public class SCAnimal : SCObject
{
	private GridPoint position_;
	private long lastFeedTime_;
	private string habitateCid_;

	public sc_kAnimalState getCurrentstate(string habitateKey)
	{
		// Zero marks "never fed": the constructors set it, and populate turns a missing key (-1)
		// into it.
		if(lastFeedTime_ == 0)
		{
			return sc_kAnimalState.sc_kAnimalStateHungry;
		}
		SCVGHabitantProduct habitateModel = (SCVGHabitantProduct)VGObject.getObjectForKey(habitateKey);
		// Elapsed time since feeding, cast to int. Example: server time 1000 and feed time 940
		// give 60; production time 60 makes it Productive (60 >= 60), while production time 90
		// leaves it Idle.
		int currTime = (int)(VGGameLoader.sharedInstance().getServerTime() - lastFeedTime_);
		int productionTime = habitateModel.getProductionTime();
		
		if(currTime >= productionTime)
		{
			return sc_kAnimalState.sc_kAnimalStateProductive;
		}
		
		return sc_kAnimalState.sc_kAnimalStateIdle;
		
	}

	public string getStatusTextForCurrentState(string habitatKey)
	{
		sc_kAnimalState currentStatus = getCurrentstate(habitatKey);
		string ret = "";
		// A state outside these three cases returns the empty string.
		switch(currentStatus)
		{
		case sc_kAnimalState.sc_kAnimalStateIdle:
		{
			// Idle means fed but the production time has not yet passed, so the label offers
			// finishing now.
			ret = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_FINISH_NOW);
			break;
		}
		case sc_kAnimalState.sc_kAnimalStateHungry:
		{
			ret = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_HUNGRY);
			break;
		}
		case sc_kAnimalState.sc_kAnimalStateProductive:
		{
			ret = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_READY_TO_COLLECT);
			break;
		}
		}
		return ret;

	}
	public virtual long getFeedTime()
	{
		return lastFeedTime_;
	}

	public string getHabitatId()
	{
		return habitateCid_;
	}
	public virtual sc_kAnimalType getAnimalType()
	{
		SCVGAnimalProduct animalModel = (SCVGAnimalProduct)this.getVGObject();
		
		// With no model object, the type falls back to None; getAnimalVelocity below falls back to
		// 0 the same way.
		if(animalModel == null)
		{
			return sc_kAnimalType.sc_kAnimalTypeNone;
		}
		
		return (sc_kAnimalType)animalModel.getAnimalType();
    }
	
	public int getAnimalVelocity()
	{
		SCVGAnimalProduct animalModel = (SCVGAnimalProduct)this.getVGObject();
		
		if(animalModel == null)
		{
			return 0;
		}
		
		return animalModel.getAnimalVelocity();
    }
	
	private GridPoint getPosition()
	{
		return position_;
	}
	public virtual void setFeedTime(long time)
	{
		lastFeedTime_ = time;
    }
	public void setPosition(GridPoint pPoint)
	{
		position_ = pPoint;
	}
	public SCAnimal():base()
	{
		lastFeedTime_ = 0;
    }

	public SCAnimal(string clientId, GridPoint loc, string key, sc_kObjectType type):base(clientId, loc, key, type)
	{
		lastFeedTime_ = 0;
    }
	/// <summary>
	/// This constructor leaves lastFeedTime_ at the field default of zero, matching the other
	/// constructors.
	/// </summary>
	public SCAnimal(sc_kObjectType type):base(type)
	{
		
    }


	public override bool populate(ELMap aMap)
	{
		// The object type is set to Animal before the base populate runs.
		objectType_ = sc_kObjectType.sc_kObjectTypeAnimal;
		
		if(!base.populate(aMap))
		{
			return false;
		}
		habitateCid_ = aMap.getStringValueForKey("habitat_id","");
		// An animal with no habitat id is rejected; feed time and position are then left
		// untouched.
		if(habitateCid_ == "")
		{
			return false;
		}
		lastFeedTime_ = aMap.getLongValueForKey("last_feed_time",-1);
		if(lastFeedTime_ == - 1)
		{
			lastFeedTime_ = 0;
		}
		GridPoint loc = getLocation();
		// The position is built as a new GridPoint from the base location's coordinates.
		this.position_ = new GridPoint(loc.x, loc.y);
        return true;
    }
	public ELMap getMapR()
	{
		ELMap retMap = base.getMapR();
		retMap.setKeyValue("last_feed_time",new ELLong(this.lastFeedTime_));
		retMap.setKeyValue("habitat_id",new ELString(this.habitateCid_));
		return retMap;
	}
	
	public override string getAsJSON()
	{
		string lastFeedStr = this.lastFeedTime_.ToString();
		// The base JSON is expected to end without its closing brace; this appends the two fields
		// and closes the object.
		return (base.getAsJSON() + ",\"last_feed_time\":" + lastFeedStr + ",\"habitat_id\":\"" + this.habitateCid_ + "\"}");
	}
	
	public string getHabitateCid()
	{
		return habitateCid_;
    }
	public void setHabitateCid(string habitateCid)
	{
		this.habitateCid_ = habitateCid;
    }
}
