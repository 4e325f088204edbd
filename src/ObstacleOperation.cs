/*
 * Parses a separator-delimited row into a store ID, a category ID and a product ID, in that field
 * order, and builds a lookup key from them.
 */
using System;
using UnityEngine; 

public class ObstacleOperation : ELObject
{
	
	private int storeId_;
	private int catId_;
	private int prodId_;
	
	public ObstacleOperation( string aCommaSepRow	) 
	{
		string[] recordSet = aCommaSepRow.Split(new char[]{VGConstants.VG_PARSE_FIELD_SEPERATOR}, StringSplitOptions.RemoveEmptyEntries);
		
		storeId_ = VGUtil.getIntField( recordSet[0] );
		catId_ = VGUtil.getIntField( recordSet[1] );
		prodId_ = VGUtil.getIntField( recordSet[2] );
		
	}
	
	public int getStoreId()
	{
		return storeId_;
	}
	
	public int getCategoryId()
	{
		return catId_;
	}
	
	public int getProductId()
	{
		return prodId_;
	}
	
	/// <summary>
	/// Only positive IDs are joined, so store 4, category 0, product 7 gives "4_7", store 0 with
	/// category 2 gives "_2", and all zeros give an empty string.
	/// </summary>
	public string getKey()
	{
		string strKey="";
		if(storeId_ >0)
		  strKey=storeId_.ToString();
		if(catId_ >0)
		  strKey=strKey+"_"+catId_.ToString();
		if(prodId_ >0)
		  strKey=strKey+"_"+prodId_.ToString();
		return strKey;
	}
}
