using UnityEngine;

/// <summary>
/// Model of an object placed on the farm grid. It holds the client id ("cid") that tells copies
/// apart in the save, the store key ("meta_id") of its store item, and its grid location
/// ("pos_x", "pos_y"), which is the footprint's corner with the largest x and y. Subclasses add
/// their own keys on top of getMapR and getAsJSON and read them back in populate.
/// </summary>
public class SCObject : ELObject
{
	public string clientId_;
	protected string storeKey_;
	protected GridPoint location_;
	protected sc_kObjectType objectType_;
	private sc_kObjectOrientation orientation_;

	/// <summary>
	/// An object made without a store item (the mole mine, the dock, the peddler) has no store
	/// key: null, as the code that reads one checks.
	/// </summary>
	public SCObject()
	{
		clientId_ = "";
		storeKey_ = null;
		location_ = new GridPoint(-1, -1);
		objectType_ = sc_kObjectType.sc_kObjectTypeNone;
		orientation_ = sc_kObjectOrientation.sc_kObjectOrientationFrontLeft;
	}

	public SCObject(sc_kObjectType type) : this()
	{
		objectType_ = type;
	}

	public SCObject(string clientId, GridPoint location, string storeKey, sc_kObjectType type) : this()
	{
		clientId_ = clientId;
		location_ = location;
		storeKey_ = storeKey;
		objectType_ = type;
	}

	/// <summary>
	/// Reads the client id, store key and location; a map missing any of them is rejected. The
	/// object type is then taken from the store item, so a habitat record whose item is a pet
	/// house reads back as a pet house whatever type was set before.
	/// </summary>
	public virtual bool populate(ELMap aMap)
	{
		clientId_ = aMap.getStringValueForKey(GConstants.kG_KEY_CLIENT_ID, GConstants.kG_DEFAULT_STRING_VAL);
		if (clientId_ == GConstants.kG_DEFAULT_STRING_VAL)
			return false;

		storeKey_ = aMap.getStringValueForKey(GConstants.kG_KEY_META_ID, GConstants.kG_DEFAULT_STRING_VAL);
		if (storeKey_ == GConstants.kG_DEFAULT_STRING_VAL)
			return false;

		int x = aMap.getIntValueForKey(GConstants.kG_KEY_POS_X, GConstants.kG_DEFAULT_INT_VAL);
		int y = aMap.getIntValueForKey(GConstants.kG_KEY_POS_Y, GConstants.kG_DEFAULT_INT_VAL);
		if (x == GConstants.kG_DEFAULT_INT_VAL || y == GConstants.kG_DEFAULT_INT_VAL)
			return false;
		location_ = new GridPoint(x, y);

		VGObject vgObject = getVGObject();
		if (vgObject is SCVGProduct)
			objectType_ = ((SCVGProduct)vgObject).getType();
		else if (vgObject is SCVGGridItem)
			objectType_ = ((SCVGGridItem)vgObject).getType();

		return true;
	}

	/// <summary>
	/// These keys must match the ones populate reads.
	/// </summary>
	public ELMap getMapR()
	{
		ELMap aMap = new ELMap();
		aMap.setKeyValue(GConstants.kG_KEY_CLIENT_ID, new ELString(clientId_));
		aMap.setKeyValue(GConstants.kG_KEY_META_ID, new ELString(storeKey_));
		aMap.setKeyValue(GConstants.kG_KEY_POS_X, new ELInt(location_.x));
		aMap.setKeyValue(GConstants.kG_KEY_POS_Y, new ELInt(location_.y));
		return aMap;
	}

	/// <summary>
	/// The object is left open (no closing brace), so subclasses append their fields and close it.
	/// </summary>
	public virtual string getAsJSON()
	{
		return "{\"" + GConstants.kG_KEY_CLIENT_ID + "\":\"" + clientId_ +
			"\",\"" + GConstants.kG_KEY_META_ID + "\":\"" + storeKey_ +
			"\",\"" + GConstants.kG_KEY_POS_X + "\":" + location_.x +
			",\"" + GConstants.kG_KEY_POS_Y + "\":" + location_.y;
	}

	public string getClientId()
	{
		return clientId_;
	}

	public string getStoreKey()
	{
		return storeKey_;
	}

	/// <summary>
	/// The store item is looked up on every call, so a store reparsed for another language is
	/// seen at once. Callers cast it to the product class of their object; null without a store
	/// key.
	/// </summary>
	public VGObject getVGObject()
	{
		return storeKey_ == null ? null : VGObject.getObjectForKey(storeKey_);
	}

	public GridPoint getLocation()
	{
		return location_;
	}

	public virtual void setLocation(GridPoint location)
	{
		location_ = location;
	}

	public virtual sc_kObjectType getObjectType()
	{
		return objectType_;
	}

	public void setObjectType(sc_kObjectType type)
	{
		objectType_ = type;
	}

	public virtual sc_kObjectOrientation getOrientation()
	{
		return orientation_;
	}

	public virtual void setOrientation(sc_kObjectOrientation orientation)
	{
		orientation_ = orientation;
	}

	/// <summary>
	/// Stage "1" in the store item's resource folder.
	/// </summary>
	public virtual string getImagesPath(sc_kObjectOrientation pOrientation)
	{
		return SCUtil.getResourceFolderPath(getVGObject(), kGResourceType.kGResourceTypeZip) + "1";
	}

	/// <summary>
	/// The footprint comes from the store item, whatever the facing. Without a grid item the
	/// object covers one tile.
	/// </summary>
	public virtual GridSize getSize()
	{
		VGObject vgObject = getVGObject();
		if (vgObject is SCVGGridProduct)
		{
			SCVGGridProduct gridProduct = (SCVGGridProduct)vgObject;
			return new GridSize(gridProduct.getWidth(), gridProduct.getHeight());
		}
		if (vgObject is SCVGGridItem)
		{
			SCVGGridItem gridItem = (SCVGGridItem)vgObject;
			return new GridSize(gridItem.getWidth(), gridItem.getHeight());
		}
		return new GridSize(1, 1);
	}

	/// <summary>
	/// Where the object's art is anchored within its tile, from its grid product.
	/// </summary>
	public Vector3 getAnchors()
	{
		return ((SCVGGridProduct)getVGObject()).getAnchors();
	}
}
