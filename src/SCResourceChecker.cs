/*
 * Decides whether the player can afford a cost in coins, gems, vouchers, tickets or stored items,
 * builds SCResourceNeededInfo entries for each shortfall, shows a popup listing them, and deducts
 * the cost once it is paid. Callers pair a check method with its matching perform or deduct
 * method, since the perform and deduct methods do not check first. The layer given to the
 * constructor is passed to the shortfall popups this class creates, apart from the plain
 * not-enough-currency one. Player state, constants and popups all come from shared singletons.
 */
using System.Collections.Generic;
using UnityEngine;

public class SCResourceChecker : ELObject {
	/// <summary>
	/// Null when built with the parameterless constructor; popups then receive null and
	/// short-currency info gets no object position.
	/// </summary>
	private SCLayer refObj_ = null;
	public SCResourceChecker(SCLayer obj)
    {
		refObj_ = obj;
	}
    
    public SCResourceChecker()
    {
	}

    /// <summary>
    /// Builds the generic not-enough-currency texts: coins and vouchers get their own title and
    /// name, and every other type, gems included, falls back to the gem texts. The name is
    /// formatted into NOT_ENOUGH_CURRENCY and appended straight after BUY_MORE_CURRENCY, so any
    /// spacing must come from the localized strings.
    /// </summary>
    private SCResourceNeededInfo getResourceNeededInfoR(kGPremiumItemType itemPriceType)
    {
        var resourceInfo = new SCResourceNeededInfo();
        string sHTitleText;
        var sInfo                                       = "";
        if (itemPriceType==kGPremiumItemType.kItemCoin)
        {
            sHTitleText                                 = ELLocaleManager.EL_LOCAL_VALUE("NOT_ENOUGH_COINS");
            sInfo                                       = ELLocaleManager.EL_LOCAL_VALUE("COINS_TEXT");
        }
        else if (itemPriceType==kGPremiumItemType.kItemVoucher)
        {
            sHTitleText                                 = ELLocaleManager.EL_LOCAL_VALUE("NOT_ENOUGH_VOUCHERS");
            sInfo                                       = ELLocaleManager.EL_LOCAL_VALUE("VOUCHER_TEXT");
        }
        else
        {
            sHTitleText                                 = ELLocaleManager.EL_LOCAL_VALUE("NOT_ENOUGH_GEMS");
            sInfo                                       = ELLocaleManager.EL_LOCAL_VALUE("GEMS");
        }
        
        string sMessageText                             = string.Format(ELLocaleManager.EL_LOCAL_VALUE("NOT_ENOUGH_CURRENCY"), sInfo);
        string sButtonText                              = ELLocaleManager.EL_LOCAL_VALUE("BUY_MORE_CURRENCY") + sInfo;
        resourceInfo.setMessageText(sMessageText);
        resourceInfo.setTitleText(sHTitleText);
        resourceInfo.setButtonText(sButtonText);
        resourceInfo.setBuyType(itemPriceType);
        return resourceInfo;
    }
    
    /// <summary>
    /// Describes a missing store item: the count is the shortfall, the title is the product name,
    /// and the currency figure is the value of the product's buy bucket for the currency SCUtil
    /// picks. A null lookup fails at getName and a non-VGProduct fails at the cast.
    /// </summary>
    private SCResourceNeededInfo getResourceNeededInfoR(string key, int count)
    {
        var resourceInfo                                 = new SCResourceNeededInfo();
        var product                                     = (VGProduct)VGObject.getObjectForKey(key);
        var buyType                                     = SCUtil.getBuyCurrencyType(product);
        resourceInfo.setTitleText(product.getName());
        resourceInfo.setRequireItemCount(count);
        resourceInfo.setCurrency(product.getBuyBucketForCurrency((int)buyType).getValue());
        resourceInfo.setBuyType(buyType);
        resourceInfo.setRequireItemKey(key);
        return resourceInfo;

    }
    
    
    /// <summary>
    /// Same shape for a ticket, priced by the ticket's gem cost and always marked as a ticket
    /// purchase; the key must resolve to an SCVGTicketItem.
    /// </summary>
    private SCResourceNeededInfo getResourceNeededInfoForTicketR(string ticketMetaId, int count)
    {
        var ticket                                   = (SCVGTicketItem)VGObject.getObjectForKey(ticketMetaId);
        var resourceInfo                                 = new SCResourceNeededInfo();
        resourceInfo.setTitleText(ticket.getName());
        resourceInfo.setRequireItemCount(count);
        resourceInfo.setCurrency(ticket.getGemsCost());
        resourceInfo.setRequireItemKey(ticketMetaId);
        resourceInfo.setBuyType(kGPremiumItemType.kItemTickets);
        return resourceInfo;
    }
    
    
    
