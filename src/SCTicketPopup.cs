/*
 * Shows a popup of four tickets bought with gems, with the player's held count of each and each
 * ticket's price and thumbnail. getInstance refreshes the shared instance through initView, which
 * first writes counts from the user's ticket map, matched against fixed key strings, and then
 * fills the title, description and the four price slots from one item category, taken by position.
 * The key and cost that assignPrice stores per slot are what the four buy handlers pass to
 * buyTicketForMetaKeyAndCost. A buy that passes the gem check adds one ticket, charges the gems
 * and refreshes the counts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SCTicketPopup : SCLayer {
    /// <summary>
    /// Awake sets this to the first instance that wakes and destroys the GameObject of any later
    /// one, so getInstance always works on that first instance.
    /// </summary>
    public static SCTicketPopup SCTicketPopupInstance_;

    /// <summary>
    /// Meta ids start as empty strings and costs as zero; assignPrice fills them, and a buy handler
    /// pressed before that passes the empty key and a zero cost.
    /// </summary>
    string ticket1MetaId_ = "";
    string ticket2MetaId_ = "";
    string ticket3MetaId_ = "";
    string ticket4MetaId_ = "";

    int ticket1Cost_;
    int ticket3Cost_;
    int ticket2Cost_;
    int ticket4Cost_;
    public Text titleLbl_;
    public Text descrptionLbl_;

    public Image ticket1Sp_;

    public Image ticket2Sp_;

    public Image ticket3Sp_;

    public Image ticket4Sp_;

    public Text ticket1Count_;
    public Text ticket2Count_;
    public Text ticket3Count_;
    public Text ticket4Count_;
    public Text ticket1Price_;
    public Text ticket2Price_;
    public Text ticket3Price_;
    public Text ticket4Price_;

    void Awake() {
        if (SCTicketPopupInstance_ == null) {
            SCTicketPopupInstance_ = this;
        } else if (SCTicketPopupInstance_ != this) {
            GameObject.Destroy(gameObject);

        }
    }

    public static SCTicketPopup getInstance() {
        // Precondition: Awake must already have run on some instance, since this dereferences the
        // static field directly.
        SCTicketPopupInstance_.initView();
        return SCTicketPopupInstance_;
    }

    void initView() {
        UpdateAvailableTicketCount();
        AdjustLabels();
    }

    // *********Called In initView ******* 
    public void UpdateAvailableTicketCount() {
        ELMap aiAvaliableTicketMap_ = SCGameState.sharedGameState().getUser().getTicketsMap();
        // Returning early on a missing map or key list leaves every count label with the text it
        // already had.
        if (aiAvaliableTicketMap_ == null) {
            return;
        }
        ELArray allKeys = aiAvaliableTicketMap_.getAllKeysN();
        if (allKeys == null) {
            return;
        }
        for (int i = 0, l = allKeys.count(); i < l; i++) {
            string eachKey = allKeys.getStringValueAtIndex(i, "");
            // Keys equal to the default passed above are skipped, a key matching none of the four
            // fixed strings is ignored, and a slot whose key is absent from the map keeps its old
            // text.
            if (eachKey != "") {
                int count = aiAvaliableTicketMap_.getIntValueForKey(eachKey, 0);
                if (eachKey.Equals("2_11_1")) {
                    ticket1Count_.text = count.ToString();
                } else if (eachKey.Equals("2_11_2")) {
                    ticket2Count_.text = count.ToString();
                } else if (eachKey.Equals("2_11_3")) {
                    ticket3Count_.text = count.ToString();
                } else if (eachKey.Equals("2_11_4")) {
                    ticket4Count_.text = count.ToString();
                }
            }
        }
    }

    public void AdjustLabels() {
        titleLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("TICKETS_TITLE");
        descrptionLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("COLLECT_TICKETS_MESSAGE");

        // Items go to slots by their position in this list: index 0 fills the first slot, index 3
        // the fourth.
        ELArray items = VGObject.getCategory(2, 11).getItems().getAllValuesN();
        for (int i = 0, l = items.count(); i < l; i++) {
            SCVGTicketItem item = (SCVGTicketItem)items.getValueAtIndex(i);
            assignPrice(item, i);
        }
    }

    public void assignPrice(SCVGTicketItem item, int index) {
        // There is no default case, so an item at index 4 or above is read and cast but changes
        // nothing, and with fewer than four items the unfilled slots keep earlier values.
        switch (index) {
        case 0:
            ticket1MetaId_ = item.getKey();
            ticket1Cost_ = item.getGemsCost();
            updateTextureAndPrice(ticket1Sp_, ticket1MetaId_, ticket1Cost_, ticket1Price_);
            break;
        case 1:
            ticket2MetaId_ = item.getKey();
            ticket2Cost_ = item.getGemsCost();
            updateTextureAndPrice(ticket2Sp_, ticket2MetaId_, ticket2Cost_, ticket2Price_);
            break;
        case 2:
            ticket3MetaId_ = item.getKey();
            ticket3Cost_ = item.getGemsCost();
            updateTextureAndPrice(ticket3Sp_, ticket3MetaId_, ticket3Cost_, ticket3Price_);
            break;
        case 3:
            ticket4MetaId_ = item.getKey();
            ticket4Cost_ = item.getGemsCost();
            updateTextureAndPrice(ticket4Sp_, ticket4MetaId_, ticket4Cost_, ticket4Price_);
            break;
        }
    }

    public void updateTextureAndPrice(Image img, string metaKey, int price, Text priceLbl) {
        priceLbl.text = price.ToString();
        string imgStr = SCUtil.getThumnailImagePath(metaKey);
        // Resources.Load returns null when no sprite is found at the path, and that null is
        // assigned, leaving the image with no sprite.
        img.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>(imgStr);
    }

    public void RemovePopup() {
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
    }

    public void buyTicketForMetaKeyAndCost(string metaKey, int cost) {
        SCResourceChecker checker = new SCResourceChecker(this);
        // When this check returns false nothing below runs: no ticket is added, no gems are
        // charged and the counts are not refreshed.
        if (checker.canPurchaseItemWithPrice(cost, kGPremiumItemType.kItemGem, true, false)) {
            // stopPosting and resumePosting bracket both changes, the ticket grant and the gem
            // charge, which is recorded under the name of the object for the meta key.
            SCGameState.sharedGameState().stopPosting();
            SCGameState.sharedGameState().getUser().updateTicketsByMetaId(metaKey, kGArithmaticOperationType.kGArithmaticAdd, 1);
            checker.performPurchaseActionWithPrice("", cost, kGPremiumItemType.kItemGem, VGObject.getObjectForKey(metaKey).getName(), false);
            SCGameState.sharedGameState().resumePosting();

            // Only the counts are refreshed after a buy; prices and sprites stay as assignPrice
            // left them.
            UpdateAvailableTicketCount();
            SoundManager.sharedSoundManager().playSpeedUpEffect();
        }
    }

    // ReSharper disable once InconsistentNaming
    public void buyTicket1Pressed() {
        // Each handler uses the key and cost stored for its slot by the last initView.
        buyTicketForMetaKeyAndCost(ticket1MetaId_, ticket1Cost_);
    }

    // ReSharper disable once InconsistentNaming
    public void buyTicket2Pressed() {
        buyTicketForMetaKeyAndCost(ticket2MetaId_, ticket2Cost_);
    }

    // ReSharper disable once InconsistentNaming
    public void buyTicket3Pressed() {
        buyTicketForMetaKeyAndCost(ticket3MetaId_, ticket3Cost_);
    }

    // ReSharper disable once InconsistentNaming
    public void buyTicket4Pressed() {
        buyTicketForMetaKeyAndCost(ticket4MetaId_, ticket4Cost_);
    }
}
