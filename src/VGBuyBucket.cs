/*
 * Parses one buy option from a delimited row of four integers: id, value, discount percentage and
 * an active flag where any nonzero value means active.
 */
using System;
using UnityEngine;

public class VGBuyBucket : ELObject
{
	private int id_;
	private int value_;
	private int discountPercentage_;
	private bool isDiscountActive_;
	
	public VGBuyBucket (string aCommaSepRow)
	{
		// Empty entries are removed, so a blank field shifts later fields left; fewer than four
		// fields throw.
		string[] fields = aCommaSepRow.Split (new char[] { VGConstants.VG_PARSE_FIELD_SEPERATOR }, StringSplitOptions.RemoveEmptyEntries);
		id_ = VGUtil.getIntField (fields [0]);
		value_ = VGUtil.getIntField (fields [1]);
		discountPercentage_ = VGUtil.getIntField (fields [2]);
		isDiscountActive_ =(VGUtil.getIntField (fields [3]) == 0) ? false : true;
	}
	
	public int getID ()
	{
		return id_;
	}
	
	public int getValue ()
	{
		return value_;
	}
	
	public int getDiscountPercentage ()
	{
		return discountPercentage_;
	}
	
	public bool isDiscountActive ()
	{
		return isDiscountActive_;
	}

    public void SetValue(int value)
    {
        value_ = value;
    }
}
