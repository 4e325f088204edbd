using UnityEngine;

/// <summary>
/// Holds the list of help items.
/// </summary>
public class SCAskHelpManager : MonoBehaviour
{
	private ELArray helpsArray_;
	

	/*
	 * This string would be populate during fail case
	 * because of network or server.
	 */
	private string message_;
	/*
	 * Position of the bubble.
	 */
	private Vector2 position_;

	private bool loadFromServer(ELArray helpArray)
	{
        return true;
	}

	private void addObject(SCHelpModel helpModel)
	{
		// The list is created on the first add. Duplicates are not checked.
		if (helpsArray_ == null)
		{
			helpsArray_ = new ELArray();
		}
		helpsArray_.addValue(helpModel);
	}

	private void releaseHelpItems(){
        
	}

	private void removeObject(SCHelpModel helpModel)
	{
		// A missing or empty list is left alone.
		if (helpsArray_ == null || helpsArray_.count() == 0)
		{
			return;
		}
		
		// Stays -1 when no item matches, so nothing is deleted.
		int i = -1;
		
		for (int j = helpsArray_.count(), index = 0; index < j; index++)
		{
			SCHelpModel model = (SCHelpModel) helpsArray_.getValueAtIndex(index);
			if (model == helpModel)
			{
				i = index;
				break;
			}
		}
		
		if (i >= 0)
		{
			helpsArray_.deleteValueAtIndex(i);
		}
	}
	
	/*
	 * Method to get the help items.
	 */
	private ELArray getHelpItems()
	{
		return helpsArray_;
	}

	private void updateHandlerQueue(SCAskHelpHandler handler)
	{
        
	}

	private void startRequestPostMechanism()
	{
		
	}

	private void showErrorMessage(float dt)
	{
        
	}

	private void askHelpSuccessCallback(SCAskHelpHandler handler, ELMap response, string status, int tag)
	{
		
	}

	private void waitAndWatchForGamePostStatus(float dt)
	{
        
	}
	
	private void gameStatePostSuccess()
	{

	}
}
