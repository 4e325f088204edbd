/*
 * Parses one field-separated feed record into store, category, product and quantity integers, in
 * that order.
 */
using UnityEngine;
using System;

public class SCVGFeedInfo : ELObject
{
	private int storeId_;
	private int catId_;
	private int prodId_;
	private int quantity_;

	public SCVGFeedInfo(string aCommaSepRow)
	{
		// Empty fields are removed before indexing, so an empty field shifts later values down,
		// and fewer than four entries throws IndexOutOfRangeException.
		string[] entries = aCommaSepRow.Split(new char[]{VGConstants.VG_PARSE_FIELD_SEPERATOR},StringSplitOptions.RemoveEmptyEntries);
		
		storeId_ = VGUtil.getIntField(entries[0]);
		catId_ = VGUtil.getIntField(entries[1]);
		prodId_ = VGUtil.getIntField(entries[2]);
		quantity_ = VGUtil.getIntField(entries[3]);
	}

	public int getStoreId(){
		return storeId_;
	}

	public int getCategoryId(){
		return catId_;
	}

	public int getProductId(){
		return prodId_;
	}

	public int getQuantity(){
		return quantity_;
	}
}
