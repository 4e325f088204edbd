/// <summary>
/// SCVG product.
/// </summary>
public class SCVGProduct : VGProduct
{
	protected string description_;
	protected int experience_;
	protected sc_kObjectType type_;
	protected double price_rate_;
	protected int display_order_;
	protected int contentWidth_;
	protected int contentHeight_;
	
	public override void populate (ELSqliteDbManager aDbManager, System.Data.IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		
		base.populate (aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);
		// This product's columns come after the base class's, so reading starts at the base column
		// count and must follow the column order in getQueryCols.
		int index = VGProduct.getQueryColCount ();
		
		description_ = ELSqliteDbObject.getStringVal (aRowResult, index++, "");
		experience_ = ELSqliteDbObject.getIntVal (aRowResult, index++, 0);
		// A missing or unreadable type column gives the enum's zero value.
		type_ = (sc_kObjectType)ELSqliteDbObject.getIntVal (aRowResult, index++, 0);
		price_rate_ = ELSqliteDbObject.getDoubleVal (aRowResult, index++, 0);
		display_order_ = ELSqliteDbObject.getIntVal (aRowResult, index++, 0);
		contentWidth_ = ELSqliteDbObject.getIntVal (aRowResult, index++, 0);
		contentHeight_ = ELSqliteDbObject.getIntVal (aRowResult, index++, 0);

		// A negative rate marks the row invalid through the shared status; the fields read above
		// are still kept.
		if (price_rate_ < 0) {
			pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
		}
	}

	public static new string getQueryCols ()
	{
		// The description column name passes through VGLoadUtil.getLocalName; the other six names
		// are fixed.
		return VGProduct.getQueryCols () + VGLoadUtil.getLocalName (",description_") + 
			",xp_,type_,price_rate_, display_order_, content_width_, content_height_"; 
		
	}

	public static new int getQueryColCount ()
	{
		// Seven matches the seven names appended in getQueryCols.
		return VGProduct.getQueryColCount () + 7;
	}

	public string getDescription ()
	{
		return description_;
	}

	public sc_kObjectType getType ()
	{
		return type_;
	}

	public double getPriceRate ()
	{
		return price_rate_;
	}

	public int getDisplayOrder ()
	{
		return display_order_;
	}

	public override string getResourceCheckPath(int aResourceId)
	{
		// Resource 2 has a fixed path; any other id resolves to resource 1's name followed by its
		// version.
		if (aResourceId == 2) {
			return ("/2/");
		} else {
           return (GConstants.G_GRID_PRODUCT_RESOURCE_1_NAME + getResourceVersion (1));
		}
	}


	
	public int getXP()
	{
		return experience_;
	}
	
	public int getContentWidth()
	{
		return contentWidth_;
	}
	
	public int getContentHeight()
	{
		return contentHeight_;
	}
}
