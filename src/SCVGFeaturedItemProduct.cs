/*
 * Reuses the grid product row unchanged: populate, getQueryCols and getQueryColCount only forward
 * to SCVGGridProduct, so this type adds no columns or fields.
 */
using UnityEngine;
using System.Data;
public class SCVGFeaturedItemProduct : SCVGGridProduct {
	
	public override void populate(ELSqliteDbManager aDbManager,IDataReader aRowResult, 
	                               ELSqliteStatus pSqliteStatus, object aParentRef ,object aCustomObj)
	{
		base.populate(aDbManager,aRowResult,pSqliteStatus,aParentRef,aCustomObj);
	}
	
	public new static string getQueryCols(){
		return SCVGGridProduct.getQueryCols();
	}

	public new static int getQueryColCount() {
		return SCVGGridProduct.getQueryColCount();
	}
}