    /// <summary>
    /// Spends tickets listed in cost, a map from ticket meta id to required count. Each entry takes
    /// at most what the user owns; the rest is priced in gems and charged only when isShorcutUsed
    /// is true, otherwise it is not taken. Example: 5 required, 3 owned and a gem cost of 4 give 3
    /// tickets deducted and, with the shortcut, 2 × 4 = 8 gems.
    /// </summary>
    public void performPurchaseActionWithTicketCost(ELMap cost, string actionPerformed, bool isShorcutUsed)
    {
        if (cost==null)
            return;
        var allKeys                                     = cost.getAllKeysN();
        if (allKeys==null)
            return;
        var count                                                           = allKeys.count();
        var user                                                                    = SCGameState.sharedGameState(true).getUser();
        var controller                                                              = SCMainController.sharedMainController(true);
        
        var totalShortTickets                                               = 0;
        // Appended before the loop so both the ticket and the gem log entries carry the suffix.
        if (isShorcutUsed)
            actionPerformed                                                         = actionPerformed + "SHORTCUT";
        for (var i=0;i<count;i++)
        {
            string key                                                           = allKeys.getStringValueAtIndex(i, "");
            if ((key != "")) {
                var ticketsCount                                                = user.getTicketsCountForMetaId(key);
                var ticketToDeduct                                              = cost.getIntValueForKey(key, 0);
                // Looked up for every non-empty key, even with no shortfall, so each key must
                // resolve to an SCVGTicketItem.
                var ticket                                   = (SCVGTicketItem)VGObject.getObjectForKey(key);
                var gemPrice                                                    = ticket.getGemsCost();
                
                
                var deductCount                                                = ((ticketToDeduct > ticketsCount) ? ticketsCount : ticketToDeduct);
                
                if ((ticketToDeduct > ticketsCount))
                    totalShortTickets                                                   += gemPrice * (ticketToDeduct - ticketsCount);
                // Skips the call when nothing is owned or the required count is zero or less.
                if ((deductCount > 0))
                    controller.updateAndLogCurrency("", deductCount, kGArithmaticOperationType.kGArithmaticSubtract, kGPremiumItemType.kItemTickets, actionPerformed, key);
            }
            
        }
        // All ticket shortfalls are summed into a single gem deduction.
        if (isShorcutUsed)
        {
            if ((totalShortTickets > 0))
                controller.updateAndLogCurrency("", totalShortTickets, kGArithmaticOperationType.kGArithmaticSubtract, kGPremiumItemType.kItemGem, actionPerformed, "");
        }
        // The HUD refresh runs whenever cost and its key list are present, even when nothing was
        // deducted.
        SCControlLayer.sharedControlLayer(true).updatePlayerHud(0);
    }
    
