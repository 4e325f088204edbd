/*
 * A product row type that adds a total_states column after its parent's columns. getQueryCols and
 * getQueryColCount extend the parent's list by one, and populate reads that extra column at the
 * index just past the parent's count.
 */
using System.Data;

public class SCVGCropProduct : SCVGOperationProduct
{
	int totalStates_;

	public int getTotalStates()
	{
		return totalStates_;
	}

	public SCVGCropProduct(short totalstates):base()
	{
		totalStates_=totalstates;
	}
	
	public SCVGCropProduct():base()
	{
	}
	
	public override void populate( ELSqliteDbManager aDbManager, IDataReader aRowResult,ELSqliteStatus pSqliteStatus,object aParentRef,object aCustomObj)
	{
		base.populate (aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);
		int index=SCVGOperationProduct.getQueryColCount();
		totalStates_=getIntVal(aRowResult, index++, (int) (0));
	}
	
	
	public static new string getQueryCols()
	{
		return SCVGOperationProduct.getQueryCols()+",total_states";
	}
	
	public static new int getQueryColCount()
	{
		return SCVGOperationProduct.getQueryColCount()+1;
	}
}
