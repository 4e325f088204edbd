using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the state of one ask-for-help request. Its sending and failure paths are empty.
/// </summary>
public class SCAskHelpHandler : MonoBehaviour
{
	private SCAskHelpManager delegate_;

	private int helpRetryCount_;
	
	/*
	 * It contains the help request to be sent to server for
	 * updating the help request status.
	 */
	private ELMap helpPostData_;
	
	/*
	 * It contains the reference to the request during an ask for help.
	 */
	private VGRequestHandler helpRequestHandler_;
	
	private helpRequestTag requestTag_;
	
	/*
	 * It contains the flag to indicate if device time has changed
	 */
	private bool deviceTimeChanged_;

	private ELDialogView dialogAlert_;

	private Vector2 position_;

	/// <summary>
	/// The tag identifies which kind of help request this handler carries.
	/// </summary>
	private SCAskHelpHandler(helpRequestTag tag)
	{
		helpRetryCount_ = 0;
		helpPostData_ = null;
		helpRequestHandler_ = null;
		requestTag_ = tag;
		delegate_ = null;
		deviceTimeChanged_ = false;
		dialogAlert_ = null;
	}

	/// <summary>
	/// Builds a handler with no request tag.
	/// </summary>
	private SCAskHelpHandler()
	{
		helpRetryCount_ = 0;
		helpPostData_ = null;
		helpRequestHandler_ = null;
		requestTag_ = helpRequestTag.helpRequestTagNone;
		delegate_ = null;
		deviceTimeChanged_ = false;
		dialogAlert_ = null;
	}
	
	private void sendRequestToServer()
	{
	}
	
	private void setDelegate(SCAskHelpManager __delegate)
	{
		delegate_ = __delegate;
	}

	/*
	 * delegate gets notified on successful request.
	 */
	private void vgRequestSucess(VGRequestHandler aRequestHandler)
	{
		aRequestHandler.getTag();
		// Success resets the retry counter, so the next failure starts counting again from zero.
		helpRetryCount_ = 0;		
	}

	/*
	 * delegate gets notified on failure request.
	 */
	private void vgRequestFailed(VGRequestHandler aRequestHandler, string astatusCode)
	{

	}
	
	private bool prepareDeltaToPostWR(ELMap dataToPost, bool shouldAddDelta)
	{
		return true;
	}
	
	/*
	 * Method to merge two maps.
	 */
	private ELMap mergeTwoMaps(ELMap primaryMap, ELMap secondaryMap)
	{
		// An empty or missing secondary map returns the primary map unchanged, which may be null.
		if (secondaryMap == null || secondaryMap.count() == 0)
		{
			return primaryMap;
		}
		if (primaryMap == null)
		{
			primaryMap = new ELMap();
		}
		
		ELArray keysArray = secondaryMap.getAllKeysN();
		// Keys from the secondary map overwrite matching primary keys. Null values are skipped and
		// keep the primary's entry. The primary map is changed in place.
		for (int i=0, noOfKeys = keysArray.count(); i<noOfKeys; i++)
		{
			string key = keysArray.getStringValueAtIndex(i);
			ELObject valueObject = secondaryMap.getValueForKey(key);
			if (valueObject != null)
			{
				primaryMap.setKeyValue(key, valueObject);
			}
		}
		return primaryMap;
	}
	private Vector2 getPosition()
	{
		return position_;
	}
	
	private void setPosition(Vector2 position)
	{
		position_ = position;
	}
	
	private void showErrorDialog()
	{
        
	}


	private void clickButtonAtIndex(int buttonIndex, ELDialogView pSenderObject)
	{
        
	}
}
