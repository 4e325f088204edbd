/*
 * Sets up a tree help notification by showing or hiding its image parts and setting the helper's
 * name according to the help type.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCTreeRevivalNotifier : MonoBehaviour
{

	private Image helped_;
	
	private Image needHelp_;
	
	private GameObject helperNode_;
	
	private Image helpNeeded_;
	
	private Image helperImage_;
	
	private Image messageIcon_;
	
	private Text helperName_;
	
	private int profilePictureTag_;

	/*
	 * Init method.
	 */
	private SCTreeRevivalNotifier getInstance (string helperName, string fbId, string treeId, sc_kHelpType helpType)
	{
		SCTreeRevivalNotifier me = this;
		
		// Help-required shows only the need-help image. Every other type hides the message icon
		// and need-help image and shows the name, but Received then shows the message icon again
		// and hides the helped image.
		if (helpType == sc_kHelpType.sc_kHelpTypeHelpRequired){

			me.helperNode_.gameObject.SetActive(false);
			me.needHelp_.gameObject.SetActive(true);
		}
		else {
		
			me.messageIcon_.gameObject.SetActive(false);
			me.needHelp_.gameObject.SetActive(false);
	
			me.helperName_.text = helperName;
			if (helpType == sc_kHelpType.sc_kHelpTypeReceived)
			{
				me.helped_.gameObject.SetActive(false);
				me.messageIcon_.gameObject.SetActive(true);
			}
		}
		
		return me;
	}

	private void setHelperFacebookImage (string facebookId, string treeId)
	{
	}
	
	private void updateImageTextureForId(string uid , string tag , Texture texture){


	}

	private void setPositionByGridPoint(GridPoint coordinates)
	{
	}

	private void updateHelpNotifiaction(string  helperName,
		string  fbId,
		string  treeId,
		sc_kHelpType helpStatus, 
		sc_kGameMode gameMode)
	{
	}
	
}
