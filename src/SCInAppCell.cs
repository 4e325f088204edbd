/*
 * Shows up to three in-app items side by side in one scroller row and runs a countdown for each
 * slot whose item has an old price. updateCell fills each slot's labels, icons and offer state
 * from its item. Update then recomputes the remaining seconds of each active slot every frame.
 * When a slot's time runs out, Update turns that offer off and asks the in-app overlay to
 * repopulate its items and configure its products. The pointer handlers record which slot was
 * pressed and hand this cell to the purchase popup, which can read the item back through
 * getSelectedInAppItem.
 */
using System;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class SCInAppCell : EnhancedScrollerCellView
{
	[Header("Cell 1 Fields")]
	[SerializeField]
	private Text titleLabelCell1;

	[SerializeField]
	private Image ItemTypeCell1;

	[SerializeField]
	private Image ImageCell1;

	[SerializeField]
	private Text itemValueLabelCell1;

	[SerializeField]
	private Text OldPrice1;

	[SerializeField]
	private Image RedLine1;

	[Header("Cell 2 Fields")]
	[SerializeField]
	private Text titleLabelCell2;

	[SerializeField]
	private Image ItemTypeCell2;

	[SerializeField]
	private Image ImageCell2;

	[SerializeField]
	private Text itemValueLabelCell2;

	[SerializeField]
	private Image RedLine2;

	[SerializeField]
	private Text OldPrice2;

	[Header("Cell 3 Fields")]
	[SerializeField]
	private Text titleLabelCell3;

	[SerializeField]
	private Image ItemTypeCell3;

	[SerializeField]
	private Image ImageCell3;

	[SerializeField]
	private Text itemValueLabelCell3;

	[SerializeField]
	private Text OldPrice3;

	[SerializeField]
	private Image RedLine3;

	[SerializeField]
	private Text LeftTimeLabel1;

	[SerializeField]
	private Text LeftTimeLabel2;

	[SerializeField]
	private Text LeftTimeLabel3;

	/// <summary>
	/// Slot last pressed; only cellIcon_PointerDown sets it, and isCellIconVisible and
	/// getSelectedInAppItem read it.
	/// </summary>
	private kSelectedColumn selectedCell;

	/// <summary>
	/// Items bound by the latest updateCell call; any of them may be null for an empty slot.
	/// </summary>
	private SCVGInAppItem inAppCellItem1;

	private SCVGInAppItem inAppCellItem2;

	private SCVGInAppItem inAppCellItem3;

	/// <summary>
	/// End instant of each slot's offer; it is compared against DateTime.UtcNow, so it is treated
	/// as UTC.
	/// </summary>
	private DateTime OfferFinishedTime1;

	private float OfferTimeLeft1;

	private DateTime OfferFinishedTime2;

	private float OfferTimeLeft2;

	private DateTime OfferFinishedTime3;

	private float OfferTimeLeft3;

	/// <summary>
	/// True while a slot's countdown runs; updateCell sets it only for items whose old points are
	/// above zero, and Update clears it when the countdown ends.
	/// </summary>
	private bool offeractivated1;

	private bool offeractivated2;

	private bool offeractivated3;

	[SerializeField]
	private Text NewTag1;

	[SerializeField]
	private Text NewTag2;

	[SerializeField]
	private Text NewTag3;

	/// <summary>
	/// Each of the three slots is handled the same way in turn; the third uses an early return
	/// because nothing follows it.
	/// </summary>
	private void Update()
	{
		if (offeractivated1)
		{
			DateTime utcNow = DateTime.UtcNow;
			TimeSpan timeSpan = OfferFinishedTime1.Subtract(utcNow);
			// Whole seconds left, built from the span's parts: 1 day, 2 h, 3 min and 4 s give
			// 86400 + 7200 + 180 + 4 = 93784. Milliseconds are dropped, so with under a second
			// left the value is 0 and the offer ends on that frame. An end instant already in the
			// past gives negative parts and also ends it.
			OfferTimeLeft1 = timeSpan.Days * 24 * 3600 + timeSpan.Hours * 3600 + timeSpan.Minutes * 60 + timeSpan.Seconds;
			if (OfferTimeLeft1 > 0f)
			{
				LeftTimeLabel1.text = SCUtil.getDigitalFormattedTime((long)OfferTimeLeft1);
				OfferTimeLeft1 -= Time.deltaTime;
			}
			else
			{
				// This branch runs once per expiry because the flag is cleared next. It hides the
				// shared gem and coin offer indicators, applies again the language saved under
				// currentLangCode (default -1), then has the overlay repopulate its items before
				// configuring products.
				RedLine1.gameObject.SetActive(value: false);
				offeractivated1 = false;
				SCControlLayer.sharedControlLayer(true).GemOfferIndicator.gameObject.SetActive(value: false);
				SCControlLayer.sharedControlLayer(true).CoinOfferIndicator.gameObject.SetActive(value: false);
				SCUtil.changeCurrentLanguageWith((kVGLangugaeCode)PlayerPrefs.GetInt("currentLangCode", -1));
				SCInAppOverlay.sharedInstance().populateInAppItems();
				SCInAppOverlay.sharedInstance().configureProducts();
			}
		}
		if (offeractivated2)
		{
			DateTime utcNow2 = DateTime.UtcNow;
			TimeSpan timeSpan2 = OfferFinishedTime2.Subtract(utcNow2);
			OfferTimeLeft2 = timeSpan2.Days * 24 * 3600 + timeSpan2.Hours * 3600 + timeSpan2.Minutes * 60 + timeSpan2.Seconds;
			if (OfferTimeLeft2 > 0f)
			{
				LeftTimeLabel2.text = SCUtil.getDigitalFormattedTime((long)OfferTimeLeft2);
				OfferTimeLeft2 -= Time.deltaTime;
			}
			else
			{
				RedLine2.gameObject.SetActive(value: false);
				offeractivated2 = false;
				SCControlLayer.sharedControlLayer(true).GemOfferIndicator.gameObject.SetActive(value: false);
				SCControlLayer.sharedControlLayer(true).CoinOfferIndicator.gameObject.SetActive(value: false);
				SCUtil.changeCurrentLanguageWith((kVGLangugaeCode)PlayerPrefs.GetInt("currentLangCode", -1));
				SCInAppOverlay.sharedInstance().populateInAppItems();
				SCInAppOverlay.sharedInstance().configureProducts();
			}
		}
		if (!offeractivated3)
		{
			return;
		}
		DateTime utcNow3 = DateTime.UtcNow;
		TimeSpan timeSpan3 = OfferFinishedTime3.Subtract(utcNow3);
		OfferTimeLeft3 = timeSpan3.Days * 24 * 3600 + timeSpan3.Hours * 3600 + timeSpan3.Minutes * 60 + timeSpan3.Seconds;
		if (OfferTimeLeft3 > 0f)
		{
			LeftTimeLabel3.text = SCUtil.getDigitalFormattedTime((long)OfferTimeLeft3);
			OfferTimeLeft3 -= Time.deltaTime;
		}
		else
		{
			RedLine3.gameObject.SetActive(value: false);
			offeractivated3 = false;
			SCControlLayer.sharedControlLayer(true).GemOfferIndicator.gameObject.SetActive(value: false);
			SCControlLayer.sharedControlLayer(true).CoinOfferIndicator.gameObject.SetActive(value: false);
			SCUtil.changeCurrentLanguageWith((kVGLangugaeCode)PlayerPrefs.GetInt("currentLangCode", -1));
			SCInAppOverlay.sharedInstance().populateInAppItems();
			SCInAppOverlay.sharedInstance().configureProducts();
		}
	}

	private void renderInAppOffersView()
	{
	}

	/// <summary>
	/// Reports whether the selected slot currently shows an image. updateCell disables the image
	/// for a null item, so false means an empty slot; a selection matching no column also gives
	/// false.
	/// </summary>
	public bool isCellIconVisible()
	{
		return selectedCell switch
		{
			kSelectedColumn.kColumn1 => ImageCell1.enabled, 
			kSelectedColumn.kColumn2 => ImageCell2.enabled, 
			kSelectedColumn.kColumn3 => ImageCell3.enabled, 
			_ => false, 
		};
	}

	public void cellIconScaleDown(bool flag)
	{
		switch (selectedCell)
		{
		case kSelectedColumn.kColumn1:
			_ = ImageCell1;
			break;
		case kSelectedColumn.kColumn2:
			_ = ImageCell2;
			break;
		case kSelectedColumn.kColumn3:
			_ = ImageCell3;
			break;
		}
	}

	/// <summary>
	/// Returns the item bound to the pressed slot, or null when that slot is empty or the selection
	/// matches no column.
	/// </summary>
	public SCVGInAppItem getSelectedInAppItem()
	{
		return selectedCell switch
		{
			kSelectedColumn.kColumn1 => inAppCellItem1, 
			kSelectedColumn.kColumn2 => inAppCellItem2, 
			kSelectedColumn.kColumn3 => inAppCellItem3, 
			_ => null, 
		};
	}

	/// <summary>
	/// Numbers 1 to 3 map to the three columns; any other number keeps the previous selection but
	/// still registers this cell with the popup. The selection is stored before the popup is
	/// notified, so it is already in place during InAppCell_PointerDown.
	/// </summary>
	public void cellIcon_PointerDown(int cellNumber)
	{
		if (cellNumber == 1)
		{
			selectedCell = kSelectedColumn.kColumn1;
		}
		else if (cellNumber == 2)
		{
			selectedCell = kSelectedColumn.kColumn2;
		}
		else if (cellNumber == 3)
		{
			selectedCell = kSelectedColumn.kColumn3;
		}
		SCInAppPopUp.instance_.selectedCell = this;
		SCInAppPopUp.instance_.InAppCell_PointerDown();
	}

	public void cellIcon_PointerUp()
	{
		SCInAppPopUp.instance_.InAppCell_PointerUp();
	}

	/// <summary>
	/// Rebinds all three slots at once, so later selection reads and countdowns refer to the new
	/// items.
	/// </summary>
	public void updateCell(SCVGInAppItem inAppItem1, SCVGInAppItem inAppItem2, SCVGInAppItem inAppItem3)
	{
		// Offer flags and red lines are reset first so a reused view keeps no countdown or strike
		// line from its previous items; only slots that have an offer turn them back on below.
		offeractivated1 = false;
		offeractivated2 = false;
		offeractivated3 = false;
		inAppCellItem1 = inAppItem1;
		inAppCellItem2 = inAppItem2;
		inAppCellItem3 = inAppItem3;
		RedLine1.gameObject.SetActive(value: false);
		RedLine2.gameObject.SetActive(value: false);
		RedLine3.gameObject.SetActive(value: false);
		if (inAppItem1 != null)
		{
			// The type icon is the coin sprite for coin items and the gem sprite for every other
			// premium type.
			if (inAppCellItem1.getPremiumItemType() == kGPremiumItemType.kItemCoin)
			{
				ItemTypeCell1.sprite = SCUtil.LoadSprite("Common/coin_icon");
			}
			else
			{
				ItemTypeCell1.sprite = SCUtil.LoadSprite("Common/gem_icon");
			}
			titleLabelCell1.text = inAppItem1.getName();
			// Old points above zero mark the item as on offer: both values are shown, the red line
			// is enabled, the end instant is stored and the countdown starts on the next Update.
			if (inAppItem1.getOldPoints() > 0)
			{
				OldPrice1.text = inAppItem1.getPoints().ToString();
				itemValueLabelCell1.text = inAppItem1.getOldPoints().ToString();
				RedLine1.gameObject.SetActive(value: true);
				OfferFinishedTime1 = inAppItem1.GetOfferTimeLeft();
				offeractivated1 = true;
				NewTag1.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NEW_TAG");
			}
			else
			{
				itemValueLabelCell1.text = inAppItem1.getPoints().ToString();
			}
			// The picture comes from the resource path built for check path 1; enabling the image
			// here is what isCellIconVisible later reports.
			string resourcePath = VGLoadUtil.getResourcePath(inAppItem1, inAppItem1.getResourceCheckPath(1));
			ImageCell1.sprite = SCUtil.LoadSprite(resourcePath);
			ImageCell1.enabled = true;
		}
		else
		{
			ImageCell1.enabled = false;
		}
		if (inAppItem2 != null)
		{
			if (inAppCellItem2.getPremiumItemType() == kGPremiumItemType.kItemCoin)
			{
				ItemTypeCell2.sprite = SCUtil.LoadSprite("Common/coin_icon");
			}
			else
			{
				ItemTypeCell2.sprite = SCUtil.LoadSprite("Common/gem_icon");
			}
			titleLabelCell2.text = inAppItem2.getName();
			if (inAppItem2.getOldPoints() > 0)
			{
				OldPrice2.text = inAppItem2.getPoints().ToString();
				itemValueLabelCell2.text = inAppItem2.getOldPoints().ToString();
				RedLine2.gameObject.SetActive(value: true);
				OfferFinishedTime2 = inAppItem2.GetOfferTimeLeft();
				offeractivated2 = true;
				NewTag2.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NEW_TAG");
			}
			else
			{
				itemValueLabelCell2.text = inAppItem2.getPoints().ToString();
			}
			string resourcePath2 = VGLoadUtil.getResourcePath(inAppItem2, inAppItem2.getResourceCheckPath(1));
			ImageCell2.sprite = SCUtil.LoadSprite(resourcePath2);
			ImageCell2.enabled = true;
		}
		else
		{
			ImageCell2.enabled = false;
		}
		if (inAppItem3 != null)
		{
			if (inAppCellItem3.getPremiumItemType() == kGPremiumItemType.kItemCoin)
			{
				ItemTypeCell3.sprite = SCUtil.LoadSprite("Common/coin_icon");
			}
			else
			{
				ItemTypeCell3.sprite = SCUtil.LoadSprite("Common/gem_icon");
			}
			titleLabelCell3.text = inAppItem3.getName();
			if (inAppItem3.getOldPoints() > 0)
			{
				OldPrice3.text = inAppItem3.getPoints().ToString();
				itemValueLabelCell3.text = inAppItem3.getOldPoints().ToString();
				RedLine3.gameObject.SetActive(value: true);
				OfferFinishedTime3 = inAppItem3.GetOfferTimeLeft();
				offeractivated3 = true;
				NewTag3.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NEW_TAG");
			}
			else
			{
				itemValueLabelCell3.text = inAppItem3.getPoints().ToString();
			}
			string resourcePath3 = VGLoadUtil.getResourcePath(inAppItem3, inAppItem3.getResourceCheckPath(1));
			ImageCell3.sprite = SCUtil.LoadSprite(resourcePath3);
			ImageCell3.enabled = true;
		}
		else
		{
			ImageCell3.enabled = false;
		}
	}
}
