/*
 * Extends the grid item row with five columns read in the order getQueryCols appends them. The
 * unlock column holds separator-delimited records, and each record is parsed into an
 * SCVGOperationInformation and collected into an ELArray.
 */
using UnityEngine;
using System;
using System.Data;

public class SCVGExpansionItem : SCVGGridItem
{
	private int xp_;
	private int min_version_;
	private int unlock_level_;
	private string description_;
	private ELArray unlock_info_;
	
	public new static int getQueryColCount() {
		return SCVGGridItem.getQueryColCount() + 5;
	}
	
	public new static string getQueryCols(){
		return SCVGGridItem.getQueryCols()
			+",min_version,unlock_info,unlock_level,description,xp";
	}

	public override void populate(ELSqliteDbManager aDbManager,IDataReader aRowResult, 
	                              ELSqliteStatus pSqliteStatus, object aParentRef ,object aCustomObj)
	{
		base.populate(aDbManager,aRowResult,pSqliteStatus,aParentRef,aCustomObj);
		int aColNum = SCVGGridItem.getQueryColCount();
		min_version_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		// The index is advanced inside the null check, so GetString reads aColNum - 1, which is
		// the unlock column itself.
		string unlock_info_string = (!aRowResult.IsDBNull(aColNum++)) ? aRowResult.GetString((aColNum - 1)) : "";
		// When the column is null or empty, unlock_info_ is never created, so getUnlockInformation
		// returns null rather than an empty array.
		if (!string.IsNullOrEmpty(unlock_info_string))
		{
			unlock_info_ = new ELArray();
			// Empty entries are dropped, so leading, trailing or doubled separators add no
			// records.
			string[] unlock_infos = unlock_info_string.Split(new char[] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string unlock_info in unlock_infos)
			{
				SCVGOperationInformation information = new SCVGOperationInformation(unlock_info);
				unlock_info_.addValue(information);
			}
		}
		unlock_level_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		description_ = ELSqliteDbObject.getStringVal(aRowResult, aColNum++, "");
		xp_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
	}

	public int getUnlockLevel(){
		return unlock_level_;
	}

	public int getMinVersion(){
		return min_version_;
	}

	public string getDescription(){
		return description_;
	}
	
	public int getXp() {
		return xp_;
	}


	public ELArray getUnlockInformation(){
		return unlock_info_;
	}	
}
