/*
 * Parses a separator-delimited row into a resource ID, a version, a local flag and an extension
 * enum, in that field order. Only a third field of exactly 1 marks the resource local. An empty
 * row is only logged, leaving every field at its default of 0, false and the enum's zero value.
 */
using UnityEngine; 
using System;
using LitJson;

public class VGResourceInfo : ELObject
{
	private int id_;
	private int version_;
	private bool isLocal_;
	private kVGResourceExtension extention_;
	
	public VGResourceInfo(string aCommaSepRow)
	{
		if( !aCommaSepRow.Equals("") )
		{
			string[] recordSet = aCommaSepRow.Split(new char[]{VGConstants.VG_PARSE_FIELD_SEPERATOR}, StringSplitOptions.RemoveEmptyEntries);
			
			id_ = VGUtil.getIntField( recordSet[0] );
			version_ = VGUtil.getIntField( recordSet[1] );
			isLocal_ = (VGUtil.getIntField( recordSet[2] ) == 1) ? true : false;
			extention_ = (kVGResourceExtension)( VGUtil.getIntField( recordSet[3] ) );
			
		} else {
			SC.Log("VGResourceInfo Constructor has null");
		}
	}
	
	public int getID()
	{
		return id_;
	}
	
	public int getVersion()
	{
		return version_;
	}
	
	public bool isLocal()
	{
		return isLocal_;
	}
	
	public kVGResourceExtension getExtension()
	{
		return extention_;
	}
}
