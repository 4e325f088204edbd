/*
 * Stores a train's arrival and departure times, a session counter, the order reward totals and
 * help use count, its repair status and start time, and a map of cars keyed "0" to "3" holding
 * type and color. The constructor seeds four empty cars and the Locked repair state. populateModel
 * reads back the keys that getMapR writes, and a save without a car map gets a default car layout.
 * The reward and help setters refresh the hack detector's unique code. The repair fields are
 * written only in the reskin configuration, and status loading follows different rules with and
 * without it.
 */
using UnityEngine;

public class SCTrainModel : SCHackDetector
{
	private long trainArrivedAt_;

	private long trainDepartedAt_;

	private int trainSessionNum_;

	private int helpUsedOrderCount_;

	private int trainOrderRewardXps_;

	private int trainOrderRewardVouchers_;

	private int trainOrderRewardTrainPoints_;

	private long repairingStartTime_;

	private kGTrainRepairModeType trainRepairStatus_;

	/// <summary>
	/// Each value is an ELMap with integer "carType" and "carColor" entries, built by
	/// updateTrainCar.
	/// </summary>
	private ELMap trainCarsMap_;

	private void Start()
	{
	}

	public kGTrainRepairModeType getTrainRepairStatus()
	{
		return this.trainRepairStatus_;
	}

	public SCTrainModel()
	{
		this.trainArrivedAt_ = 0L;
		this.trainDepartedAt_ = 0L;
		this.trainSessionNum_ = 0;
		this.helpUsedOrderCount_ = 0;
		this.trainOrderRewardXps_ = 0;
		this.trainOrderRewardVouchers_ = 0;
		this.trainOrderRewardTrainPoints_ = 0;
		this.trainRepairStatus_ = kGTrainRepairModeType.kgTrainLocked;
		this.trainCarsMap_ = new ELMap();
		// Seeds all four car ids so that lookups and getMapR find entries before any load.
		this.updateTrainCar("0", sc_kTrainCarsType.sc_kNone, sc_kTrainCarsColorType.sc_kCarColor0);
		this.updateTrainCar("1", sc_kTrainCarsType.sc_kNone, sc_kTrainCarsColorType.sc_kCarColor0);
		this.updateTrainCar("2", sc_kTrainCarsType.sc_kNone, sc_kTrainCarsColorType.sc_kCarColor0);
		this.updateTrainCar("3", sc_kTrainCarsType.sc_kNone, sc_kTrainCarsColorType.sc_kCarColor0);
	}

	public ELMap getMapR()
	{
		ELMap map = new ELMap();
		ELMap carsMap = this.trainCarsMap_;
		// getMapR emits a car map even when the field is null, so the saved map always has
		// "train_cars_map"; "cid" is fixed to "1".
		if (carsMap == null)
		{
			carsMap = new ELMap();
		}
		map.setKeyValue("cid", new ELString("1"));
		map.setKeyValue("train_cars_map", carsMap);
		map.setKeyValue("session_num", new ELInt(this.trainSessionNum_));
		map.setKeyValue("arrived_at", new ELLong(this.trainArrivedAt_));
		map.setKeyValue("departed_at", new ELLong(this.trainDepartedAt_));
		map.setKeyValue("reward_xps", new ELInt(this.trainOrderRewardXps_));
		map.setKeyValue("help_used_count", new ELInt(this.helpUsedOrderCount_));
		map.setKeyValue("reward_vouchers", new ELInt(this.trainOrderRewardVouchers_));
		map.setKeyValue("reward_train_points", new ELInt(this.trainOrderRewardTrainPoints_));
		// Repair keys are saved only in this configuration, matching the reskin branch of
		// populateModel.
		if (VGGameConfig.sharedInstance().isGreenAcresReskin())
		{
			map.setKeyValue("train_repair_start_time", new ELLong(this.repairingStartTime_));
			map.setKeyValue("train_repair_status", new ELInt((int)this.trainRepairStatus_));
		}
		return map;
	}