    /// <summary>
    /// Returns false when any ticket in cost needs more than the user owns, collecting one info per
    /// short ticket with the missing count. An empty map gives true; a null map or key list gives
    /// false without a popup. The popup appears only when requested and when the popup manager
    /// accepts another; the return value does not depend on it.
    /// </summary>
    public bool canPurchaseItemWithTicketCost(ELMap cost, bool showErrorDialogue, bool showShortCut)
    {
        if (cost==null)
            return false;
        var allKeys                                      = cost.getAllKeysN();
        if (allKeys==null)
            return false;
        var count                                        = allKeys.count();
        var user                                        = SCGameState.sharedGameState(true).getUser();
        var resourceArray                            = new ELArray();
        var canPurchase                             = true;
        for (var i=0;i<count;i++)
        {
            string key                                 = allKeys.getStringValueAtIndex(i, "");
            if ((key != ""))
            {
                var ticketsCount                = user.getTicketsCountForMetaId(key);
                var ticketToDeduct              = cost.getIntValueForKey(key, 0);
                if ((ticketToDeduct > ticketsCount))
                {
                    var info                = getResourceNeededInfoForTicketR(key, (ticketToDeduct - ticketsCount));
                    resourceArray.addValue(info);
                    canPurchase = false;
                }
            }
        }
        
        if ((showErrorDialogue && canPurchase==false && resourceArray.count() > 0))
        {
            var popup                           = SCResourceNeedPopUpLayer.Instance.getInstance(resourceArray, this.refObj_);
            var messageString                   = ELLocaleManager.EL_LOCAL_VALUE(Constants.LOCALIZE_KEY_NOT_ENOUGH_TICKETS);
            popup.setMessage(messageString);
            
            
            if (SCGameState.sharedGameState(true).getPopUpManager().canAdd()==true)
                SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(popup);
        }
        return canPurchase;
    }
    
	/// <summary>
	/// Checks one currency against itemPrice; holding exactly the price passes. Coins with
	/// showShortCut, and vouchers in every case, show their own shortfall popup and return at once,
	/// skipping the generic dialogue. Any other type, tickets included, returns false without a
	/// popup.
	/// </summary>
	public bool canPurchaseItemWithPrice(int itemPrice, kGPremiumItemType priceType, bool showErrorDialogue=true, bool showShortCut=false)
    {
		var value						= true;
		switch (priceType)
        {
			case kGPremiumItemType.kItemCoin:
				{
					var totalCoins			= SCGameState.sharedGameState(true).getUser().getCoins();
					if ((totalCoins < itemPrice)) {
                        if (showShortCut)
                        {
                            // Passes only the shortfall: for a price of 500 with 320 coins that is
                            // 180.
                            showCoinsShortPopup((int)(itemPrice - totalCoins));
                            return false;
                        }
                        value = false;
                    }
				}
                break;

			case kGPremiumItemType.kItemGem:
				{
					var totalBucks			= SCGameState.sharedGameState(true).getUser().getBucks();
					if ((totalBucks < itemPrice))
						value						= false;
				}
                break;
            case kGPremiumItemType.kItemVoucher:
            {
                var totalVouchers = SCGameState.sharedGameState(true).getUser().getVouchers();
                if (totalVouchers < itemPrice)
                {
                        // Shown even when showErrorDialogue is false.
                        showVoucherShortPopUp((int)(itemPrice - totalVouchers));
                        return false;
                }
            }
                break;
            default:
            {
                value                                   = false;
                // Cleared so the dialogue below is skipped for unsupported types.
                showErrorDialogue                       = false;
            }
                break;
		}
        
		// Reached with value false only for coins without the shortcut and for gems.
		if ((showErrorDialogue && (value == false)))
		{
            var popup                               = SCNotEnoughCurrencyPopUp.getInstance(getResourceNeededInfoR(priceType));
            SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(popup);
		}
		return value;
	}
    
