/*
 * A store object whose processQuery selects category columns from a per-store table named from its
 * id, for example store3cats for id 3, and passes itself to the database manager when reading
 * those category rows.
 */
using System.Data;

/// <summary>
/// SCVG store.
/// </summary>
public class SCVGStore : VGStore
{		
	public void populate()
	{
        SC.Log("Yahooo");
	}

    public override void processQuery(ELSqliteDbManager aDbManager, System.Data.IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
    {
        string catQuery = "select " + VGCategory.getQueryCols() + " from store" + id_ + "cats";
        aDbManager.execSelectQuery<SCVGCategory>(catQuery, pSqliteStatus, this ,null);

    }

    public void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)     {

        base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);
        SC.Log("SCVGStore:populate");
}
	
}
