/*
 * Extends an operation product with an input list and a parent key. populate splits the input
 * column into record-separated entries and wraps each one in an SCVGInputInfo, then reads
 * parent_key from the next column.
 */
using UnityEngine; 
using System;
using System.Data;
using LitJson;

public class SCVGBarnProduct : SCVGOperationProduct 
{
	private ELArray input_;
	private string parent_key_;
	
	public static string getQueryCols()
	{
		return SCVGOperationProduct.getQueryCols() +
			",input" +
				",parent_key";
	}
	
	new public static int getQueryColCount()
	{
		return SCVGOperationProduct.getQueryColCount() + 2;
	}
	
	public override void   populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		base.populate( aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj );
		int idx = SCVGOperationProduct.getQueryColCount();
		string input;
		// idx is advanced inside the null test, so the string is read at idx-1, and parent_key
		// comes from the following column whether input was null or not.
		if(!aRowResult.IsDBNull(idx++))
		{
			input = aRowResult.GetString( idx-1);
		}else{
			input="";
		}
		// If input is null or empty, input_ is never assigned, so getInput can return null instead
		// of an empty array.
		if(!string.IsNullOrEmpty(input))
		{
			input_ = new ELArray();
			foreach( string pInputRecord in input.Split( new char[]{VGConstants.VG_PARSE_RECORD_SAPERTOR}, StringSplitOptions.RemoveEmptyEntries ) )
			{
				SCVGInputInfo inputInfo=new SCVGInputInfo(pInputRecord);
				input_.addValue(inputInfo);
			}
		}
		parent_key_ = ELSqliteDbObject.getStringVal(aRowResult,idx++, "");
	}
	
	public ELArray getInput()
	{
		return input_;
	}
	
	public string getParentKey()
	{
		return parent_key_;
	}
	
}
