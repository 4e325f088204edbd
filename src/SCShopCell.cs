/*
 * Shows one shop product in a scrolling list cell and records whether the player may buy it. The
 * list calls updateCell for each product. updateCell fills in the name, the price and the image,
 * and starts an offer countdown when an old price is set. It then passes pets to
 * managePetDisplaySetting and every product to manageLevelUpSettings, which decides locking,
 * limits, inventory and the badges. Update ticks the countdown each frame while an offer is
 * active. Callers read the result through isPurchasable and getSepecialDecorationFlag.
 */
using UnityEngine;
using System;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
public class SCShopCell : EnhancedScrollerCellView {

	/// <summary>
	/// Only the first cell to wake is stored here. Later cells leave it unchanged.
	/// </summary>
	public static SCShopCell Instance;

	[SerializeField] private Image ticket1Icon_; 
	[SerializeField] private Image ticket2Icon_; 
	[SerializeField] private Image ticket3Icon_; 
	[SerializeField] private Image ticket4Icon_; 
	[SerializeField] private Text ticket1Count_;
	[SerializeField] private Text ticket2Count_;
	[SerializeField] private Text ticket3Count_;
	[SerializeField] private Text ticket4Count_;
	[SerializeField]  private Text itemNameLabel;
	[SerializeField]  private Text itemDescLabel;
	[SerializeField]  private Text itemPriceLabel;
	[SerializeField]  private Image itemPriceImage;
	public  Image itemImage;
	[SerializeField] private Text newLabel;
	[SerializeField] private Image lockIcon;
	[SerializeField] private Image dropArrow;
	[SerializeField] private Image itemPriceBgBar;
	[SerializeField] private Text itemCountLabel;
	[SerializeField] private Image itemCountLabelBG;
	[SerializeField] private Text inventoryTextLabel;
	[SerializeField] private Text inventoryCountLabel;
	[SerializeField] private Image itemImgBackground;
	[SerializeField] private Image newImg;
	[SerializeField] private Image glowImg;

	[SerializeField] private Image bubbleIcon;
	[SerializeField] private Text bubbleLabel;
	
	[SerializeField] private Image RedLine;

	/// <summary>
	/// Set by manageLevelUpSettings. When updateCell gets a null product this is not reset, so it
	/// keeps the value from the previous product.
	/// </summary>
	private bool isPurchasable_ = false;
	private bool isSpecialDecoration_ = false;
	private SCVGGridProduct currentShopItem = null;
	
	[SerializeField] private Text OldPriceLabel;
	[SerializeField] private Text LeftTimeLabel;
	[SerializeField] private Text NewTag;
	/// <summary>
	/// UTC end of the current offer. Update compares it against DateTime.UtcNow.
	/// </summary>
	private DateTime OfferFinishedTime;
    private float OfferTimeLeft = 0f;
    private bool offerActivated = false;
	public SCVGGridProduct currentItem = null;

	void Awake () {
		if (Instance == null)
			Instance = this;
	}
	void Update () {
		// Runs only while an offer set up by updateCell is active.
		if (offerActivated) {
			DateTime now = DateTime.UtcNow;
            TimeSpan remainingTime = OfferFinishedTime.Subtract(now);
            // Turns the remaining span into whole seconds and drops milliseconds. For example, 1
            // day 2 h 3 min 4 s gives 86400 + 7200 + 180 + 4 = 93784. Once the end time has
            // passed, every component is negative, so the sum is zero or less.
            OfferTimeLeft = remainingTime.Days*24*60*60+remainingTime.Hours*60*60 + remainingTime.Minutes*60 + remainingTime.Seconds ;
            if (OfferTimeLeft > 0f)
            {
				LeftTimeLabel.text = SCUtil.getDigitalFormattedTime((long)OfferTimeLeft);
                OfferTimeLeft -= Time.deltaTime;
            }
            else
            {
				// The offer has expired. This stops the countdown, hides the strike line and the
				// offer indicator, and reapplies the language stored in PlayerPrefs (default -1).
				offerActivated = false;
                                    RedLine.gameObject.SetActive(false);
                                      SCUtil.changeCurrentLanguageWith(  (kVGLangugaeCode)PlayerPrefs.GetInt("currentLangCode",-1) );
				SCControlLayer.sharedControlLayer().OfferIndicator.gameObject.SetActive(false);
            }
		}
	}

