/*
 * Holds two row parsers built on VGItem. SCVGGiftCatalogItem reads nine gift catalog columns:
 * text, counts, start and end times converted by SCUtil.getTimestampFromTimeString, a display
 * order, a JSON probability array and a version window. SCVGGridItem reads nine layout columns
 * covering type, size, position, anchors and content size. In both, populate calls the base first
 * and then reads from VGObject.getQueryColCount onward, in the exact order getQueryCols appends
 * the names.
 */
using UnityEngine;
using System;
using System.Data;

public class SCVGGiftCatalogItem : VGItem {
	
	private DateTime end_time_;
	
	private int gems_awarded_;
	
	private DateTime start_time_;
	
	private int display_order_;
	
	private string description_;
	
	private int no_of_vouchers_;
	
	private ELArray probabilityArray_;
	
	private float minVersion_;
	
	private float maxVersion_;

	public static new int getQueryColCount() {
		return VGObject.getQueryColCount() + 9;
	}
	
	public static new string getQueryCols(){
		return VGItem.getQueryCols()
			+ ", description, no_of_vouchers, gems_awarded, start_time, end_time" 
			+", display_order, probabilities,min_version,max_version";
	}
	
	public override void populate(ELSqliteDbManager aDbManager,IDataReader aRowResult, 
	                               ELSqliteStatus pSqliteStatus, object aParentRef ,object aCustomObj)
	{
		base.populate(aDbManager,aRowResult,pSqliteStatus,aParentRef,aCustomObj);
		int aColNum = VGObject.getQueryColCount();
		
		description_ = ELSqliteDbObject.getStringVal(aRowResult, aColNum++,"");
		no_of_vouchers_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		gems_awarded_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		
		start_time_= SCUtil.getTimestampFromTimeString(ELSqliteDbObject.getStringVal(aRowResult, aColNum++, "")); 
		end_time_ = SCUtil.getTimestampFromTimeString(ELSqliteDbObject.getStringVal(aRowResult, aColNum++, ""));
		
		display_order_= ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);

		string probabilityString = ELSqliteDbObject.getStringVal(aRowResult, aColNum++, "");

		probabilityString = VGUtil.removeEscapeCharactors(probabilityString);
		probabilityArray_ = ELJsonUtil.createELArrayFromString(probabilityString);
		
		// min_version and max_version criteria
		minVersion_ = (float)(ELSqliteDbObject.getDoubleVal(aRowResult, aColNum++, 1.0));
		// Clamps the lower bound: a stored 0.5 or a negative value becomes 1.0, while 1.2 is kept.
		if (minVersion_ < 1.0f) minVersion_ = 1.0f;

		maxVersion_ = (float)(ELSqliteDbObject.getDoubleVal(aRowResult, aColNum++, -1));
		// Any maximum below 1, including the -1 default, is set to -1. For example, 0.8 becomes -1
		// and 2.0 stays 2.0.
		if (maxVersion_ < 1.0f) maxVersion_ = -1.0f;
	}
	
} // SCVGGiftCatalogItem

/**
 * SCVGGridItem 
 * Represents Grid Item with all the common
 * properties that a Grid item has.
 */
public class SCVGGridItem : VGItem {

	/// <summary>
	/// The integer type column is cast directly to sc_kObjectType, so an absent value gives 0 cast
	/// to the enum.
	/// </summary>
	private sc_kObjectType type_;
	private int width_;
	private int height_;
	private int pos_x_;
	private int pos_y_;
	private float anchor_y_;
	private float anchor_x_; 
	private int contentWidth_;
	private int contentHeight_;

	public static new string getQueryCols(){
		return VGItem.getQueryCols()+",type,width,height,pos_x,pos_y,anchor_x,anchor_y"
			+ ", content_width_, content_height_";
	}

	public static new int getQueryColCount() {
		return VGObject.getQueryColCount() + 9;
	}

	public override void populate(ELSqliteDbManager aDbManager,IDataReader aRowResult, 
		ELSqliteStatus pSqliteStatus, object aParentRef ,object aCustomObj)
	{
		base.populate(aDbManager,aRowResult,pSqliteStatus,aParentRef,aCustomObj);
		int aColNum = VGObject.getQueryColCount();
		
		type_ = (sc_kObjectType)ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		width_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		height_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		pos_x_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		pos_y_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		// anchor_x is read before anchor_y to match getQueryCols, even though the fields are
		// declared in the opposite order.
		anchor_x_ = (float)ELSqliteDbObject.getDoubleVal(aRowResult, aColNum++, 0);
		anchor_y_ = (float)ELSqliteDbObject.getDoubleVal(aRowResult, aColNum++, 0);

		// The content size columns come last, so a new column in getQueryCols must also raise the
		// 9 in getQueryColCount and be read after these two.
		contentWidth_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
		contentHeight_ = ELSqliteDbObject.getIntVal(aRowResult, aColNum++, 0);
	}

	public int getWidth(){ return width_; }
	
	public int getHeight(){ return height_; }
	
	public sc_kObjectType getType(){ return type_; }

	public float getAnchorX(){ return anchor_x_; }
	
	public float getAnchorY(){ return anchor_y_; }

}// SCVGGridItem
