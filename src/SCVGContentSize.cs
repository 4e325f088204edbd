/*
 * Parses a separator-delimited pair into a width and a height. Empty fields are dropped, so fewer
 * than two non-empty fields makes the second index throw.
 */
using UnityEngine; 
using System;
using LitJson;

public class SCVGContentSize : ELObject
{
	
	private int width_;
	private int height_;
	public SCVGContentSize( string aCommaSepRow	) 
	{
		string[] recordSet = aCommaSepRow.Split(new char[]{VGConstants.VG_PARSE_FIELD_SEPERATOR}, StringSplitOptions.RemoveEmptyEntries);
		
		width_ = VGUtil.getIntField( recordSet[0] );
		height_ = VGUtil.getIntField( recordSet[1] );
		
	}
	public int getWidth()
	{
		return width_;
	}
	
	public int getHeight()
	{
		return height_;
	}
}
