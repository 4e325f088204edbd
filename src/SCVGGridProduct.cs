/*
 * Extends SCVGProduct with eleven layout and behaviour columns: size, position, anchors, four
 * capability flags and a state count. populate reads them after the base product columns, turns
 * each nonzero flag integer into true, and builds an anchor vector once. getQueryColCount, which
 * adds 11, is the index where subclasses such as decoration and habitant products start reading
 * their own columns.
 */
using UnityEngine;
using System.Data;

/**
 * SCVGGridProduct
 * Extends SCVGProduct and adds additional properties needed for classes
 * which are derived from Grid Item like SCVGDecorationProduct and SCVGHabitantProduct
 */
public class SCVGGridProduct : SCVGProduct
{
	protected int width_;
	protected int height_;
	protected int position_x_;
	protected int position_y_;
	protected double anchor_x_;
	protected double anchor_y_;

	protected bool isRotatable_;
	protected bool isAnimatable_;
	protected bool isMovable_;
	protected bool isDeletable_;
	protected int totalStates_;

	/// <summary>
	/// Built once at the end of populate from anchor_x_ and anchor_y_ with z set to 0, so
	/// getAnchors does no conversion on each call.
	/// </summary>
	protected Vector3 anchors;
	// Parser Implementation
	public override void populate(ELSqliteDbManager aDbManager, IDataReader aRowResult, ELSqliteStatus pSqliteStatus, object aParentRef, object aCustomObj)
	{
		base.populate(aDbManager, aRowResult, pSqliteStatus, aParentRef, aCustomObj);
		// Despite its name, this is the running column index, advanced once per read.
		int count = SCVGProduct.getQueryColCount();
		width_ = ELSqliteDbObject.getIntVal(aRowResult, (count++), 0);
		height_ = ELSqliteDbObject.getIntVal(aRowResult, (count++), 0);
		position_x_ = ELSqliteDbObject.getIntVal(aRowResult, (count++), 0);
		position_y_ = ELSqliteDbObject.getIntVal(aRowResult, (count++), 0);
		anchor_x_ = ELSqliteDbObject.getDoubleVal(aRowResult, (count++), 0.0);
		anchor_y_ = ELSqliteDbObject.getDoubleVal(aRowResult, (count++), 0.0);
		// Nonzero values such as 1 or 2 count as true.
		isRotatable_ = ELSqliteDbObject.getIntVal(aRowResult, (count++), 0) == 0 ? false : true;
		isAnimatable_ = ELSqliteDbObject.getIntVal(aRowResult, (count++), 0) == 0 ? false : true;
		isMovable_ = ELSqliteDbObject.getIntVal(aRowResult, (count++), 0) == 0 ? false : true;
		isDeletable_ = ELSqliteDbObject.getIntVal(aRowResult, (count++), 0) == 0 ? false : true;
		totalStates_ = ELSqliteDbObject.getIntVal(aRowResult, (count++), 0);

		// The doubles are narrowed to float for the Vector3, so anchors of 0.5 and 1.0 give (0.5,
		// 1.0, 0).
		anchors = new Vector3((float)this.anchor_x_,(float)this.anchor_y_,0);

	}

	public new static int getQueryColCount() {
		return (SCVGProduct.getQueryColCount() + 11);
	}

	public new static string getQueryCols() {
		return SCVGProduct.getQueryCols() + ",width,height,pos_x,pos_y,anchor_x,anchor_y,is_rotatable,is_animatable,is_movable,is_deletable,total_states";
	}

	public bool getIsRotatable(){
		return isRotatable_;
	}

	public bool getIsAnimatable(){
		return isAnimatable_;
	}
	
	public bool getIsMovable(){
		return isMovable_;
	}
	
	public bool getIsDeletable(){
		return isDeletable_;
	}

	public int getWidth(){
		return width_;
	}

	public int getHeight(){
		return height_;
	}

	public int getTotalStates(){
		return totalStates_;
	}

	public Vector3 getAnchors() {
		return anchors;
	}
}// SCVGGridProduct