     /// <summary>
     /// Deducts itemPrice of currencyType. A location starting with '1' turns on shop logging and
     /// is then emptied so the per-currency checks below pass. With isShorcutUsed and a coin or
     /// voucher price above the balance, the shortfall is first bought with gems and itemPrice is
     /// lowered to the balance, so the whole balance is spent. Other currency types are not
     /// deducted, though the HUD still refreshes.
     /// </summary>
     public void performPurchaseActionWithPrice(string location, int itemPrice, kGPremiumItemType currencyType, string actionPer, bool isShorcutUsed = false)
    {
        // Collects the logged entries: the action name with 1 and a negative amount for each
        // currency spent.
        Dictionary<string, long> logDict = new Dictionary<string, long>();
        var isLog                           = false;
        
        if ((location != "") && location[0] == '1')
        {
            isLog                           = true;
            location                            = "";
            logDict.Add(actionPer, 1);
        }
        
        var currentUser                     = SCGameState.sharedGameState(true).getUser();
        if ((isShorcutUsed==true))
        {
            if ((currencyType==kGPremiumItemType.kItemCoin) ||
                (currencyType==kGPremiumItemType.kItemVoucher))
            {
                int needCurrency = 0;
                float conversionValue = 0f;
                long avaliableCurrency = 0;
                long needAmount = 0;
                
                if ((currencyType==kGPremiumItemType.kItemCoin))
                {
                    avaliableCurrency       = currentUser.getCoins();
                    needAmount              = itemPrice - currentUser.getCoins();
                    
                    conversionValue             = SCGameConstants.sharedGameConstants(true).getGemsToCoinsConversion();
                    // A long divided by a float is float division, so 650 coins short at a rate of
                    // 100 gives ceil(6.5) = 7 gems.
                    needCurrency                = Mathf.CeilToInt(needAmount / conversionValue);
                }
                else if ((currencyType==kGPremiumItemType.kItemVoucher))
                {
                    avaliableCurrency       = currentUser.getVouchers();
                    // Only the voucher shortfall is converted, multiplied by
                    // the rate. Example: 4 vouchers short at 2.5 cost 10 gems.
                    needAmount                  = itemPrice - currentUser.getVouchers();
                    conversionValue             = SCGameConstants.sharedGameConstants(true).getVoucherToGemsConversion();
                    needCurrency                = Mathf.CeilToInt(needAmount * conversionValue);
                }
                
                // When the balance already covers the price, needAmount is zero or negative and
                // the full price is deducted below without gems.
                if (needAmount>0)
                {
                    location                        = "";
                    // Caps the later deduction at the current balance.
                    itemPrice                       = (int)avaliableCurrency;
                    logDict.Add(kGPremiumItemType.kItemGem.ToString(), -needCurrency);
                    SCMainController.sharedMainController(true).updateAndLogCurrency("", needCurrency, kGArithmaticOperationType.kGArithmaticSubtract, kGPremiumItemType.kItemGem, actionPer + "SHORTCUT", "");
                }
            }
        }
        switch (currencyType)
        {
            case kGPremiumItemType.kItemCoin:
                SCMainController.sharedMainController(true).updateAndLogCurrency("", itemPrice, kGArithmaticOperationType.kGArithmaticSubtract, kGPremiumItemType.kItemCoin, actionPer, "");
                
                // Runs only when logging was requested. The same dictionary goes to both loggers
                // and includes the gem entry when the shortcut bought part of the price.
                if (location=="" & isLog==true)
                {
                    logDict.Add(kGPremiumItemType.kItemCoin.ToString(), -itemPrice);
                    //logging by gameofwhales
                    if (Constants.IsAndroidDevice())
                        GameOfWhales.Converting(logDict, "Shop");
                    //logging by CustomLogs
                    CustomLogs.instance.logEvent(logDict,"Shop");
                }
                break;
            case kGPremiumItemType.kItemGem:
                SCMainController.sharedMainController(true).updateAndLogCurrency("", itemPrice, kGArithmaticOperationType.kGArithmaticSubtract, kGPremiumItemType.kItemGem, actionPer, "");
                if (location=="" & isLog==true)
                {
                    logDict.Add(kGPremiumItemType.kItemGem.ToString(), -itemPrice);
                    //logging by gameofwhales
                    if (Constants.IsAndroidDevice())
                        GameOfWhales.Converting(logDict, "Shop");
                    //logging by CustomLogs
                    CustomLogs.instance.logEvent(logDict, "Shop");
                }
                break;
            case kGPremiumItemType.kItemVoucher:
                SCMainController.sharedMainController(true).updateAndLogCurrency("", itemPrice, kGArithmaticOperationType.kGArithmaticSubtract, kGPremiumItemType.kItemVoucher, actionPer, "");
                if (location=="" & isLog==true)
                {
                    logDict.Add(kGPremiumItemType.kItemVoucher.ToString(),-itemPrice);
                    //logging by gameofwhales
                    if (Constants.IsAndroidDevice())
                        GameOfWhales.Converting(logDict, "Shop");
                    //logging by CustomLogs
                    CustomLogs.instance.logEvent(logDict,"Shop");
                }
                break;
            default:
            break;
        }

		SCControlLayer.sharedControlLayer(true).updatePlayerHud(0);
    }
    