	public SCShopCell getInstance() {
		updateCellOnCreat();
		return Instance;
	}

	private void updateCellOnCreat () {

	}

	/// <summary>
	/// Rebinds a recycled cell to shopItem. isUpdated is passed on to manageLevelUpSettings and
	/// controls whether the new and bubble badges may appear.
	/// </summary>
	public void updateCell(SCVGGridProduct shopItem, bool isUpdated) {

		// Clears any offer state left from the product this cell showed before, because cells are
		// reused.
		offerActivated =  false;

		RedLine.gameObject.SetActive(false);
		
		currentItem = shopItem;
		// clear existing data
		ticket1Icon_.enabled = false;
		ticket2Icon_.enabled = false;
		ticket3Icon_.enabled = false;
		ticket4Icon_.enabled = false;
		ticket1Count_.enabled = false;
		ticket2Count_.enabled = false;
		ticket3Count_.enabled = false;
		ticket4Count_.enabled = false;

		if(shopItem != null) {
			// Only sc_kObjectTypeSpecialDecoration sets the flag that getSepecialDecorationFlag
			// returns.
			if (shopItem.getType() ==  sc_kObjectType.sc_kObjectTypeSpecialDecoration) {
				isSpecialDecoration_ = true;
			} else {
				isSpecialDecoration_ = false;
			}

			string itemKey = shopItem.getKey();
			
			itemNameLabel.text = shopItem.getName();
			itemDescLabel.text = shopItem.getDescription();

			// init display of price  
			kGPremiumItemType currencyType = SCUtil.getBuyCurrencyType(shopItem);
			// The base price comes from the buy bucket for the currency that SCUtil picks for this
			// product.
			int priceCost = shopItem.getBuyBucketForCurrency((int)currencyType).getValue();
			int usedCount = SCLevelManager.sharedSCLevelManager().getStoreItemUsedCountForItemAndLevel(itemKey, (int)shopItem.getType());

			if(VGGameConfig.sharedInstance().isGreenAcresReskin())
			{
				// Under the reskin config, this asks for the cost of the next purchase, usedCount
				// + 1. With 2 already used, it prices the 3rd. The result replaces the base price
				// only when it is positive.
				int incrementalCost = SCUtil.getIncrementalCostForItem(itemKey, (usedCount+1), currencyType);
				if(incrementalCost > 0)
				{
					priceCost = incrementalCost;
				}
			}
			itemPriceLabel.text = priceCost.ToString();


			//For show old price
			if(shopItem.GetOldPrice() != 0)
			{
// A nonzero old price marks an offer. It shows the old price with the red line and starts the
// countdown that Update runs.
OldPriceLabel.text = shopItem.GetOldPrice().ToString();
itemPriceLabel.text = priceCost.ToString();
RedLine.gameObject.SetActive(true);
OfferFinishedTime = shopItem.GetOfferTimeLeft();
offerActivated = true;
NewTag.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NEW_TAG");
			}

			// The small currency icon follows the currency type: gem for kItemGem, coin for
			// anything else.
			if(currencyType == kGPremiumItemType.kItemGem) {
				itemPriceImage.sprite =  SCUtil.LoadSprite("Common/gem_icon_small");
			} else {
				itemPriceImage.sprite =  SCUtil.LoadSprite("Common/coin_icon_small");
			}
			string itemResPath = VGLoadUtil.getResourcePath(shopItem, shopItem.getResourceCheckPath(1));
			itemImage.sprite =  SCUtil.LoadSprite(itemResPath);
			
			currentShopItem = shopItem;

			SCGameState.sharedGameState().getInventoryManager().getInventoryCountForItem(itemKey);
			
			// Pets also show up to four cost slots, filled in by managePetDisplaySetting.
			if ((shopItem != null) && (shopItem.getType() == sc_kObjectType.sc_kObjectTypePets)) {
				managePetDisplaySetting(shopItem);
			}
			
			manageLevelUpSettings(shopItem, isUpdated);

		} else {
			currentShopItem = null;
		}

	}

