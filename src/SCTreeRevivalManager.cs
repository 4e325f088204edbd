/*
 * Tracks tree revival help requests: builds models from server request maps, finds a tree's UI
 * object by its client id, and asks for a delta and handler only while the game state allows data
 * posting.
 */
using UnityEngine;
public class SCTreeRevivalManager
{
	private helpRequestTag currentTag_;
	
	private bool deltaPreperationInProgress_;

	private SCTreeRevival currentTreeModel_;

	/*
 * Method to load from server help requests data.
 */
	public bool loadFromServer(ELArray helpArray)
	{
		
		// Every entry must be an ELMap, or the cast throws.
		for (int i = helpArray.count(), j = 0; j < i; j++)
		{
			ELMap m = (ELMap)helpArray.getValueAtIndex(j);
			SCTreeRevival th = new SCTreeRevival();
			th.populate(m);
		}
		return true;
	}

	public SCTreeRevival getRevivalModelByCID(string cid)
	{
		return null;
	}

	/*
	 * Method to find an ui object by it's cliend id.
	 */
	private SCUITree getTreeByCID(string cid)
	{
		SCUITree rTree = null;
		
		// Returns null when the current farm has no tree array or no tree matches.
		ELArray treesArray = SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getTreesR();
		if (treesArray == null){
			return null;
		}
		int count = treesArray.count();
		for (int i = 0; i < count; i++)
		{
			SCTrees treeModel = (SCTrees)treesArray.getValueAtIndex(i);
			// String == compares values, so an equal client id in a different string instance
			// still matches; the first match wins.
			if (treeModel.getClientId() == cid)
			{
				// The UI object is looked up on the grid by the model's location.
				rTree = (SCUITree) SCMainController.sharedMainController().getGridController().getUIObjectAtModelPoint(treeModel.getLocation());
				break;
			}
		}
		return rTree;
	}

#region populatetree
	private void displayHelpNotificationICons()
	{

	}

	private bool askForHelpForTree(SCTrees model)
	{
		return true;
	}
	
	public void reviveNeighborTree(SCTrees model)
	{
	}
	
	private bool removeHelpRequiredTree (SCTrees model, bool sendGift){
		return false;
	}
	
	public SCTreeRevival getTreeRevivalModelByTreeObject(SCTrees treeModel){
		return null;
	}
#endregion populatetree

	private void handleServerUpdates(ELArray updates)
	{
	}


	
	private void prepareDeltaAndGenrateHandler()
	{
	}

	private void waitAndWatchGamePostStatus(float dt)
	{
		// The same gate as checkAndCreateHandler: anything but CantPost allows preparing the
		// delta.
		if (SCGameState.sharedGameState().getPostDataStatus() != sc_kPostDataStatus.sc_kPostDataStatusCantPost)
		{
			prepareDeltaAndGenrateHandler();
		}
	}
	
	/*
	 * Method to check if post done, create a new handler and add it to the queue
	 * if can post.
	 */
	private void checkAndCreateHandler()
	{
		if (SCGameState.sharedGameState().getPostDataStatus() == sc_kPostDataStatus.sc_kPostDataStatusCantPost)
		{
			return;
		}
		
		prepareDeltaAndGenrateHandler();
	}

	private void askHelpSuccessCallback(SCAskHelpHandler handler, ELMap response, sc_kHelpRequestErrorCode status, int tag)
	{
	}
}