    /// <summary>
    /// Wraps one store key and count into a map and runs the full check with the last-crop check
    /// enabled.
    /// </summary>
    public bool checkResourcesAvailablity(string storeKey, int count, string errorDialogueMsg="default_msg")
    {

        var storeItemsMap                           = new ELMap();
        var storeItemsCount                         = new ELInt(count);
        storeItemsMap.setKeyValue(storeKey, storeItemsCount);
        return checkResourcesAvailablity(storeItemsMap, errorDialogueMsg);
    }
    
    /// <summary>
    /// Requires every input of the operation's barn product, so the key must resolve to an
    /// SCVGBarnProduct. Each input id maps to its quantity, and the map goes through the full
    /// check.
    /// </summary>
    public bool checkResourcesAvailablity(SCOperation operation, string errorDialogueMsg="default_msg")
    {

        ELInt intCount                                      = null;
        var hReqStoreInventoryQualityMap                    = new ELMap();
        var input                                           = ((SCVGBarnProduct)VGObject.getObjectForKey(operation.getKey())).getInput();
        var totalCount                                      = input.count();
        for (int i = 0; i < totalCount; i++)
        {
            var InputInfo                                   = (SCVGInputInfo)input.getValueAtIndex(i);
            intCount                                        = new ELInt(InputInfo.getQuantity());
            hReqStoreInventoryQualityMap.setKeyValue(InputInfo.getId(), intCount);
        }
        return checkResourcesAvailablity(hReqStoreInventoryQualityMap, errorDialogueMsg);
    }
    
    
    /// <summary>
    /// Compares each required count with central storage and sorts shortfalls into two lists. A
    /// crop key for which isCropSeededOnPatch is false, with non-zero stock no greater than the
    /// requirement, goes to the last-crop list even when stock equals the need. Other keys go to
    /// the shortfall list only when stock is below the requirement. An entry in either list makes
    /// the result false.
    /// </summary>
    public bool checkResourcesAvailablity(ELMap storeItemsMap, string errorDialogueMsg, bool ignoreLastCropCheck=false)
    {
        if (storeItemsMap == null)
            return false;
        
        // With this switch off the message is blanked, which suppresses both popups below.
        if (!SCMainController.sharedMainController(true).showResourceNeedOnCollide)
            errorDialogueMsg                        = "";
        
        var allKeys                     = storeItemsMap.getAllKeysN();
        if (allKeys==null)
            return false;
        var resourceArray               = new ELArray();
        var lastCropArray               = new ELArray();
        var count						= allKeys.count();
		for (int i = 0; i < count; i++)
		{
            var key                     = allKeys.getStringValueAtIndex(i, "");
            if ((key != ""))
            {
                var itemCount           = storeItemsMap.getIntValueForKey(key, -1);
                var inventoryCount      = SCCentralStorageWrapper.sharedStorageWrapper(true).getCountForKey(key);
                var isCropSeeded        = SCGameState.sharedGameState(true).getFarmManager().isCropSeededOnPatch(key);
                // Example: needing 3 with 3 in stock and not seeded gives a last-crop entry with
                // count 0, while needing 5 with 2 gives count 3. A crop with zero stock lands in
                // the plain shortfall list, and isCropKey runs only when the last-crop check is
                // on.
                if (!ignoreLastCropCheck && isCropKey(key) && !isCropSeeded && inventoryCount != 0 && inventoryCount <= itemCount)
                {
                    // Here we have to check for last crop
                    SCResourceNeededInfo info           = getResourceNeededInfoR(key, (itemCount - inventoryCount));
                    lastCropArray.addValue(info);
                }
                else if ((inventoryCount < itemCount))
                {
                    SCResourceNeededInfo info           = getResourceNeededInfoR(key, (itemCount - inventoryCount));
                    resourceArray.addValue(info);
                }
            }
        }
    	var value					                        = true;
        if (resourceArray.count() > 0 || lastCropArray.count() > 0)
            value						                        = false;
        
        bool isErrorDialagueRequired                            = !errorDialogueMsg.Equals("");
        
        // The last-crop popup wins when both lists have entries. It gets the whole request map and
        // message, and the plain shortfalls are not shown separately.
        if (isErrorDialagueRequired == true && lastCropArray.count() > 0)
        {
            value                                               = false;
            var cropPopup                                       = SCUseLastCrop.Instance.getInstance(lastCropArray, this.refObj_, storeItemsMap, errorDialogueMsg);
            SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(cropPopup);
        }
        else if ((isErrorDialagueRequired == true && value == false))
        {
            var popup                                           = SCResourceNeedPopUpLayer.Instance.getInstance(resourceArray, this.refObj_);
            // The default_msg placeholder keeps the popup's own message.
            if (!errorDialogueMsg.Equals("default_msg")==true)
                popup.setMessage(errorDialogueMsg);
            
            SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(popup);
        }
        
        return value;
    }
    