	/// <summary>
	/// Resets the lock, limit, inventory and badge widgets, then sets them for the player's level.
	/// It also sets isPurchasable_, which starts out true.
	/// </summary>
	private void manageLevelUpSettings(SCVGGridProduct shopItem, bool isUpdated) {
		
		if(shopItem == null) {
			return;
		}
		
		// clear variables first
		newLabel.text = ELLocaleManager.EL_LOCAL_VALUE("NEW_TEXT");

		
		
		isPurchasable_ = true;
		lockIcon.enabled = false;
		dropArrow.enabled = true;
		// Pets hide the price bar.
		itemPriceBgBar.gameObject.SetActive(shopItem.getType() != sc_kObjectType.sc_kObjectTypePets);
		
		// set item image color
		itemCountLabel.enabled = false;
		itemCountLabelBG.enabled = false;
		
		inventoryTextLabel.enabled = false;
		inventoryCountLabel.enabled = false;
		itemImage.color = new Color ( 1.0f , 1.0f, 1.0f, 1.0f);
		itemImage.color = Color.white;
		
		string itemKey = shopItem.getKey();
		
		SCLevelManager levelManager = SCLevelManager.sharedSCLevelManager();
		int userLevel = SCGameState.sharedGameState().getUser().getLevel();
		int availableCount = 0;
		int inventoryCount = SCGameState.sharedGameState().getInventoryManager().getInventoryCountForItem(itemKey);
		
		// The product counts as available when the player already owns some or has reached its
		// visible level.
		if (inventoryCount > 0 || shopItem.getVisibleFromLevel() <= userLevel) {
			availableCount = levelManager.getStoreItemCountForItemAndLevel(itemKey, userLevel, "storeItems");
			itemImage.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			
			// Owned items show their inventory count in place of the price bar.
			if(inventoryCount > 0 )	{
				itemPriceBgBar.gameObject.SetActive(false);
				string inventoryStr = inventoryCount.ToString();
				inventoryTextLabel.text = ELLocaleManager.EL_LOCAL_VALUE("SLIDE_SHOP_INVENTORY_LABEL");
				inventoryTextLabel.enabled = true;
				inventoryCountLabel.text = inventoryStr;
				inventoryCountLabel.enabled = true;
			} else {
				// Decorations, trees and special decorations have no per-level purchase limit, so
				// no used/available counter is shown for them.
				bool isDecorationItem  =  ((shopItem.getType() == sc_kObjectType.sc_kObjectTypeDecoration) || (shopItem.getType() == sc_kObjectType.sc_kObjectTypeTree) || (shopItem.getType() == sc_kObjectType.sc_kObjectTypeSpecialDecoration));
				
				
				if (!isDecorationItem) {
					
					// check whether player can buy or not
					int usedCount =  levelManager.getStoreItemUsedCountForItemAndLevel(itemKey, (int)shopItem.getType());
					
					// Shows used against allowed for this level, for example "3/5". At "5/5" the
					// check below makes the item unpurchasable and hides the drop arrow.
					string itemCountStr = usedCount.ToString() +  "/" + availableCount.ToString();
					itemCountLabel.text = itemCountStr;
					itemCountLabel.enabled = true;
					itemCountLabelBG.enabled = true;
					
					if (usedCount >= availableCount) {
						isPurchasable_ = false;
						dropArrow.enabled = false;
					}
				}
			}
			
			
		} else {
			// Reached only when nothing is owned and the visible level is above the player's
			// level. The item is locked, dimmed to half alpha and labelled with its unlock level.
			int visibleLevel = shopItem.getVisibleFromLevel();
			
			if (userLevel < visibleLevel) {
				isPurchasable_ = false;
				dropArrow.enabled = false;
				lockIcon.enabled = true;
				itemImage.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
				itemDescLabel.text = ELLocaleManager.EL_LOCAL_VALUE("UNLOCK_AT_LEVEL") + " " + visibleLevel;
			}
		}
		
		// The badges are hidden by default. They appear only for a purchasable item in an update
		// pass.
		newImg.enabled = false;
		glowImg.enabled = false;
		
		bubbleIcon.enabled = false;
		
		newLabel.enabled = false;
		bubbleLabel.enabled = false;
		
		if (isPurchasable_ && isUpdated) {
			int fromUserLevel = SCLevelController.sharedSCLevelController().getFromUserLevel();
			
			// The new badge and glow depend on whether the item became new between fromUserLevel
			// and the current level.
			if (levelManager.isItemNewForLevel(itemKey, userLevel, fromUserLevel)) {
				newImg.enabled = true;
				
				newLabel.text =  ELLocaleManager.EL_LOCAL_VALUE("NEW_TEXT");
				newLabel.enabled = true;
				
				glowImg.enabled = true;
			}
			
			int bubbleCount = SCLevelController.sharedSCLevelController().bubbleCountMap_.getIntValueForKey(itemKey, 0);
			
			if (bubbleCount > 0) {
				bubbleIcon.enabled = true;
				bubbleLabel.text = bubbleCount.ToString();
				bubbleLabel.enabled = true;
				
				// The bubble count is removed after it is shown, so each count appears once.
				SCLevelController.sharedSCLevelController().bubbleCountMap_.deleteValueForKey(itemKey);
			}
			
		}

	}

