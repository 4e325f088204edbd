
/*
 * Builds the "Inputs" map for the selected obstacle: one entry keyed by the obstacle's operations
 * key, with that key's thumbnail path as its value.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SCObstacleOperationController:ELObject
{
	private ELMap returnable_;
	
	/// <summary>
	/// The result map is created before the selection checks, so with no selection or no model the
	/// first call returns an empty map instead of null.
	/// </summary>
	private void populateInputOperations()
	{
		if(returnable_ == null)
		{
			returnable_ = new ELMap();
		}
		ELMap inputOperations = new ELMap();
		SCUIObject uiObject = (SCUIObject)SCMainController.sharedMainController(true).selectedObject_;
		if(uiObject == null)
		{
			return;
		}
		SCObject modelObj = uiObject.getobjectModel();
		if(modelObj == null )
		{
			return ;
		}
		string operationsKey = ((SCVGObstacleItem)modelObj.getVGObject()).getOperations().getKey();
		string imagePath = SCUtil.getThumnailImagePath(operationsKey);
		inputOperations.setKeyValue(operationsKey,new ELString(imagePath));
		returnable_.setKeyValue("Inputs",inputOperations);
		
	}
	
	public SCObstacleOperationController()
	{
		returnable_ = null;
	}
	
	public ELMap getOperationItems()
	{
		populateInputOperations();
		return returnable_;
	}
}
