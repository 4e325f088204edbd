/*
 * Picks which product class a category loads, based on the category's ID. processQuery casts id_
 * to the product-type enum. For each known type it selects that class's column list from the table
 * named by the store and category IDs, so store 3, category 2 reads store3cat2prods, and
 * execSelectQuery builds objects of that class with this category as the parent. The base populate
 * registers the category, creates its empty item map and then calls this override, so the switch
 * runs once for each loaded category row. An ID that is not in the switch is logged and runs no
 * query.
 */
using UnityEngine; 
using System.Data;
	

public class SCVGCategory : VGCategory
{
	
	public override void processQuery (ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		// Category IDs double as product types, so each category row's ID must equal the enum
		// value of the product kind its table holds.
		kGSCVGProductType cType = (kGSCVGProductType)id_;
		switch( cType )
		{
		// Roadside shop rows use SCVGGridProduct's column list, because SCVGRoadsideShopProduct
		// adds no columns of its own.
		case kGSCVGProductType.kGSCVGProductTypeRoadsideShop:
		{
			// These tables are named "store<S>cat<C>prods".
			string query = "select " + SCVGGridProduct.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "prods";
			// Passing this as the parent lets each row's populate cast it back to a category and
			// add itself to items_.
			aDbManager.execSelectQuery<SCVGRoadsideShopProduct>( query, pSqliteStatus, this, null );
		}
			break;
			
		case kGSCVGProductType.kGSCVGProductTypeDecoration:
		{
			string query = "select " + SCVGDecorationProduct.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "prods";
			aDbManager.execSelectQuery<SCVGDecorationProduct>( query, pSqliteStatus, this, null );
		}
			break;
			
		case kGSCVGProductType.kGSCVGProductTypeFeaturedItems:
		{
			string query = "select " + SCVGFeaturedItemProduct.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "prods";
			aDbManager.execSelectQuery<SCVGFeaturedItemProduct>( query, pSqliteStatus, this, null );
		}
			break;
			
		case kGSCVGProductType.kGSCVGProductTypeHabitant:
		{
			string query = "select " + SCVGHabitantProduct.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "prods";
			aDbManager.execSelectQuery<SCVGHabitantProduct>( query, pSqliteStatus, this, null );
		}
			break;
			
		case kGSCVGProductType.kGSCVGProductTypePetHouse:
		{
			string query = "select " + SCVGPetHouseProduct.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "prods";
			aDbManager.execSelectQuery<SCVGPetHouseProduct>( query, pSqliteStatus, this, null );
		}
			break;
			
		case kGSCVGProductType.kGSCVGProductTypeAnimal:
		{
			string query = "select " + SCVGAnimalProduct.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "prods";
			aDbManager.execSelectQuery<SCVGAnimalProduct>( query, pSqliteStatus, this, null );
		}
			break;
			
		case kGSCVGProductType.kGSCVGProductTypePetAnimal:
		{
			string query = "select " + SCVGPetProduct.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "prods";
			aDbManager.execSelectQuery<SCVGPetProduct>( query, pSqliteStatus, this, null );
		}
			break;
			
		case kGSCVGProductType.kGSCVGProductTypeTrees:
		{
			string query = "select " + SCVGTreeProduct.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "prods";
			aDbManager.execSelectQuery<SCVGTreeProduct>( query, pSqliteStatus, this, null );
		}
			break;
			
		case kGSCVGProductType.kGSCVGProductTypeMakers:
		{
			string query = "select " + SCVGMakerProduct.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "prods";
			aDbManager.execSelectQuery<SCVGMakerProduct>( query, pSqliteStatus, this, null );
		}
			break;
			
		case kGSCVGProductType.kGSCVGProductTypeStorage:
		{
			string query = "select " + SCVGStorageProduct.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "prods";
			aDbManager.execSelectQuery<SCVGStorageProduct>( query, pSqliteStatus, this, null );
		}
			break;
		case kGSCVGProductType.kGSCVGProductTypeObstacle:
		{
			string query = "select " + SCVGObstacleItem.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "prods";//prods not spelling mistake
			aDbManager.execSelectQuery<SCVGObstacleItem>( query, pSqliteStatus, this, null );
		}
			break;
			
		case kGSCVGProductType.kGSCVGProductTypeExpansion:
		{
			string query = "select " + SCVGExpansionItem.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "prods";//prods not spelling mistake
			aDbManager.execSelectQuery<SCVGExpansionItem>( query, pSqliteStatus, this, null );
		}
			break;
			
		// In this case the category keeps the empty item map that its base populate created.
		default:
			SC.Log("Invalid CategoryId " + id_);
			break;
		}
	}
	
	/// <summary>
	/// This only forwards to VGCategory.populate, and that call still reaches the switch above
	/// through the virtual processQuery.
	/// </summary>
	public override void   populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		base.populate( aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj );	
	}
}