	/// <summary>
	/// Fills the four cost slots of a pet from its ticket map. Keys with an empty name or a count
	/// of zero or less are skipped.
	/// </summary>
	private void managePetDisplaySetting(SCVGGridProduct shopItem) {

		ELMap ticketMap =  ((SCVGPetProduct)shopItem).getCostInTickets();
		if(ticketMap == null) {
			return;
		}

		ELArray allTicketsKey = ticketMap.getAllKeysN();
		if(allTicketsKey == null) {
			return;
		}

		int keyCount = allTicketsKey.count();
		for (int i = 0; i < keyCount; i++) {

			string ticketKey = allTicketsKey.getStringValueAtIndex(i, "");

			if(!string.IsNullOrEmpty(ticketKey)) {
				int ticketCount = ticketMap.getIntValueForKey(ticketKey, 0);
				if(ticketCount > 0) {
					string ticketStr = "x " + ticketCount;
					
					Sprite ticketTexture =  SCUtil.LoadSprite(SCUtil.getThumnailImagePath(ticketKey));

					// The slot follows the key's position in the key list, not the number of slots
					// already filled, so a skipped key leaves its slot hidden. Keys after the
					// fourth are ignored.
					switch (i) {
						case 0:
							updateTextureAndLabel (ticket1Icon_, ticketTexture, ticket1Count_, ticketStr);
						break;
						case 1:
							updateTextureAndLabel (ticket2Icon_, ticketTexture, ticket2Count_, ticketStr);
						break;
						case 2:
							updateTextureAndLabel (ticket3Icon_, ticketTexture, ticket3Count_, ticketStr);
						break;
						case 3:
							updateTextureAndLabel (ticket4Icon_, ticketTexture, ticket4Count_, ticketStr);
						break;
						default:
						break;
					}
				}
			}
		}


	}

	/// <summary>
	/// Turns on an icon and its label, and sets the label text. A null sprite keeps whatever sprite
	/// the image already had.
	/// </summary>
	private void updateTextureAndLabel(Image sp, Sprite tex, Text label, string text) {
		sp.enabled = true;
		label.enabled = true;
		label.text = text;
		if(tex != null) {
			sp.sprite =  tex;
		}
	}

	public bool isPurchasable() {
		return isPurchasable_;
	}

	public bool getSepecialDecorationFlag() {
		return isSpecialDecoration_;
	}
}
