/*
 * Base popup: canBeRemoved reports the canRemove flag, removePopUp hides PopupGUI, and
 * PopupAnimation shows it at the controller's outer point, then tweens it to the inner point over
 * 0.3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;


public class SCBasePopUp : MonoBehaviour
{
	public GameObject PopupGUI;
	
	public void Initialize ()
	{
		canRemove = true;
	}

	public virtual bool init()
	{
		return true;
	}
	
	public bool canRemove = true;
	public virtual bool canBeRemoved()
	{
		return canRemove;
	}

	public virtual void removePopUp()
	{
		PopupGUI.SetActive(false);
	}

	public virtual void PopupAnimation()
	{
		PopupGUI.SetActive(true);
		
		PopupGUI.transform.position = SCMainController.sharedMainController().popupPositionOut.position;
		LeanTween.move(PopupGUI, SCMainController.sharedMainController().popupPositionIn.position, 0.3f);
	}
}
