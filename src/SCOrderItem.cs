using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One cell in an order: the item image, the available and needed counts, and a tick when the item
/// is done.
/// </summary>
public class SCOrderItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	/*Use Case: One SCOrderItem is one cell element */

	/*Defines a box displaying order part, tick sign and countOfObject.*/

	public Image tickImg;			//hide tick by default, display tick, if conditions are full-filled.
	public Text orderItemCount;		// count/count_needed
	public Text availableCount;		//available COunt
	public Image orderItemImage;	//DisplayImage, which comes from Scriptable object.

	private string metaId_;

	/// <summary>
	/// Method called to make item visible or not.
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	public void setItemVisible(bool visible){

		transform.gameObject.SetActive(visible);
	}

	/// <summary>
	/// Method called to set count for a item.
	/// </summary>
	/// <param name="countAvailable">Count available.</param>
	/// <param name="countNeeded">Count needed.</param>
	public void setItemCount(string countAvailable, string countNeeded){
		string counttNeededStr = "/"+countNeeded;
		// Both counts must parse as integers, or this throws. The available count shows in red
		// while it is below the needed count.
		if (int.Parse (countNeeded) > int.Parse (countAvailable)) {
			availableCount.color = Color.red;
		} else {
			availableCount.color = orderItemCount.color;
		}
		availableCount.text = countAvailable;
		orderItemCount.text = counttNeededStr;
	}

	/// <summary>
	/// Method called to set image of a item.
	/// </summary>
	/// <param name="storeKey_">Store key.</param>
	public void setItemImage(string storeKey_){

		metaId_ = storeKey_;
		VGObject obj = VGObject.getObjectForKey (storeKey_);
		// The key must resolve to an object; a null object throws here.
		string spriteStr = VGLoadUtil.getResourcePath (obj, obj.getResourceCheckPath (1));
		orderItemImage.sprite = SCUtil.LoadSprite(spriteStr);
	}
		
	/// <summary>
	/// Method called to show tick image if item is complete.
	/// </summary>
	/// <param name="completed">If set to <c>true</c> completed.</param>
	public void setIsItemComplete(bool completed){

		tickImg.enabled = completed;
	}

	/// <summary>
	///  As we are pressing the down animate the scale of the item by 10%.
	///  Open the info bubble.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData){

		// The cell shrinks to 90% while held and shows the item's info box; releasing resets the
		// scale and hides the box.
		gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		SCControlLayer.sharedControlLayer(true).showInformationBox(metaId_, transform.position, kInformationView.kDescriptiveView, 1);
	}

	/// <summary>
	/// when sending event send back the scale to original.
	/// </summary>
	public void OnPointerUp(PointerEventData eventData){

		gameObject.transform.localScale = Vector3.one;
		SCControlLayer.sharedControlLayer(true).hideInformationBox ();
	}

}