    /// <summary>
    /// Splits the key on underscores and returns true only when the first two parts parse to 3 and
    /// 2, so 3_2_7 is a crop key and 3_1_4 is not. Keys with fewer than two parts or non-numeric
    /// parts throw.
    /// </summary>
    public bool isCropKey(string key)
    {
            var splittedArray   = key.Split('_');
            int  categoryId     = int.Parse(splittedArray[0]);
            int  itemId         = int.Parse(splittedArray[1]);
            if (categoryId == 3 && itemId == 2) return true;
            else return false;
    }
    
    /// <summary>
    /// Offers to buy a coin shortfall with gems. The gem price is the shortfall divided by the
    /// gem-to-coin rate, rounded up: 180 short at a rate of 50 gives ceil(3.6) = 4. Shortfalls
    /// below 1 show nothing, and the popup is added only when the manager accepts another.
    /// </summary>
    private void showCoinsShortPopup(int coinShort)
    {
        if (coinShort < 1)
            return;
        
        float conversionValue           = SCGameConstants.sharedGameConstants(true).getGemsToCoinsConversion();
        var needCurrency                = Mathf.CeilToInt(coinShort / conversionValue);
        var info                        = new SCResourceNeededInfo();
        info.setTitleText(ELLocaleManager.EL_LOCAL_VALUE("COINS_TEXT"));
        info.setRequireItemCount(coinShort);
        info.setCurrency(needCurrency);
        info.setRequireItemKey("2_2_1");
        if (refObj_!=null)
            info.setObjectPosition(refObj_.transform.position);
        var resourceArray               = new ELArray();
        resourceArray.addValue(info);
        var popup                       = SCResourceNeedPopUpLayer.Instance.getInstance(resourceArray, this.refObj_);
        var messageString               = ELLocaleManager.EL_LOCAL_VALUE(Constants.LOCALIZE_KEY_RESOURCE_NEEDED_COIN_SHORT_MESSAGE_1) + "\n" + ELLocaleManager.EL_LOCAL_VALUE(Constants.LOCALIZE_KEY_RESOURCE_NEEDED_COIN_SHORT_MESSAGE_2);
        popup.setMessage(messageString);
        
        if (SCGameState.sharedGameState(true).getPopUpManager().canAdd() == true)
            SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(popup);
    }
    
