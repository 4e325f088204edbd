/*
 * Represents one store category and loads its items. populate reads the simple-item flag, links
 * the category to its parent store, and registers it in the store's category map and in the shared
 * access map under "<storeKey>_<catId>". It then creates an empty item map and calls processQuery,
 * which loads each row as VGItem or VGProduct depending on the flag. The level queries filter the
 * loaded products into new maps and never change items_.
 */
using UnityEngine; 
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LitJson;

public class VGCategory : VGObject
{
	
	public ELMapI items_;
	public VGStore storeRef_;
	/// <summary>
	/// This comes from the _is_simple_item column. When it is true, rows load as plain VGItem and
	/// both level queries return empty maps.
	/// </summary>
	private bool isSimpleItem_;
	public VGCategory()
	{
	}
	
	public override void processQuery (ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		// Table name is built from the store's ID and this category's ID, e.g. store 3, category 2
		// gives "store3cat2prods".
		string query = "select " + VGProduct.getQueryCols () + " from store" + storeRef_.getID () + "cat" + getID () + "prods";
		SC.LogQuery(query);
		
		if (isSimpleItem_) {
			aDbManager.execSelectQuery<VGItem>( query, pSqliteStatus, this, null ); 
		}
		else
		{
			aDbManager.execSelectQuery<VGProduct>( query, pSqliteStatus, this, null );
		}
	}
	
	public VGItem getItem( int aStoreId, int aCatId, int anItemId )
	{
		// Looks up the shared access map, not items_, so any store's item can be found. Store 3,
		// category 2, item 7 gives "3_2_7", which matches VGItem keys because VGStore.getKey is
		// the bare store ID.
		return ( VGItem )getObjectForKey( "" + aStoreId + "_" + aCatId + "_" + anItemId );
	}
	
	private VGObject getObjectForKey( string aKey ) {
		return (VGObject)sVGAccessMap_.getValueForKey( aKey );
	}
	
	public override void   populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		base.populate( aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj );
		// The flag sits in the first column after VGObject's, matching where getQueryCols appends
		// it. It is read as an integer for Int64 columns and parsed from text otherwise, and only
		// 1 means true. A null leaves the flag as it was.
		if (!aRowResult.IsDBNull (VGObject.getQueryColCount ())) {
			if (aRowResult.GetFieldType (VGObject.getQueryColCount ()) == typeof(System.Int64))
				isSimpleItem_ = aRowResult.GetInt32 (VGObject.getQueryColCount ()) == 1 ? true : false;
			else
				isSimpleItem_ = int.Parse(aRowResult.GetString (VGObject.getQueryColCount ())) == 1 ? true : false;
		}
		// aParentRef must be a VGStore whose categories_ already exists, which VGStore.populate
		// arranges before running its query.
		storeRef_ = (VGStore)aParentRef;
		storeRef_.categories_.setKeyValue( getID(), this );
		// items_ must be created before processQuery, because each loaded item adds itself to it
		// during the query.
		items_ = new ELMapI();
		sVGAccessMap_.setKeyValue( getKey(), this );
		
		processQuery( aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj );
		
	}
	
	new public static string getQueryCols()
	{
		return VGObject.getQueryCols() + ",_is_simple_item";
	}
	
	/// <summary>
	/// This "&lt;storeId&gt;/&lt;catId&gt;" path is the prefix of every item path in this category.
	/// </summary>
	public override string getPath()
	{
		return "" + storeRef_.getID() + "/" + id_;
	}
	
	public override string getKey()
	{
		return "" + storeRef_.getKey() + "_" + getID() ;
	}
	
	public ELMapI getProductsTillLevelN(int aLevel)
	{
		// Keeps products whose visible-from level is at most aLevel, active or not. With aLevel 5,
		// a product visible from level 3 is kept and one visible from level 6 is dropped.
		ELMapI  productList=new ELMapI();
		VGProduct currProduct =null;
		if(!isSimpleItem_ && items_!=null)
		{
			foreach (KeyValuePair<int, ELObject> kvp in items_.getDictionary())
			{
				int prodId= kvp.Key;
				currProduct = (VGProduct)kvp.Value;
				if( (currProduct!=null) && (aLevel >= currProduct.getVisibleFromLevel()) ){
					productList.setKeyValue(prodId,currProduct); 
				}
			}
		}
		return productList;
	}
	
	public ELMapI getActiveProductsBetweenLevels(int fromLevel,int toLevel)
	{
		ELMapI  productList=new ELMapI();
		VGProduct currProduct =null;
		// Unlike getProductsTillLevelN, inactive products are skipped. From 2 to 4, an active
		// product at level 4 is kept, but neither an inactive one at 3 nor an active one at 5.
		if(!isSimpleItem_ && items_!=null)
		{
			foreach (KeyValuePair<int, ELObject> kvp in items_.getDictionary())

			{
				int prodId= kvp.Key;
				currProduct = (VGProduct)kvp.Value;
				int visibleFromLevel_ = currProduct.getVisibleFromLevel();
				// A product matches only if its level is at least fromLevel and at most toLevel.
				if( (currProduct!=null) && (currProduct.isActive()) && (visibleFromLevel_ >= fromLevel) && (visibleFromLevel_ <= toLevel) ){
					productList.setKeyValue(prodId,currProduct); 
				}
			}
		}
		return productList;
	}
	
	public ELMapI getItems()
	{
		return items_;
	}
	
}
