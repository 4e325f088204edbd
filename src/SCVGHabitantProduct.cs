/*
 * Extends the grid product row with ten habitant columns. Plain integer columns give the count,
 * type, fence flag, production time and XP. Five text columns hold separator-delimited records:
 * the speedup cost pair, and lists parsed into SCVGFeedInfo, SCVGPathPoints, SCVGOutputInfo and
 * SCVGContentSize objects, each kept in its own ELArray. Reading starts at
 * SCVGGridProduct.getQueryColCount and follows the order of getQueryCols. A negative speedup cost
 * marks the row invalid and ends populate before the record lists are parsed.
 */
using UnityEngine;
using System;
using System.Data;

/**
 * SCVGHabitantProduct
 * Represents Habitant information from product schema.
 * Extends SCVGGridProduct
 */
public class SCVGHabitantProduct : SCVGGridProduct {

	/// <summary>
	/// Read with a default of -1, unlike the other integer columns, and returned by getLimitCount.
	/// </summary>
	private int animalCount_;
	
	private int animalType_;
	
	private bool is_fenced_;
	
	private int production_time_;

	/// <summary>
	/// This field and speedup_cost_ both come from the first record of the speedup_cost column, and
	/// both stay 0 when that column is null or empty.
	/// </summary>
	private int speedup_currency_type_;
	
	private int speedup_cost_;
	
	private int production_xp;
	
	private ELArray feed_info_;
	
	private ELArray path_points_;
	
	private ELArray output_;
	
	private ELArray contentSizes_;
	
	private int i;
	// Parser Implementation
	public override void populate(ELSqliteDbManager aDbManager,IDataReader aRowResult, 
	                               ELSqliteStatus pSqliteStatus, object aParentRef ,object aCustomObj)
	{
		base.populate(aDbManager,aRowResult,pSqliteStatus,aParentRef,aCustomObj);
		int aColNum = SCVGGridProduct.getQueryColCount();
		animalCount_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, -1);
		animalType_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		is_fenced_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0) == 0 ? false: true;
		production_time_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);

		// The index is advanced inside the condition, so GetString uses aColNum - 1; the same
		// pattern repeats for each text column below.
		string speedup_cost_string = (!aRowResult.IsDBNull(aColNum++)) ? aRowResult.GetString((aColNum - 1)) : "";
		if (!string.IsNullOrEmpty(speedup_cost_string))
		{
			string[] speedup_cost_datas = speedup_cost_string.Split(new char[] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
			// Only the first record is used: its first field is the currency type and its second
			// is the cost. A record with fewer than two non-empty fields throws
			// IndexOutOfRangeException.
			string[] speedup_cost_data = speedup_cost_datas[0].Split(new char[] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);
			this.speedup_currency_type_ = VGUtil.getIntField(speedup_cost_data[0]);
			this.speedup_cost_ = VGUtil.getIntField(speedup_cost_data[1]);
			// On a negative cost the status is set and the columns from feed_info to content_size
			// are not read, so their fields keep their defaults.
			if (speedup_cost_ < 0) {
				pSqliteStatus.statusCode = kELSqliteDbstatusCode.kELSqliteDbstatusCodeInvalidData;
				return;
			}
		}
		string feed_info_string = (!aRowResult.IsDBNull(aColNum++)) ? aRowResult.GetString((aColNum - 1)) : "";
		// A null or empty column leaves feed_info_ null instead of an empty array, and the same
		// holds for path points, output and content sizes.
		if (!string.IsNullOrEmpty(feed_info_string))
		{
			this.feed_info_ = new ELArray();
			string[] feed_infos = feed_info_string.Split(new char[] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string feed_info in feed_infos)
			{
				SCVGFeedInfo information = new SCVGFeedInfo(feed_info);
				feed_info_.addValue(information);
			}
		}
		string path_string = (!aRowResult.IsDBNull(aColNum++)) ? aRowResult.GetString((aColNum - 1)) : "";
		if (!string.IsNullOrEmpty(path_string))
		{
			this.path_points_ = new ELArray();
			string[] paths = path_string.Split(new char[] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string path in paths)
			{
				SCVGPathPoints pathpoint = new SCVGPathPoints(path);
				path_points_.addValue(pathpoint);
			}
		}
		this.production_xp = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);

		string output_string = (!aRowResult.IsDBNull(aColNum++)) ? aRowResult.GetString((aColNum - 1)) : "";
		if (!string.IsNullOrEmpty(output_string))
		{
			this.output_ = new ELArray();
			string[] output = output_string.Split(new char[] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string output_info in output)
			{
				SCVGOutputInfo information = new SCVGOutputInfo(output_info);
				output_.addValue(information);
			}
		}
		
		string content_size_string = (!aRowResult.IsDBNull(aColNum++)) ? aRowResult.GetString((aColNum - 1)) : "";
		if (!string.IsNullOrEmpty(content_size_string))
		{
			this.contentSizes_ = new ELArray();
			string[] content_infos = content_size_string.Split(new char[] { VGConstants.VG_PARSE_RECORD_SAPERTOR }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string content_info in content_infos)
			{
				SCVGContentSize information = new SCVGContentSize(content_info);
				contentSizes_.addValue(information);
			}
		}
	}

	public new static string getQueryCols(){
		return SCVGGridProduct.getQueryCols() + ",animal_count,animal_type,is_fenced,production_time,speedup_cost,feed_info,path_points,production_xp,output,content_size";
	}

	public new static int getQueryColCount() {
		return (SCVGGridProduct.getQueryColCount() + 10);
	}

	public int getLimitCount(){
		return animalCount_;
	}

	public int getAnimalType(){
		return animalType_;
	}

	public bool getIsFenced(){
		return is_fenced_;
	}

	public int getProductionTime(){
		return production_time_;
	}

	public int getSpeedupCost(){
		return speedup_cost_;
	}

	public int getSpeedUpCurrencyType() {
		return speedup_currency_type_;
	}

	public int getProductionXp() {
		return production_xp;
	}

	public ELArray getFeedInfo(){
		return feed_info_;
	}

	public ELArray getPathPoints(){
		return path_points_;
	}

	public ELArray getOutput(){
		return output_;
	}
	
	public ELArray getContentSizeArray(){
		return contentSizes_;
	}
}
