/*
 * Root of the catalogue load. populate registers the store in the store map under its ID and in
 * the access map under its ID string, then creates categories_. It then calls processQuery, which
 * selects "store<ID>cats" and builds one category per row with this store as the parent. Each
 * category then loads its own items, so one populate call loads the whole store.
 */
using UnityEngine; 
using System.Data;
using System.Linq;
using LitJson;

public class VGStore : VGObject
{
	
	public ELMapI categories_;
	public VGStore()
	{
		categories_ = null;
	}

	new public static string getQueryCols()
	{
		return VGObject.getQueryCols();
	}
	
	public override void processQuery(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		string query = "select " + VGCategory.getQueryCols() + " from store" + getID() + "cats";
		SC.LogQuery(query);
		aDbManager.execSelectQuery<VGCategory>( query, pSqliteStatus, this, null );
	}

	public override void    populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		base.populate( aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj );
		
		sVGStoresMap_.setKeyValue( id_, this );
		sVGAccessMap_.setKeyValue( getKey(), this );
		
		// categories_ must exist before processQuery, because each category adds itself to it
		// while the query runs.
		categories_ = new ELMapI();
		
		processQuery( aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj );
		SC.Log("VGStore:populate");
	}
	
	private void populate(JsonData aJsonObj)
	{
		
	}
	
	private string toJson()
	{
		return "";
	}
	
	public virtual ELMapI getCategories()
	{
		return categories_;
	}
	
	private ELMapI getItemsForCategory( int aCatId )
	{
		// Returns null both for an unknown category and for one with no items, so the two cases
		// look the same to the caller.
		VGCategory category = (VGCategory)categories_.getValueForKey( aCatId ) ;
		if (category != null)
		{
			ELMapI items = category.getItems();
			if( items.count() == 0 )
			{
				return null;
			}
			return items;
		}
		
		return null;
	}
	
	
	public override string getKey()
	{
		return getID().ToString();
	}
	
}
