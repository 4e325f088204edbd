/*
 * Represents an obstacle placed on the grid; removing it grants experience and deletes it through
 * the delta manager. Its catalogue item names an operation whose key serves both the central
 * storage count and the completion XP lookup. Its type is read from the catalogue grid item for
 * its store key rather than from a stored field.
 */
using UnityEngine;
using System;

public class SCObstacle : SCObject
{
	string thumbPath_;	
	
	public SCObstacle():base()
	{
		objectType_ = sc_kObjectType.sc_kObjectTypeObstacle;
		thumbPath_ = "";
	}
	
	public SCObstacle(string clientId, GridPoint loc, string key, sc_kObjectType type):base(clientId, loc, key, type)
	{
		thumbPath_ = "";
		objectType_ = sc_kObjectType.sc_kObjectTypeObstacle;
	}
	
	public override bool populate(ELMap aMap)
	{
		return base.populate(aMap);
	}	
	
	ELMap getMapR()
	{
		return base.getMapR();
	}
	
	/// <summary>
	/// Returns how many of the obstacle's operation item central storage holds, looked up by the
	/// operation's key.
	/// </summary>
	public int getOperationCount()
	{
		string key = getMetaModel().getOperations().getKey();
		return SCCentralStorageWrapper.sharedStorageWrapper().getCountForKey(key);
	}
	
	public override string getAsJSON()
	{
		string json = base.getAsJSON();
		json = json + "}";
		return json;
	}
	
	public SCVGObstacleItem getMetaModel()
	{
		return (SCVGObstacleItem)getVGObject();
	}
	
	/// <summary>
	/// Awards the completion XP of the product under the operation key at the given position, then
	/// queues the obstacle's removal; it always returns true.
	/// </summary>
	public bool removeObstacle(Vector2 position)
	{

		SCVGObstacleProduct obs = (SCVGObstacleProduct)VGObject.getObjectForKey(getMetaModel().getOperations().getKey());
		
		SCLevelController.sharedSCLevelController().updateExperienceLevel(obs.getCompletionXp(),position);

		SCDeltaManager.sharedDeltaManager().removeObject(this, getObjectType());
		return true;
	}
	
	public override string getImagesPath(sc_kObjectOrientation pOrientation)
	{	
		// The thumbnail path is built once and cached, with an empty string meaning not yet built;
		// the "1" suffix selects the first image.
		if(thumbPath_.CompareTo("") == 0)
		{
			SCVGGridItem gridItem = (SCVGGridItem)getVGObject();
			thumbPath_ = SCUtil.getThumnailImagePath(gridItem.getKey());
		}
		return thumbPath_ + "1";
	}
	
	public override sc_kObjectType getObjectType()
	{
		return ((SCVGGridItem)VGObject.getObjectForKey(getStoreKey())).getType();
	}
}