	public bool populateModel(ELMap aMap)
	{
		ELMap savedCarsMap = (ELMap)aMap.getValueForKey("train_cars_map");
		if (savedCarsMap == null)
		{
			// With no saved car map, all four entries are overwritten with a default layout:
			// animal product, crop/fruit, maker A and back car, all in color 0.
			this.updateTrainCar("0", sc_kTrainCarsType.sc_kAnimalProductCar, sc_kTrainCarsColorType.sc_kCarColor0);
			this.updateTrainCar("1", sc_kTrainCarsType.sc_kCropFruitCar, sc_kTrainCarsColorType.sc_kCarColor0);
			this.updateTrainCar("2", sc_kTrainCarsType.sc_kMakerCarA, sc_kTrainCarsColorType.sc_kCarColor0);
			this.updateTrainCar("3", sc_kTrainCarsType.sc_kBackCar, sc_kTrainCarsColorType.sc_kCarColor0);
		}
		else
		{
			// Saved cars are merged key by key into the existing map: ids absent from the save
			// keep their current entries, and empty keys are skipped.
			ELArray allKeysN = savedCarsMap.getAllKeysN();
			if (allKeysN != null)
			{
				for (int i = 0; i < allKeysN.count(); i++)
				{
					string carId = allKeysN.getStringValueAtIndex(i, "");
					if (carId != "")
					{
						ELObject value = savedCarsMap.getValueForKey(carId);
						this.trainCarsMap_.setKeyValue(carId, value);
					}
				}
			}
		}
		// The cars are merged before this check, so a false return still leaves the car map
		// updated. A missing arrival time fails the load.
		this.trainArrivedAt_ = aMap.getLongLongValueForKey("arrived_at", -1L);
		if (this.trainArrivedAt_ == -1L)
		{
			return false;
		}
		// A missing session number becomes 0 instead of failing. departed_at is not checked and
		// stays -1 when missing.
		this.trainSessionNum_ = aMap.getIntValueForKey("session_num", -1);
		if (this.trainSessionNum_ == -1)
		{
			this.trainSessionNum_ = 0;
		}
		this.trainDepartedAt_ = aMap.getLongLongValueForKey("departed_at", -1L);
		// The help count and the three reward totals are required, and the first missing one stops
		// the load. They go through the setters so the unique code is refreshed each time.
		int storedValue = aMap.getIntValueForKey("help_used_count", -1);
		if (storedValue == -1)
		{
			return false;
		}
		this.setHelpUsedOrderCount(storedValue);
		storedValue = aMap.getIntValueForKey("reward_xps", -1);
		if (storedValue == -1)
		{
			return false;
		}
		this.setTrainOrderRewardXps(storedValue);
		storedValue = aMap.getIntValueForKey("reward_vouchers", -1);
		if (storedValue == -1)
		{
			return false;
		}
		this.setTrainOrderRewardVouchers(storedValue);
		storedValue = aMap.getIntValueForKey("reward_train_points", -1);
		if (storedValue == -1)
		{
			return false;
		}
		this.setTrainOrderRewardTrainPoints(storedValue);
		if (VGGameConfig.sharedInstance().isGreenAcresReskin())
		{
			// A missing status reads as -1 and is kept as is. A stored 0 or Initial with a
			// positive arrival time becomes Called and returns at once, without loading the repair
			// start time. Otherwise Initial becomes Locked, and the start time is applied only
			// when positive.
			kGTrainRepairModeType repairStatus = (kGTrainRepairModeType)aMap.getIntValueForKey("train_repair_status", -1);
			if (repairStatus == 0 || repairStatus == kGTrainRepairModeType.kgTrainInitial)
			{
				if (this.trainArrivedAt_ > 0L)
				{
					this.setTrainRepairStatus(kGTrainRepairModeType.kgTrainCalled);
					return true;
				}
			}
			if (repairStatus == kGTrainRepairModeType.kgTrainInitial)
			{
				repairStatus = kGTrainRepairModeType.kgTrainLocked;
			}
			this.setTrainRepairStatus(repairStatus);
			long repairStartTime = aMap.getLongValueForKey("train_repair_start_time", -1L);
			if (repairStartTime > 0L)
			{
				this.setTrainRepairStartTime(repairStartTime);
			}
		}
		else
		{
			// Without the reskin, only Called or Locked are produced: Called for a stored 0 or
			// Initial with a positive arrival time, and Locked for every other case. No repair
			// start time is read.
			kGTrainRepairModeType repairStatus = (kGTrainRepairModeType)aMap.getIntValueForKey("train_repair_status", -1);
			if (repairStatus == 0 || repairStatus == kGTrainRepairModeType.kgTrainInitial)
			{
				if (this.trainArrivedAt_ > 0L)
				{
					this.setTrainRepairStatus(kGTrainRepairModeType.kgTrainCalled);
				}
				else
				{
					this.setTrainRepairStatus(kGTrainRepairModeType.kgTrainLocked);
				}
			}
			else
			{
				this.setTrainRepairStatus(kGTrainRepairModeType.kgTrainLocked);
			}
		}
		return true;
	}

	public ELMap getTrainCarsMap()
	{
		return this.trainCarsMap_;
	}

	public sc_kTrainCarsType getTrainCarTypeForCarId(string carId)
	{
		if (this.trainCarsMap_ == null)
		{
			return sc_kTrainCarsType.sc_kNone;
		}
		// The cast expects each car entry to be an ELMap, as updateTrainCar stores.
		ELMap carMap = (ELMap)this.trainCarsMap_.getValueForKey(carId);
		if (carMap == null)
		{
			return sc_kTrainCarsType.sc_kNone;
		}
		// Stored numbers map as 0 to None, 1 to MakerA, 2 to MakerB, 3 to CropFruit and the back
		// car's number to BackCar, and any other number to AnimalProduct. A car or key that is
		// missing gives None.
		switch (carMap.getIntValueForKey("carType", 0))
		{
		case 0:
			return sc_kTrainCarsType.sc_kNone;
		case 1:
			return sc_kTrainCarsType.sc_kMakerCarA;
		case 2:
			return sc_kTrainCarsType.sc_kMakerCarB;
		case 3:
			return sc_kTrainCarsType.sc_kCropFruitCar;
		case (int)sc_kTrainCarsType.sc_kBackCar:
			return sc_kTrainCarsType.sc_kBackCar;
		default:
			return sc_kTrainCarsType.sc_kAnimalProductCar;
		}
	}

