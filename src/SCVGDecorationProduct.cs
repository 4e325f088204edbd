/*
 * Extends the grid product row with two flag columns, read right after the grid product columns in
 * the order getQueryCols appends them and stored as booleans.
 */
using UnityEngine;
using System.Data;

public class SCVGDecorationProduct : SCVGGridProduct {
	
	private bool movable_to_inventory_;
	
	private bool is_fence_;
	
	public override void populate(ELSqliteDbManager aDbManager,IDataReader aRowResult, 
	                               ELSqliteStatus pSqliteStatus, object aParentRef ,object aCustomObj)
	{
		base.populate(aDbManager,aRowResult,pSqliteStatus,aParentRef,aCustomObj);
		int aColNum = SCVGGridProduct.getQueryColCount();
		// Any nonzero stored integer, such as 1 or -1, becomes true; only 0, which is also the
		// default, gives false.
		movable_to_inventory_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0) == 0 ? false: true;
		is_fence_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0) == 0 ? false: true;
	}
	
	public new static string getQueryCols(){
		return SCVGGridProduct.getQueryCols()
			+",movable_to_inventory,is_fence";
	}

	public new static int getQueryColCount() {
		return SCVGGridProduct.getQueryColCount() + 2;
	}

	public bool getMovableToInventory(){
		return movable_to_inventory_;
	}

	public bool getIsFence(){
		return is_fence_;
	}
}
