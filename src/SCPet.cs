/// <summary>
/// A pet is an animal with computed energy, XP collection timing and a remembered previous tile.
/// Energy falls linearly from 100 after feeding and is clamped at 0; an unfed pet has 0. With a
/// product duration of 600 and 150 time units since feeding, energy is 100 - 25 = 75. canEatFood
/// and isEnergyLow compare that energy with the product's high and low thresholds. setLocation
/// saves the old tile before moving. getPrevLocation returns the current tile while the (-1,-1)
/// marker remains, and populate sets the marker to the loaded tile. A missing XP collection time
/// loads as 0.
/// </summary>
public class SCPet : SCAnimal
{
	private long last_xp_collection_time_;

	private bool eatFlag_;

	private GridPoint prevLocation_;

	public SCPet()
	{
		this.eatFlag_ = false;
		this.prevLocation_ = new GridPoint(-1, -1);
		this.last_xp_collection_time_ = 0L;
	}

	public SCPet(string clientId, GridPoint loc, string key, sc_kObjectType type) : base(clientId, loc, key, type)
	{
		this.eatFlag_ = false;
		this.prevLocation_ = new GridPoint(-1, -1);
		this.last_xp_collection_time_ = VGGameLoader.sharedInstance().getServerTime();
	}

	public override bool populate(ELMap aMap)
	{
		this.last_xp_collection_time_ = aMap.getLongValueForKey("last_xp_collection_time", -1L);
		if (this.last_xp_collection_time_ == -1L)
		{
			this.last_xp_collection_time_ = 0L;
		}
		this.eatFlag_ = false;
		bool loaded = base.populate(aMap);
		if (loaded)
		{
			this.prevLocation_ = this.getLocation();
		}
		return loaded;
	}

	public ELMap getMapR()
	{
		ELMap mapR = base.getMapR();
		mapR.setKeyValue("last_xp_collection_time", new ELLong(this.last_xp_collection_time_));
		return mapR;
	}

	public int getEnergy()
	{
		long feedTime = this.getFeedTime();
		if (feedTime <= 0L)
		{
			return 0;
		}
		int energyLastDurationTime = ((SCVGPetProduct)this.getVGObject()).getEnergyLastDurationTime();
		float elapsed = (float)(VGGameLoader.sharedInstance().getServerTime() - feedTime);
		float energy = 100f - elapsed / (float)energyLastDurationTime * 100f;
		if (energy < 0f)
		{
			return 0;
		}
		return (int)energy;
	}

	public bool canEatFood()
	{
		int energy = this.getEnergy();
		float highEnergyThreshold = this.getHighEnergyThreshold();
		return (float)energy < highEnergyThreshold;
	}

	public bool isEnergyLow()
	{
		int energy = this.getEnergy();
		float lowEnergyThreshold = this.getLowEnergyThreshold();
		return (float)energy < lowEnergyThreshold;
	}

	public float getLowEnergyThreshold()
	{
		return ((SCVGPetProduct)this.getVGObject()).getLowEnergyThreshold();
	}

	public float getHighEnergyThreshold()
	{
		return ((SCVGPetProduct)this.getVGObject()).getHighEnergyThreshold();
	}

	public int getRequiredXpCoolingTime()
	{
		return ((SCVGPetProduct)this.getVGObject()).getXpCoolingTime();
	}

	public int getXpCoolingTimeRewardXps()
	{
		return ((SCVGPetProduct)this.getVGObject()).getXpCoolingTimeRewardXps();
	}

	public void setEatFlag(bool flag)
	{
		this.eatFlag_ = flag;
	}

	public void setLastXpCollectionTime(long time)
	{
		this.last_xp_collection_time_ = time;
	}

	public long getLastXpCollectionTime()
	{
		return this.last_xp_collection_time_;
	}

	public bool getEatFlag()
	{
		return this.eatFlag_;
	}

	public sc_kAnimalType getAnimalType()
	{
		SCVGPetProduct petProduct = (SCVGPetProduct)this.getVGObject();
		if (petProduct == null)
		{
			return sc_kAnimalType.sc_kAnimalTypeNone;
		}
		return (sc_kAnimalType)petProduct.getAnimalType();
	}

	public override GridSize getSize()
	{
		return new GridSize(1, 1);
	}

	public GridPoint getPrevLocation()
	{
		if (this.prevLocation_.x == -1 && this.prevLocation_.y == -1)
		{
			return base.getLocation();
		}
		return this.prevLocation_;
	}

	public override void setLocation(GridPoint loc)
	{
		this.prevLocation_ = this.getLocation();
		base.setLocation(loc);
	}
}
