/*
 * Shows one train order in the train orders popup: the item icon, a count, a selected frame, a
 * completed tick and an exclamation mark. It stores the order id and item key. Setting the id or
 * the completion state looks the order up in the train orders manager and passes it to the popup's
 * isDiplayRequired. A tap asks the popup to refresh for this order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SCTrainOrderItemMenuCell : MonoBehaviour, IPointerDownHandler
{
	public SCTrainOrdersPopUp popupRef;

	private string orderId_;

	public Text countLbl_;
	public Image itemIcon_;

	public Image exclaimationMark_;

	/// <summary>
	/// Set when the selection animation is requested. This class never clears it.
	/// </summary>
	private bool isAnimating;

	public Image orderSelectedItemBgFrame_;
	public GameObject orderCompleteTick_;
	private bool isOrderCompleted;

	private string metaKey_;

	void Start()
	{
	}

	void Update()
	{
	}

	public SCTrainOrderItemMenuCell(){
	}


	public SCTrainOrderItemMenuCell getInstance(SCTrainOrdersPopUp popup)
	{
		SCTrainOrderItemMenuCell ret = null;
		return ret;
	}		

	public void playAnimation(string animationSequenceName, float duration)
	{
	}

	public void completedAnimationSequenceNamed(string name) {
	}

	public void setIsOrderSelected(bool isSelected)
	{
		// The frame follows every call, but once isAnimating is set, the pageClicked request is
		// skipped.
		orderSelectedItemBgFrame_.enabled = isSelected;
		if (isAnimating)
			return;
		
		if (isSelected) {
			playAnimation ("pageClicked", 1.0f);
			isAnimating = true;
		}
	}

	public void updateImageForMetaKey(string key)
	{
		metaKey_ = key;
		// An empty key keeps the previous sprite.
		if (metaKey_ != "") {
			string imgPath = SCUtil.getThumnailImagePath (metaKey_);
			itemIcon_.sprite = Resources.Load<Sprite> (imgPath);
		}
	}

	public void setCount(int count)
	{
		string countStr = count.ToString ();
		countLbl_.text = countStr;
	}

	public void updateBgTexture(string path, bool isGrey)
	{
	}

	public void updateItemTexture(Sprite texture, bool isGrey = false)
	{
		
		// A null texture keeps the current sprite.
		if (texture != null) {			
			itemIcon_.sprite = texture;
		}
	}

	public void setIsOrderCompleted(bool completed)
	{
		isOrderCompleted = completed;
		orderCompleteTick_.SetActive(completed);
		// Unlike setOrderId, this rechecks with the id already stored, so it should follow
		// setOrderId for the popup to be notified.
		if (orderId_ != "") {
			SCTrainOrderModel trainorderModel = SCGameState.sharedGameState (true).getTrainOrdersManager ().getTrainOrderForId (orderId_);
			if (trainorderModel != null && popupRef != null) {
				popupRef.isDiplayRequired(trainorderModel);
			}
		}
	}

	public bool getIsOrderCompleted()
	{
		return isOrderCompleted;
	}

	public void setOrderTitle(string title)
	{
	}

	public void setOrderId(string val)
	{
		orderId_ = val;
		if (orderId_ != "") {
			SCTrainOrderModel trainorderModel = SCGameState.sharedGameState (true).getTrainOrdersManager ().getTrainOrderForId (orderId_);
			if (trainorderModel != null && popupRef != null) {
				popupRef.isDiplayRequired(trainorderModel);
			}
		}
	}

	public void setMenuItemVisible(bool visible)
	{
		gameObject.SetActive (visible);
	}
		
	public void displayExclaimationMark(bool flag)
	{
		exclaimationMark_.enabled = flag;
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		// The popupRef test also fails for a destroyed popup object. The tap sound plays even when
		// nothing is refreshed.
		if (popupRef && orderId_ != "") {
			popupRef.refreshViewForOrderId (orderId_);		
		}
		SoundManager.sharedSoundManager (true).playButtonTapMusic ();
	}
		
}
