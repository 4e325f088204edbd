using UnityEngine;
/// <summary>
/// Builds the action or timer data for the selected tree's panel.
/// </summary>
public class SCTreeOperationController : MonoBehaviour
{
	
	/*
	 * A map containing all the data about what all operations are allowed.
	 */
	private ELMap returnable_;


	public ELMap getOperationItems()
	{
		// The selected object is cast to a tree, so it must be a tree or null.
		SCUITree selectedObject = (SCUITree) SCMainController.sharedMainController().selectedObject_;
		if (selectedObject == null){
			return null;
		}
		SCTrees model = (SCTrees)selectedObject.modelObject_;
		// Other states add nothing, so returnable_ keeps data from earlier calls.
		if (model.getState() == sc_kTreeState.sc_kTreeStateFullyGrown)
		{
			// //Code for user to see what all operations can be performed on the tree.
			populateFullyGrownItems();
		}
		else if(model.getState() == sc_kTreeState.sc_kTreeStateGrowing)
		{
			// Code for the tree which just been planted on the grid
			populateTimer();
		}
		else if(model.getState() == sc_kTreeState.sc_kTreeStateWithered)
		{
			// Tree is in withered state
			populateWitheredItems();
		}

		return returnable_;
	}

	/*
 * Populates the dictionary containing the operations that can be performed on the tree which is fully grown
 * This doesnt include the fruit count.
 */
	private void populateFullyGrownItems ()
	{
		// The map is reused across calls, so keys from earlier states stay unless they are
		// overwritten.
		if (returnable_ == null)
		{
			returnable_ = new ELMap();
		}
		
		ELMap inputs = new ELMap();

        // A fully grown tree offers only the collect action, shown with the basket image.
        inputs.setKeyValue ( Constants.KEY_COLLECT_ACTION, new ELString("Common/basket"));
		returnable_.setKeyValue("Inputs", inputs);
	}

	/*Method to create and populate the returnable and returnbale for timer class
	 */
	
	private void populateTimer ()
	{
		if (returnable_ == null)
		{
			returnable_ = new ELMap();
		}
		
		ELMap timerItems = new ELMap();
		
		// Expects the selected object to hold a tree model whose meta model is a tree product.
		SCTrees model = (SCTrees) SCMainController.sharedMainController().selectedObject_.modelObject_;
		SCVGTreeProduct vgModel = (SCVGTreeProduct) model.getMetaModel();
		long  harvestTime = model.getHarvestTime();
		long totalTime = vgModel.getGrowingTime();
		
		//can be used to identify the object for which timer is rendered
		timerItems.setKeyValue("Id", new ELString(vgModel.getKey()));
		
		//Values required for the progress bar to show original progress
		timerItems.setKeyValue("Start_Time", new ELInt((int) harvestTime));
		// Both times are cut to int. Values above int.MaxValue wrap around.
		timerItems.setKeyValue("Total_Time", new ELInt((int) totalTime));
		
	    timerItems.setKeyValue("Status_Text", new ELString(ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_GROW_INSTANTLY)));

		timerItems.setKeyValue("SpeedUp_Cost", new ELInt(vgModel.getSpeedupCost()));
		
		timerItems.setKeyValue("SpeedUp_Currency_Type", new ELInt((int) vgModel.getSpeedupCurrencyType()));

		returnable_.setKeyValue("Timer", timerItems);
	}
	
	/*
	 * Populates the dictionary containing the operations that can be performed on the tree which is in withered state
	 */
	
	private void populateWitheredItems ()
	{
		if (returnable_ == null)
		{
			returnable_ = new ELMap();
		}
		
		ELMap inputs = new ELMap();
		
		SCTrees treeModel = (SCTrees) SCMainController.sharedMainController().selectedObject_.modelObject_;
		
		// The withered operation's key is used both as the input key and to find its thumbnail
		// image.
		string witherKey = treeModel.getMetaModel().getWitheredOperation().getKey();
		string witherImage = SCUtil.getThumnailImagePath(witherKey);
		
		inputs.setKeyValue(witherKey, new ELString(witherImage));
		returnable_.setKeyValue("Inputs", inputs);
	}
}
