/*
 * Runs a pop-up for selling a stored item for coins, where the player picks a quantity with plus
 * and minus buttons and confirms. getInstance, which needs instance_ from Awake, stores the item
 * key and delegate, fills the labels through renderUI and shows the pop-up. Count and price move
 * together by DEFAULT_SELL_PRICE per unit, bounded by 1 and the stored count, and
 * updateCountButtons keeps buttons and labels in step. On confirm, silo items pass through
 * SCResourceChecker first. The sale then consumes the items, adds the coins, logs the exchange,
 * notifies the delegate once and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class SCItemSaleLayer : SCLayer
{
	public static SCItemSaleLayer instance_;
	void Awake()
	{
		if (instance_ == null) 
		{
			instance_ = this;
		}

	}
	private string itemKey_;
	private int currentCount_;
	/// <summary>
	/// Kept equal to currentCount_ times DEFAULT_SELL_PRICE by stepping both together.
	/// </summary>
	private int currentPrice_;
	private int incrementCount_;

	private Vector2 pointInLayer_;

	/// <summary>
	/// Upper bound for the count, set from the stored quantity in renderUI.
	/// </summary>
	private int MAX_NUMBER_OF_ITEM;
	private int DEFAULT_SELL_PRICE;
	private long touchStartTime_;
	private sc_kObjectType itemType_;
	private kGStorageType storageType_;

	[SerializeField]private GameObject bgNode_;
	[SerializeField]private Image btnSell_;
	[SerializeField]private Image spProduct_;
	[SerializeField]private Text lblTitle_;
	[SerializeField]private Text lblPrice_;
	[SerializeField]private Image spCurrency_;
	[SerializeField]private Image spArrowLeft_;
	[SerializeField]private Image spArrowRight_;
	[SerializeField]private Text lblBtnSell_;
	[SerializeField]private Text lblQuantity_;

	[SerializeField] private Button btnDecreaseCount_;
	[SerializeField] private Button btnIncreaseCount_;

	[SerializeField] private GameObject adjustCountPriceMenu_;                     
	private bool isTouchDownOnMenuItem = false;
	private SCItemSaleDelegate delegate_;

	#region Copoment cycle methods
	bool init()
	{
		return true;
	}
	#endregion


	public static SCItemSaleLayer getInstance(SCItemSaleDelegate delegate_, string pItemKey)
	{
		instance_.itemKey_ = pItemKey;
		instance_.delegate_ = delegate_;
		instance_.renderUI ();
		SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(instance_);
		return instance_;
	}
	public void increaseItemCountPressed()
	{
		currentCount_ ++;
		currentPrice_ += DEFAULT_SELL_PRICE;
		updateCountButtons();
	}
	public void decreaseItemCountPressed()
	{
		currentCount_ --;
		currentPrice_ -= DEFAULT_SELL_PRICE;
		updateCountButtons();
	}
	/// <summary>
	/// Repeat steps for a held button: increase stops at MAX_NUMBER_OF_ITEM, decrease stops at 1,
	/// and both stop once the touch flag is cleared.
	/// </summary>
	private void longPressedIncreaseItemCountButton(float dt)
	{
		if(!isTouchDownOnMenuItem || currentCount_ == MAX_NUMBER_OF_ITEM)
		{
			this.unscheduleCountSelectors();
			return;
		}
		this.increaseItemCountPressed();
	}
	private void longPressedDecreaseItemCountButton(float dt)
	{
		if(!isTouchDownOnMenuItem || currentCount_ == 1)
		{
			this.unscheduleCountSelectors();
			return;
		}
		this.decreaseItemCountPressed();
	}

	/// <summary>
	/// The tap sound plays only when a count button acted; any other button clears the touch flag
	/// and returns.
	/// </summary>
	public void menuTouchBegan(Button selectedItem)
	{
		isTouchDownOnMenuItem = true;
		if (selectedItem == btnIncreaseCount_ && btnIncreaseCount_.interactable)
		{
			increaseItemCountPressed();
		}
		else if (selectedItem == btnDecreaseCount_ && btnDecreaseCount_.enabled)
		{
			decreaseItemCountPressed();
		}
		else
		{
			isTouchDownOnMenuItem = false;
			return;
		}
		 
		SoundManager.sharedSoundManager(true).playButtonTapMusic();
	}
	public void unscheduleCountSelectors()
	{
	}
	void menuTouchEnded()
	{
		
	}
	public void renderUI()
	{
		lblBtnSell_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TEXT_SELL);

		// With an empty key nothing is loaded and the labels keep their previous values.
		if (itemKey_.CompareTo("") != 0)
		{
			int count_ = SCCentralStorageWrapper.sharedStorageWrapper(true).getCountForKey(itemKey_);
			MAX_NUMBER_OF_ITEM = count_;
			// Starts at half the stock rounded down, but at least 1: 7 in stock starts at 3, and 1
			// in stock starts at 1.
			currentCount_ = (int)Mathf.Floor(count_/2);
			if (currentCount_ <= 0) 
			{
				currentCount_ = 1;
			}
			string temp = "x" + currentCount_;
			lblQuantity_.text = temp;
			SCVGStorageOperationProduct product_ = (SCVGStorageOperationProduct)VGObject.getObjectForKey(itemKey_);

			storageType_ = product_.getStorageType ();
			DEFAULT_SELL_PRICE = product_.getDefaultSellPrice ();

			temp = product_.getName ();
			lblTitle_.text = temp;
			// With a sell price of 10 and a count of 3, the price label shows 30.
			currentPrice_ = currentCount_ * DEFAULT_SELL_PRICE;
			temp = currentPrice_.ToString ();
			lblPrice_.text = temp;

			string path = SCUtil.getThumnailImagePath(itemKey_);
			spProduct_.sprite =SCUtil.LoadSprite(path); 
			updateCountButtons();
		}
	}
	private void updateCountButtons()
	{
		btnIncreaseCount_.interactable = true;
		btnDecreaseCount_.interactable = true;

		if (currentCount_ == MAX_NUMBER_OF_ITEM)
		{
			btnIncreaseCount_.interactable = false;
		}

		// Clamps a count of 1 or less to 1 and resets the price to one unit's worth, keeping the
		// price tied to the count.
		if (currentCount_ <= 1) 
		{
			currentCount_ = 1;
			currentPrice_ = DEFAULT_SELL_PRICE;
			btnDecreaseCount_.interactable = false;
		}
		updatePanelLabels();
	}
	void updatePanelLabels()
	{
		string pString;

		pString ="x"+currentCount_;
		lblQuantity_.text =  pString;
		lblPrice_.text = currentPrice_.ToString();
	}
	public void proceedToSaleAction()
	{
		// The coin effect starts at pointInLayer_, which confirmSalePressed sets from bgNode_
		// before this runs.
		SCBezierEffectControlLayer  effect= (SCBezierEffectControlLayer)new GameObject().AddComponent(typeof(SCBezierEffectControlLayer));

		effect.createBezierStars (pointInLayer_,currentPrice_ , kBezierEffectType.kBezierEffectTypeCoin, "Common/coin_icon", 0f);

		// Posting is paused while the items are consumed and the coins are added, then resumed.
		SCGameState.sharedGameState(true).stopPosting();
		SCCentralStorageWrapper.sharedStorageWrapper(true).consumeItemForKey(itemKey_,currentCount_);
		SCGameState.sharedGameState(true).getUser().updateCoins(kGArithmaticOperationType.kGArithmaticAdd, currentPrice_);

		if (Constants.IsAndroidDevice())
		{
			// The exchange is logged as the item name with a negative count and coins with the
			// positive price; it goes to GameOfWhales only on Android and to CustomLogs on every
			// platform.
			GameOfWhales.Converting(new Dictionary<string, long> {
				{ VGObject.getObjectForKey(itemKey_).getName(), -currentCount_},
				{ kGPremiumItemType.kItemCoin.ToString(), currentPrice_}
			}, "itemSalePopUp");
		}

		CustomLogs.instance.logEvent(new Dictionary<string, long> {
				{ VGObject.getObjectForKey(itemKey_).getName(), -currentCount_},
				{ kGPremiumItemType.kItemCoin.ToString(), currentPrice_}
		}, "itemSalePopUp");

		SCGameState.sharedGameState(true).resumePosting();
		updatePanelLabels();
		// The delegate is called once and then dropped.
		if (delegate_ != null)
		{
			delegate_.onSellButtonPressed();
			delegate_ = null;
		}
		SCStoragePopUp.Instance.scroller.ReloadData (); 
		removePopUp();
	}

	public void confirmSalePressed()
	{
		bool isValidated = true;
		//get the point from node
		pointInLayer_ = bgNode_.transform.position;

		// Only silo items are checked; when the check fails, resourceNeededCallback can still run
		// the sale later if it is given true.
		if( storageType_ == kGStorageType.kStorageSilo)
		{
			SCResourceChecker resourceChecker = new SCResourceChecker(this);

			SCMainController.sharedMainController(true).showResourceNeedOnCollide = true;
			string message =ELLocaleManager.EL_LOCAL_VALUE_CHAR("MESSAGE_SELL_LAST_CROP");
			isValidated = resourceChecker.checkResourcesAvailablity(itemKey_,currentCount_,message);
		}
		if( isValidated )
		{
			proceedToSaleAction ();
		}
	}

	public void removePopUp()
	{
		SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
	}

	public override void resourceNeededCallback(bool result, int gemUsed)
	{
		if(result)
		{
			proceedToSaleAction();
		}
	}
}