    /// <summary>
    /// Voucher counterpart: the gem price is the shortfall times the voucher-to-gem rate, rounded
    /// up. Unlike the coin popup, it sets the buy type and is added without asking canAdd first.
    /// </summary>
    private void showVoucherShortPopUp(int voucherShort)
    {
        if (voucherShort < 1)
            return;
        
        float conversionValue           = SCGameConstants.sharedGameConstants(true).getVoucherToGemsConversion();
        var needCurrency                = Mathf.CeilToInt(voucherShort * conversionValue);
        var info                        = new SCResourceNeededInfo();
        info.setCurrency(needCurrency);
        info.setBuyType(kGPremiumItemType.kItemVoucher);
        info.setRequireItemCount(voucherShort);
        info.setRequireItemKey(Constants.STRING_VOUCHER_STORE_KEY);
        info.setTitleText(ELLocaleManager.EL_LOCAL_VALUE("VOUCHER_TEXT"));
        if (refObj_!=null)
            info.setObjectPosition(refObj_.transform.position);
        var resourceArray                                       = new ELArray();
        resourceArray.addValue(info);
        var popup                                               = SCResourceNeedPopUpLayer.Instance.getInstance(resourceArray, refObj_);
        var messageString                                       = ELLocaleManager.EL_LOCAL_VALUE("RESOURCE_NEEDED_VOUCHERS_SHORT_MESSAGE_1") + "\n" + ELLocaleManager.EL_LOCAL_VALUE(Constants.LOCALIZE_KEY_RESOURCE_NEEDED_COIN_SHORT_MESSAGE_2);
        popup.setMessage(messageString);
        
        SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(popup);
    }
    
    /// <summary>
    /// Consumes every input of the operation's barn product from central storage. It builds the
    /// same id-to-quantity map as the matching availability check but does no check of its own.
    /// </summary>
    public void deductItemsFromInventory(SCOperation operation, Vector2 position)
    {
        ELInt intCount                                   = null;
        var hReqStoreInventoryQualityMap                = new ELMap();
        var input                                       = ((SCVGBarnProduct)VGObject.getObjectForKey(operation.getKey())).getInput();
        var totalCount                                  = input.count();
        for (var i = 0; i < totalCount; i++)
        {
            var InputInfo                               = (SCVGInputInfo)input.getValueAtIndex(i);
            intCount                                    = new ELInt(InputInfo.getQuantity());
            hReqStoreInventoryQualityMap.setKeyValue(InputInfo.getId(), intCount);
        }
        deductItemsFromInventory(hReqStoreInventoryQualityMap, position);
    }
    
    /// <summary>
    /// Consumes each listed count at a position that climbs 50 units per item.
    /// </summary>
    private void deductItemsFromInventory(ELMap storeItemsMap, Vector2 position)
    {
        if (storeItemsMap == null)
            return;
        var allKeys                                       = storeItemsMap.getAllKeysN();
        if (allKeys==null)
            return;
        var count                                         = allKeys.count();
        for (var i=0;i<count;i++)
        {
            var key                                 = allKeys.getStringValueAtIndex(i, "");
            if ((key != ""))
            {
                var itemCount               = storeItemsMap.getIntValueForKey(key, -1);
                // Because position is reassigned, offsets accumulate: from y = 100 the first item
                // is consumed at 150 and the second at 200.
                position                    = new Vector2((float)position.x, (float)position.y + 50);
                SCCentralStorageWrapper.sharedStorageWrapper(true).consumeItemForKey(key, itemCount, position);
            }
            
        }
    }

}
