/*
 * Loads configuration records for one category of the configuration store. processQuery casts the
 * category ID to the configuration-type enum and selects that record class's columns from
 * "store<S>cat<C>items", so store 2, category 5 reads store2cat5items. Each row becomes an object
 * of that class with this category as the parent. The base populate registers the category and
 * creates its item map before calling this override.
 */
using UnityEngine; 
using System.Data;	

public class SCVGConfigurationCategory : VGCategory
{
	
	public override void processQuery (ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		kSCVGConfigurationType cType = (kSCVGConfigurationType)id_;
		
		// There is no default case, so an unlisted ID runs no query and logs nothing, unlike
		// SCVGCategory.
		switch( cType )
		{
		// Bucks and coins both load as SCVGInAppItem, but from separate tables, because id_
		// differs between the two.
		case kSCVGConfigurationType.kSCVGConfigurationTypeInAppBucks:
		case kSCVGConfigurationType.kSCVGConfigurationTypeInAppCoins: 
			{
				// Configuration tables end in "items", whereas product category tables end in
				// "prods".
				string query = "select " + SCVGInAppItem.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "items";
				aDbManager.execSelectQuery<SCVGInAppItem>( query, pSqliteStatus, this, null );
				
			}
			break;

		case kSCVGConfigurationType.kSCVGConfigurationTypeQuest:
		{
			string query = "select " + SCVGQuestItem.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "items";
			aDbManager.execSelectQuery<SCVGQuestItem>( query, pSqliteStatus, this, null );
		}
			break;
		case kSCVGConfigurationType.kSCVGConfigurationTypeMetaJson:
		{
			string query = "select " + SCVGMetaJson.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "items";
			aDbManager.execSelectQuery<SCVGMetaJson>( query, pSqliteStatus, this, null );
		}
			break;	
		case kSCVGConfigurationType.kSCVGConfigurationTypeGameConstants:
		{
			string query = "select " + SCVGGameConstants.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "items";
			aDbManager.execSelectQuery<SCVGGameConstants>( query, pSqliteStatus, this, null );
		}
			break;
			
		case kSCVGConfigurationType.kSCVGConfigurationTypeOrderClient:
		{
			string query = "select " + SCVGOrderClient.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "items";
			aDbManager.execSelectQuery<SCVGOrderClient>( query, pSqliteStatus, this, null );
		}
			break;
			
		case kSCVGConfigurationType.kSCVGConfigurationTypeNpcVisitor:
		{
			string query = "select " + SCVGNpcVisitor.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "items";
			aDbManager.execSelectQuery<SCVGNpcVisitor>( query, pSqliteStatus, this, null );
		}
			break;
			
		case kSCVGConfigurationType.kSCVGConfigurationTypeGiftCatalog:
		{
			string query = "select " + SCVGGiftCatalogItem.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "items";
			aDbManager.execSelectQuery<SCVGGiftCatalogItem>( query, pSqliteStatus, this, null );
		}
			break;
			
		case kSCVGConfigurationType.kSCVGConfigurationTypeDailyLogin:
		{
			string query = "select " + SCVGDailyLoginBonus.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "items";
			aDbManager.execSelectQuery<SCVGDailyLoginBonus>( query, pSqliteStatus, this, null );
		}
			break;
		case kSCVGConfigurationType.kSCVGConfigurationTypeTickets:
		{
			string query = "select " + SCVGTicketItem.getQueryCols() + " from store" + storeRef_.getID() + "cat" + id_ + "items";
			aDbManager.execSelectQuery<SCVGTicketItem>( query, pSqliteStatus, this, null );
		}
			break;
		}
		
	}
	
	/// <summary>
	/// This only forwards to VGCategory.populate, which calls processQuery above after registering
	/// the category.
	/// </summary>
	public override void   populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		base.populate( aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj );	
	}
}
