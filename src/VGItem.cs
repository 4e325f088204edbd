/*
 * Base record loaded inside a category. populate casts the parent to VGCategory and adds the item
 * to its items_ under its ID, so that map must already exist. It also registers the item in the
 * shared access map under "<categoryKey>_<id>". Paths follow the same pattern as
 * "<categoryPath>/<id>".
 */
using UnityEngine; 
using System.Data;
using LitJson;

public class VGItem : VGObject
{
	
	public VGCategory catRef_;
	public override void   populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		base.populate( aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj );
		
		catRef_ = (VGCategory)aParentRef;
		catRef_.items_.setKeyValue( getID(), this );
		sVGAccessMap_.setKeyValue( getKey(), this );
	}
	new public static string getQueryCols()
	{
		return VGObject.getQueryCols();
	}
	
	public override string getPath()
	{
		return "" + catRef_.getPath() + "/" + id_;
	}
	public override string getKey()
	{
		return "" + catRef_.getKey() + "_" + getID() ;
	}
	
	public VGItem()
	{
	}
	
}
