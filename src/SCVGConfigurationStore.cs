/*
 * Loads a configuration store's categories from "store<ID>cats" as SCVGConfigurationCategory
 * objects rather than plain VGCategory. The inherited VGStore.populate registers the store,
 * creates categories_ and then calls this processQuery override.
 */
using UnityEngine; 
using System.Data;
using LitJson;

public class SCVGConfigurationStore : VGStore
{
	
	public override void processQuery (ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		string query = "select " + VGCategory.getQueryCols() + " from store" + getID() + "cats";
		aDbManager.execSelectQuery<SCVGConfigurationCategory>( query, pSqliteStatus, this, null );
	}
	
	public override void   populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		base.populate( aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj );	
	}
}
