/*
 * Shows a custom item offer in one of two layouts: a rewarded-video free item, or a double bonus
 * offer to buy. getInstance stores the key, type and delegate on this object, and onEnter builds
 * the layout through setUI from those values, so getInstance has to come first. The close action
 * plays the cancel sound and asks the pop-up manager to remove the current pop-up. The watch/buy
 * action forwards to the delegate's btnBuyOfferPressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SCCustomItemPopUp : SCBasePopUp
{
    string itemKey;
    kCustomItemPopUpType popUpType;

    SCCustomOfferDelegate _delegate;

    GameObject btnsMenu;
    Text lblTitle;
    Text lblBtnOk;

    GameObject nodeFreeItem;
    Image spItemIcon;
    GameObject btnCross;
    GameObject btnSkipAd;
    Text lblSkipAd;
    Image spBackground;

    GameObject btnOkay;

    GameObject nodeDoubleBonus;

    Text lblDesFreeItem;
    Text lblDesDailyBonus;

    /// <summary>
    /// Starts with type None and no delegate. If setUI runs before getInstance, it takes the
    /// double-offer branch and leaves the item icon unset.
    /// </summary>
    private SCCustomItemPopUp()
    {
        itemKey = "";
        _delegate = null;
        popUpType = kCustomItemPopUpType.kCustomPopUpTypeNone;
        btnOkay = null;
        btnCross = null;
        lblTitle = null;
        btnsMenu = null;
        lblBtnOk = null;
        spItemIcon = null;
        btnSkipAd = null;
        lblSkipAd = null;
        spBackground = null;
        nodeFreeItem = null;
        nodeDoubleBonus = null;
        lblDesFreeItem = null;
        lblDesDailyBonus = null;
    }

    /// <summary>
    /// This returns this pop-up, configured with the given type, delegate and key.
    /// </summary>
    public SCCustomItemPopUp getInstance(kCustomItemPopUpType pType, SCCustomOfferDelegate pdelegate, String pKey)
    {
        SCCustomItemPopUp instance_ = this;
        instance_.itemKey = pKey;
        instance_.popUpType = pType;
        instance_._delegate = pdelegate;
        return instance_;
    }


    void onEnter()
    {
        setUI();
    }

    void setUI()
    {
        // Only the rewarded-video type gets this layout; every other value, including None, falls
        // through to the double-offer branch.
        if (popUpType == kCustomItemPopUpType.kCustomPopUpTypeRewardedVideo)
        {
            // Alpha 0 keeps the background component but makes it fully transparent for the
            // free-item layout.
            spBackground.color = new Color(1, 1, 1, 0);
            lblTitle.gameObject.SetActive(false);
            nodeFreeItem.gameObject.SetActive(true);
            btnCross.gameObject.SetActive(false);
            lblSkipAd.gameObject.SetActive(true);
            btnSkipAd.gameObject.SetActive(true);

            lblSkipAd.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TEXT_NOT_NOW);
            lblBtnOk.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TEXT_WATCH_VIDEO);

            lblDesFreeItem.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TEXT_CUSTOM_ITEM_DETAIL_FREE_ITEM);
            // itemKey is turned into a thumbnail path, which is then loaded as the icon sprite.
            spItemIcon.sprite = SCUtil.LoadSprite(SCUtil.getThumnailImagePath(itemKey));
        }
        else
        {
            // This branch enables the double-bonus node and sets its texts, but it does not change
            // the visibility of the free-item node, cross button or skip button.
            nodeDoubleBonus.gameObject.SetActive(true);
            lblBtnOk.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("DAILY_LOGIN_BONUS_BUY");
            lblTitle.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TEXT_CUSTOM_ITEM_TITLE_DOUBLE_OFFER);
            lblDesDailyBonus.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_TEXT_CUSTOM_ITEM_DETAIL_DOUBLE_OFFER);
        }

    }

    public void removePopUp()
    {
    }

    void closeButtonPressed()
    {
        SoundManager.sharedSoundManager().playCancelEffect();
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
    }

    void showRewardedVideo()
    {
        // Without a delegate, the button does nothing.
        if (_delegate != null)
        {
            _delegate.btnBuyOfferPressed();
        }
    }
}
