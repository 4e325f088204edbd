/*
 * Shows four tickets bought with gems, with each ticket's price, thumbnail and the player's held
 * count. getInstance refreshes counts from the user's ticket map, fills title, description, prices
 * and thumbnails from one item category, plays a tap sound and returns the instance stored in
 * Awake. Both sides fill slots by position: prices by the order of the category items and counts
 * by the order of the map's keys. The buy handlers read the key and cost stored per slot, and a
 * buy that passes the gem check adds one ticket, charges the gems and refreshes the counts.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCTicketsPopUp : SCLayer {

    //instance
    private static SCTicketsPopUp instance;

    /// <summary>
    /// Meta ids start null and costs zero until adjustLabels runs assignPrice; a buy handler
    /// pressed earlier passes those values.
    /// </summary>
    private string ticket1MetaId_;
    private string ticket2MetaId_;
    private string ticket3MetaId_;
    private string ticket4MetaId_;

    private int ticket1Cost_;
    private int ticket2Cost_;
    private int ticket3Cost_;
    private int ticket4Cost_;

    [SerializeField]
    private Text titleLbl_;
    [SerializeField]
    private Text descrptionLbl_;

    [SerializeField]
    private Image backgroundSprite_;
    [SerializeField]
    private Image ticket1Sp_;
    [SerializeField]
    private Image ticket2Sp_;
    [SerializeField]
    private Image ticket3Sp_;
    [SerializeField]
    private Image ticket4Sp_;
    [SerializeField]
    private Text ticket1Price_;
    [SerializeField]
    private Text ticket2Price_;
    [SerializeField]
    private Text ticket3Price_;
    [SerializeField]
    private Text ticket4Price_;

    [SerializeField]
    private Text ticket1Count_;
    [SerializeField]
    private Text ticket2Count_;
    [SerializeField]
    private Text ticket3Count_;
    [SerializeField]
    private Text ticket4Count_;

    SCUIDecoration decoObj_;

    void Awake() {
        // Each instance that wakes replaces the static reference, so getInstance works on the most
        // recently woken one.
        SCTicketsPopUp.instance = this;
    }

    public static SCTicketsPopUp getInstance() {
        // Precondition: Awake must have run, since the static field is dereferenced without a
        // check.
        instance.updateAvailableTicketsCount();
        instance.adjustLabels();
        SoundManager.sharedSoundManager().playButtonTapMusic();
        return SCTicketsPopUp.instance;
    }

    private void adjustLabels() {
        titleLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("TICKETS_TITLE");
        descrptionLbl_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("COLLECT_TICKETS_MESSAGE");

        // Slot order follows this list: index 0 fills the first slot through index 3 for the
        // fourth.
        ELArray items = VGObject.getCategory(2, 11).getItems().getAllValuesN();
        for (int i = 0, l = items.count(); i < l; i++) {
            SCVGTicketItem item = (SCVGTicketItem)items.getValueAtIndex(i);
            assignPrice(item, i);
        }
    }

    private void assignPrice(SCVGTicketItem item, int index) {
        // With no default case, items at index 4 or above are ignored, and with fewer than four
        // items the remaining slots keep their previous key, cost and sprite.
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
        // The price text is always written first; a null sprite from LoadSprite leaves the image's
        // current sprite in place rather than clearing it.
        Sprite sprite = SCUtil.LoadSprite(imgStr);
        if (sprite) {
            img.sprite = sprite;
        }
    }

    public void updateAvailableTicketsCount() {
        // could improven. not really efficient. and assume that their order is like metaId.
        ELMap aiAvaliableTicketMap_ = SCGameState.sharedGameState().getUser().getTicketsMap();
        // Returning early on a missing map or key list leaves every count label unchanged.
        if (aiAvaliableTicketMap_ == null ){
            return;
        }
        ELArray allKeys = aiAvaliableTicketMap_.getAllKeysN();
        if (allKeys == null) {
            return;
        }

        for (int i = 0, l = allKeys.count(); i < l; i++) {
            string eachKey = allKeys.getStringValueAtIndex(i, "");
            // An empty key skips only its own index, so the slot for that position keeps its old
            // text while later keys still go to their own positions.
            if (eachKey != "") {
                int count = aiAvaliableTicketMap_.getIntValueForKey(eachKey, 0);
                // The slot is chosen by the key's position, not its value: with keys at index 0 to
                // 4, the key at index 2 fills ticket3Count_ and the key at index 4 is ignored.
                switch (i) {
                case 0:
                    ticket1Count_.text = count.ToString();
                    break;
                case 1:
                    ticket2Count_.text = count.ToString();
                    break;
                case 2:
                    ticket3Count_.text = count.ToString();
                    break;
                case 3:
                    ticket4Count_.text = count.ToString();
                    break;
                }
            }
        }
    }

    //[-----close button pressed-----]
    public void closeButtonPressed() {
        SoundManager.sharedSoundManager().playCancelEffect();
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
    }

    public void buyTicketForMetaKeyAndCost(string metaKey, int cost) {
        SCResourceChecker checker = new SCResourceChecker(this);
        // When the gem check fails nothing below runs, so no ticket is added, nothing is charged
        // and the counts stay as they are.
        if (checker.canPurchaseItemWithPrice(cost, kGPremiumItemType.kItemGem, true, false)) {
            SCGameState.sharedGameState().stopPosting();
            SCGameState.sharedGameState().getUser().updateTicketsByMetaId(metaKey, kGArithmaticOperationType.kGArithmaticAdd, 1);
            // Every ticket purchase passes the same fixed label as the item name, whichever slot
            // was bought.
            checker.performPurchaseActionWithPrice("", cost, kGPremiumItemType.kItemGem, "TICKETPURCHASED", false);
            SCGameState.sharedGameState().resumePosting();

            // Only the counts are refreshed after a buy; prices and sprites are left as they were.
            updateAvailableTicketsCount();
            SoundManager.sharedSoundManager().playSpeedUpEffect();
        }
    }

    // ReSharper disable once InconsistentNaming
    public void buyTicket1Pressed() {
        // Each handler uses the key and cost stored for its slot by the last adjustLabels.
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
