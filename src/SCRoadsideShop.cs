/// <summary>
/// A roadside shop object that adds an orientation, premium and social slot-unlock indices and an
/// available slot count to the base object's saved state. populate first requires the base populate
/// to succeed. An orientation equal to None becomes FrontLeft. A missing premium index, social
/// index or slot count (read as -1) makes it return false, with earlier fields already assigned.
/// getMapR writes the same four keys over the base map. Only the parameterless constructor sets
/// objectType_; the other passes its type to the base and leaves the field unset. All accessors are
/// private.
/// </summary>
public class SCRoadsideShop : SCObject
{
	private sc_kObjectOrientation orientation_;

	private int socialUnlockIndex_;

	private int premiumUnlockIndex_;

	private int avaliableSlotsCount_;

	private string floderPath_;

	protected sc_kObjectType objectType_;

	public SCRoadsideShop(string clientId, GridPoint loc, string key, sc_kObjectType type) : base(clientId, loc, key, type)
	{
		SC.Log("SCRoadsideShop Custom Constructor 2");
		this.floderPath_ = "";
	}

	public SCRoadsideShop()
	{
		this.objectType_ = sc_kObjectType.sc_kObjectTypeRoadSideShop;
		this.floderPath_ = "";
		SC.Log("SCRoadsideShop Constructor");
	}

	private SCVGRoadsideShopProduct getMetaModel()
	{
		return (SCVGRoadsideShopProduct)this.getVGObject();
	}

	public override bool populate(ELMap aMap)
	{
		if (!base.populate(aMap))
		{
			return false;
		}
		this.orientation_ = (sc_kObjectOrientation)aMap.getIntValueForKey(GConstants.kG_KEY_ORIENTATION, -1);
		if (this.orientation_ == sc_kObjectOrientation.sc_kObjectOrientationNone)
		{
			this.orientation_ = sc_kObjectOrientation.sc_kObjectOrientationFrontLeft;
		}
		this.premiumUnlockIndex_ = aMap.getIntValueForKey(GConstants.kG_KEY_PREMIUM_SLOT_UNLOCK_INDEX, -1);
		if (this.premiumUnlockIndex_ == -1)
		{
			return false;
		}
		this.socialUnlockIndex_ = aMap.getIntValueForKey(GConstants.kG_KEY_SOCIAL_SLOT_UNLOCK_INDEX, -1);
		if (this.socialUnlockIndex_ == -1)
		{
			return false;
		}
		this.avaliableSlotsCount_ = aMap.getIntValueForKey(GConstants.kG_KEY_SHOP_SLOTS_COUNT, -1);
		return this.avaliableSlotsCount_ != -1;
	}

	private void setAvaliableSlotCount(int count)
	{
		this.avaliableSlotsCount_ = count;
	}

	private sc_kObjectOrientation getOrientation()
	{
		return this.orientation_;
	}

	private int getSocialUnlockIndex()
	{
		return this.socialUnlockIndex_;
	}

	private int getPremiumUnlockIndex()
	{
		return this.premiumUnlockIndex_;
	}

	private void setOrientation(sc_kObjectOrientation orientation)
	{
		this.orientation_ = orientation;
	}

	private void setSocialUnlockIndex(int index)
	{
		this.socialUnlockIndex_ = index;
	}

	private void setPremiumUnlockIndex(int index)
	{
		this.premiumUnlockIndex_ = index;
	}

	private int getAvaliableSlotsCount()
	{
		return this.avaliableSlotsCount_;
	}

	public ELMap getMapR()
	{
		ELMap mapR = base.getMapR();
		mapR.setKeyValue(GConstants.kG_KEY_ORIENTATION, new ELInt((int)this.orientation_));
		mapR.setKeyValue(GConstants.kG_KEY_SHOP_SLOTS_COUNT, new ELInt(this.avaliableSlotsCount_));
		mapR.setKeyValue(GConstants.kG_KEY_PREMIUM_SLOT_UNLOCK_INDEX, new ELInt(this.premiumUnlockIndex_));
		mapR.setKeyValue(GConstants.kG_KEY_SOCIAL_SLOT_UNLOCK_INDEX, new ELInt(this.socialUnlockIndex_));
		return mapR;
	}
}