	public sc_kTrainCarsColorType getTrainCarColorForCarId(string carId)
	{
		if (this.trainCarsMap_ == null)
		{
			return sc_kTrainCarsColorType.sc_kCarColor0;
		}
		ELMap carMap = (ELMap)this.trainCarsMap_.getValueForKey(carId);
		if (carMap == null)
		{
			return sc_kTrainCarsColorType.sc_kCarColor0;
		}
		// Colors 0 to 2 map directly, and any other stored number, including a negative one, gives
		// Color3. A missing car or key gives Color0.
		switch (carMap.getIntValueForKey("carColor", 0))
		{
		case 0:
			return sc_kTrainCarsColorType.sc_kCarColor0;
		case 1:
			return sc_kTrainCarsColorType.sc_kCarColor1;
		case 2:
			return sc_kTrainCarsColorType.sc_kCarColor2;
		default:
			return sc_kTrainCarsColorType.sc_kCarColor3;
		}
	}

	public void updateTrainCar(string carId, sc_kTrainCarsType carType, sc_kTrainCarsColorType carColor)
	{
		if (this.trainCarsMap_ == null)
		{
			this.trainCarsMap_ = new ELMap();
		}
		ELMap carMap = new ELMap();
		ELInt typeValue = new ELInt((int)carType);
		ELInt colorValue = new ELInt((int)carColor);
		carMap.setKeyValue("carType", typeValue);
		carMap.setKeyValue("carColor", colorValue);
		// The old entry is removed and a fresh map is stored, so a car is replaced whole rather
		// than partly updated.
		this.trainCarsMap_.deleteValueForKey(carId);
		this.trainCarsMap_.setKeyValue(carId, carMap);
	}

	public void setTrainArrivedAt(long time)
	{
		this.trainArrivedAt_ = time;
	}

	public void setTrainRepairStartTime(long time)
	{
		this.repairingStartTime_ = time;
	}

	public void setTrainRepairStatus(kGTrainRepairModeType status)
	{
		this.trainRepairStatus_ = status;
	}

	public long getTrainRepairStartTime()
	{
		return this.repairingStartTime_;
	}

	/// <summary>
	/// Clears the entries but keeps the map object; lookups then return None and Color0 until cars
	/// are added again.
	/// </summary>
	public void resetCarsMap()
	{
		if (this.trainCarsMap_ != null)
		{
			this.trainCarsMap_.emptyMap();
		}
	}

	public void setTrainDepartedAt(long time)
	{
		this.trainDepartedAt_ = time;
	}

	public void setTrainOrderRewardXps(int xps)
	{
		this.trainOrderRewardXps_ = xps;
		// Each reward and help setter passes getHashCode to setUniqueCode; in this class
		// getHashCode returns 0.
		this.setUniqueCode(this.getHashCode());
	}

	public void setHelpUsedOrderCount(int count)
	{
		this.helpUsedOrderCount_ = count;
		this.setUniqueCode(this.getHashCode());
	}

	public void setTrainOrderRewardVouchers(int vouchers)
	{
		this.trainOrderRewardVouchers_ = vouchers;
		this.setUniqueCode(this.getHashCode());
	}

	public void setTrainOrderRewardTrainPoints(int trainPoints)
	{
		this.trainOrderRewardTrainPoints_ = trainPoints;
		this.setUniqueCode(this.getHashCode());
	}

	public long getTrainArrivedAt()
	{
		return this.trainArrivedAt_;
	}

	public long getTrainDepartedAt()
	{
		return this.trainDepartedAt_;
	}

	public int getHelpUsedOrderCount()
	{
		return this.helpUsedOrderCount_;
	}

	public int getTrainOrderRewardXps()
	{
		return this.trainOrderRewardXps_;
	}

	public int getTrainOrderRewardVouchers()
	{
		return this.trainOrderRewardVouchers_;
	}

	public int getTrainOrderRewardTrainPoints()
	{
		return this.trainOrderRewardTrainPoints_;
	}

	public int getTrainSessionNum()
	{
		return this.trainSessionNum_;
	}

	public void updateTrainSessionNum()
	{
		// Taking the modulo before incrementing keeps the counter in 1 to 25000 for non-negative
		// values. 25000 becomes 0 and then 1, and 24999 becomes 25000.
		this.trainSessionNum_ %= 25000;
		this.trainSessionNum_++;
	}

	public int getHashCode()
	{
		return 0;
	}

	public void verifyHack()
	{
	}

	public bool isTrainPointsSet()
	{
		// Any non-zero total, negative included, counts as set.
		return this.trainOrderRewardTrainPoints_ != 0;
	}
}
