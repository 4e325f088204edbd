/*
 * Parses one sell-bucket record, an ID field followed by a value field, split on the field
 * separator. getKey prefixes the ID, so ID 3 gives "SB_3".
 */
using UnityEngine; 
using System;
using LitJson;

public class VGSellBucket : ELObject
{
	
	private int id_;
	private int value_;
	
	public VGSellBucket( string aCommaSepRow	) 
	{
		string[] recordSet = aCommaSepRow.Split(new char[]{VGConstants.VG_PARSE_FIELD_SEPERATOR}, StringSplitOptions.RemoveEmptyEntries);
		
		id_ = VGUtil.getIntField( recordSet[0] );
		value_ = VGUtil.getIntField( recordSet[1] );
	}
	
	
	public int getID()
	{
		return id_;
	}
	
	public string getKey()
	{
		return "SB_" + getID();
	}
	
	public int getValue()
	{
		return value_;
	}
	
}
