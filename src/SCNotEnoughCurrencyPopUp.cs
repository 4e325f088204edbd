/*
 * Fills a not-enough-currency popup from an SCResourceNeededInfo and plays the missing-items
 * sound. The buy button closes the popup and opens the coin or gem purchase section according to
 * the stored buy type. The close button also puts a dragged object back into dragging mode.
 */
using UnityEngine;
using UnityEngine.UI;
public class SCNotEnoughCurrencyPopUp: SCBasePopUp
{
    public static SCNotEnoughCurrencyPopUp Instance;
    int touchCount;
    bool inAppItemTouched_;
    string bundleIdentifier;
	[SerializeField]
	private Text descLabel;
	[SerializeField]
	private Text buttonLabel;
	[SerializeField]
	private Text titleLabel;
	kGPremiumItemType buyType_ = kGPremiumItemType.kItemGem;
	
	void Awake () {
		
		// The first instance to wake is kept; later ones leave Instance unchanged.
		if(Instance==null)
		{
			Instance = this;
		}
		
	}
	
	/// <summary>
	/// Relies on Awake having set Instance; it fills all three labels and the buy type before
	/// returning it.
	/// </summary>
	public static SCNotEnoughCurrencyPopUp getInstance (SCResourceNeededInfo info)
	{
		
		Instance.titleLabel.text = info.getTitleText();
		Instance.buttonLabel.text = info.getButtonText();
		Instance.descLabel.text = info.getMessageText();
		Instance.buyType_ = info.getBuyType();
		SoundManager.sharedSoundManager(true).playOrderItemsMissingEffect();
		return Instance;
	}
	
	public void buyMoreButtonPressed()
	{
		SoundManager.sharedSoundManager (true).playButtonTapMusic ();
		SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
		
		// Buy types other than coin and gem only close the popup.
		if(buyType_==kGPremiumItemType.kItemCoin)
		{
			SCInAppPopUp.instance_.Coins_InappsClicked();
		}else if(buyType_==kGPremiumItemType.kItemGem)
		{
			SCInAppPopUp.instance_.Gems_InappsClicked();
		}
		
	}
	
	public void crossButtonPressed()
	{
		SoundManager.sharedSoundManager (true).playButtonTapMusic ();
        SCGameState.sharedGameState (true).getPopUpManager().removeCurrentPopUp();
		// if popup is invoked while dragging the object do the cleanup
        SCMainController controller = SCMainController.sharedMainController (true);
		if (controller != null && controller.proposedObject_ != null) {
			// Puts the proposed object back to highlighted and resumes dragging at its grid
			// location and current world position.
			controller.proposedObject_.setObjectTouchState (sc_kObjectTouchState.sc_kObjectTouchStateHighlighted);
            controller.isObjectDraggingMode(controller.proposedObject_.getObjectLocation(), controller.proposedObject_.transform.position);
		}
	}



}
