/*
 * Represents a featured item placed on the grid. It reuses the base object's construction, parsing
 * and JSON. When its type is the home type, it picks one of three zip-resource images by the
 * player's completed achievement count.
 */
using UnityEngine;

public class SCFeaturedItem : SCObject
{
	public SCFeaturedItem():base()
	{
		objectType_ = sc_kObjectType.sc_kObjectTypeFeaturedItem;
	}

	public SCFeaturedItem(string clientId, GridPoint loc, string key, sc_kObjectType type):base(clientId, loc, key, type)
	{
	}
	
	/// <summary>
	/// The base JSON ends without its closing brace, as SCMaker's appended fields show, so this
	/// only adds the brace.
	/// </summary>
	public override string getAsJSON()
	{
		string json = base.getAsJSON();
		json = json + "}";
		return json;
	}

	public override bool populate(ELMap aMap)
	{
		if(!base.populate(aMap))
		{
			return false;
		}
		
		return true;
	}
	
	public SCVGFeaturedItemProduct getMetaModel()
	{
		return (SCVGFeaturedItemProduct)getVGObject();
	}
	
	public override string getImagesPath(sc_kObjectOrientation pOrientation)
	{
		string resourcePath = SCUtil.getResourceFolderPath(getVGObject(), kGResourceType.kGResourceTypeZip);
		
		string imagePath = resourcePath + "1";
		
		// Image suffixes run from 1 to 3, and only the home type moves past 1. Stage two is tested
		// first so the higher stage wins. Example: with stage limits 5 and 10, 7 completed
		// achievements gives suffix 2 and 12 gives 3.
		if(getObjectType() == sc_kObjectType.sc_kObjectTypeHome) {
			int totalAchievementCompleted = SCGameState.sharedGameState().getQuestManager().getCompletedAchievementsCount();
			
			if(totalAchievementCompleted >= SCGameConstants.sharedGameConstants().getLimitAchievementCompleteStageTwo()) {
				imagePath = resourcePath + "3";
			} else if(totalAchievementCompleted >= SCGameConstants.sharedGameConstants().getLimitAchievementCompleteStageOne()) {
				imagePath = resourcePath + "2";
			}
		}
		
		return imagePath;
	}
}
