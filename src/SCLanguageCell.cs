/*
 * Shows two languages side by side in one scroller row and switches the game language when one is
 * picked. updateCell fills both halves from the info objects and keeps each half's language code
 * and flag path. cellIconTouched records which half was touched, and LanguageClicked reads that
 * choice through getLanguageCode to change, save and apply the language before closing the
 * language selection popup. The half whose code matches the saved language loads its image with an
 * "_unchecked" suffix, which marks the current language.
 */
using UnityEngine;
using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;

public class SCLanguageCell : EnhancedScrollerCellView {

    [SerializeField]
    Text cell1_countryName;
    [SerializeField]
    Image cell1_backgroundImage;
    [SerializeField]
    Text cell2_countryName;
    [SerializeField]
    Image cell2_backgroundImage;

    /// <summary>
    /// Which half was last touched; the scale, code and flag-path lookups all branch on it and
    /// return nothing or "" while neither half is set.
    /// </summary>
    kSelectedItemCell selectedCell;


    SCLanguageCellInfo languageCellItem1;
    SCLanguageCellInfo languageCellItem2;
    /// <summary>
    /// Copies of the shown codes and flag paths, so a later click can be resolved without keeping
    /// the info objects around.
    /// </summary>
    string cell1_langCode_;
    string cell2_langCode_;
    string cell1_flagPath_;
    string cell2_flagPath_;

    /// <summary>
    /// Updates the cell.
    /// </summary>
    /// <param name="languageCellItem1">First language of the cell.</param>
    /// <param name="languageCellItem2">Second language of the cell, or null.</param>
    public void updateCell (SCLanguageCellInfo languageCellItem1, SCLanguageCellInfo languageCellItem2)
    {
        // The saved language is read from PlayerPrefs on every refresh, so cells refreshed after a
        // change pick up the new marker without being told; -1 is passed when nothing has been
        // saved.
        string currLangStr = VGUtil.getLanguageStringFromCode ((kVGLangugaeCode)PlayerPrefs.GetInt ("currentLangCode", -1));
        string imagePathStr = "";
        if (languageCellItem1 != null) {
            cell1_countryName.text = languageCellItem1.getLanguageName ();
            int shouldControlCurrentLangChange = (currLangStr == languageCellItem1.getLanguageCode ()) ? 1 : 0;
            imagePathStr = languageCellItem1.getImagePath ();
            // The suffix goes on the sprite path only, while the plain path is kept in
            // cell1_flagPath_, so the flag path never carries the marker.
            if (shouldControlCurrentLangChange == 1)
                imagePathStr += "_unchecked";

            cell1_backgroundImage.sprite = SCUtil.LoadSprite (imagePathStr);

            cell1_langCode_ = languageCellItem1.getLanguageCode ();
            cell1_flagPath_ = languageCellItem1.getImagePath ();
        }

        if (languageCellItem2 != null) {
            cell2_countryName.text = languageCellItem2.getLanguageName ();
            int shouldControlCurrentLangChange = (currLangStr == languageCellItem2.getLanguageCode ()) ? 1 : 0;
            cell2_langCode_ = languageCellItem2.getLanguageCode ();
            cell2_flagPath_ = languageCellItem2.getImagePath ();
            imagePathStr = languageCellItem2.getImagePath ();
            if (shouldControlCurrentLangChange == 1)
                imagePathStr += "_unchecked";
            cell2_backgroundImage.sprite = SCUtil.LoadSprite (imagePathStr);
            cell2_backgroundImage.enabled = true;
            cell2_countryName.enabled = true;
        }
        else {
            cell2_backgroundImage.enabled = false;
            cell2_countryName.enabled = false;

            cell2_langCode_ = "";
            cell2_flagPath_ = "";
        }
    }

    /// <summary>
    /// Cells the icon touched.
    /// </summary>
    /// <param name="index">Index.</param>
    public void cellIconTouched (int index)
    {
        // A touch counts only on a visible half, which is how the hidden second half of the last
        // row is kept from becoming the selection.
        if (index == 1 && cell1_backgroundImage.enabled == true) {
            selectedCell = kSelectedItemCell.kItemCell1;
        }

        if (index == 2 && cell2_backgroundImage.enabled == true) {
            selectedCell = kSelectedItemCell.kItemCell2;
        }
    }

    /// <summary>
    /// Cells the icon scale up.
    /// </summary>
    /// <param name="flag">If set to <c>true</c> flag.</param>
    void cellIconScaleUp (bool flag)
    {
        Image img = null;
        if (selectedCell == kSelectedItemCell.kItemCell1) {
            img = cell1_backgroundImage;
        }

        if (selectedCell == kSelectedItemCell.kItemCell2) {
            img = cell2_backgroundImage;
        }

        if (img)
            img.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
    }

    /// <summary>
    /// Cells the icon scale down.
    /// </summary>
    /// <param name="flag">If set to <c>true</c> flag.</param>
    void cellIconScaleDown (bool flag)
    {
        Image img = null;
        if (selectedCell == kSelectedItemCell.kItemCell1) {
            img = cell1_backgroundImage;
        }

        if (selectedCell == kSelectedItemCell.kItemCell2) {
            img = cell2_backgroundImage;
        }

        if (img)
            img.transform.localScale = Vector3.one;
    }   

    /// <summary>
    /// Returns the code of the touched half, or "" if neither half has been touched yet.
    /// </summary>
    string getLanguageCode ()
    {
        if (selectedCell == kSelectedItemCell.kItemCell1)
            return cell1_langCode_;
        else if (selectedCell == kSelectedItemCell.kItemCell2)
            return cell2_langCode_;
        else
            return "";
    }

    void updateSelectedCell ()
    {
    }

    string getCountryFlagPath ()
    {
        if (selectedCell == kSelectedItemCell.kItemCell1)
            return cell1_flagPath_;
        else if (selectedCell == kSelectedItemCell.kItemCell2)
            return cell2_flagPath_;
        else
            return "";
    }

    public void LanguageClicked () {

        string currLang_ = getLanguageCode ();
        string currLangStr = VGUtil.getLanguageStringFromCode ((kVGLangugaeCode)PlayerPrefs.GetInt ("currentLangCode", -1));
        // Picking the language already in use just closes the popup, with no reload or save.
        if (currLang_ == currLangStr) {
            SCSelectLanguagePopUp.instance.closeButtonPressed ();
            return;
        }

        kVGLangugaeCode langCode = VGUtil.getLanguageCodeFromString (currLang_);
        // If the change is refused, nothing below runs and the popup stays open with the old
        // language.
        if (SCUtil.changeCurrentLanguageWith (langCode)) {
            // The code is saved before the scroller reloads, because updateCell reads this key to
            // decide which cell gets the "_unchecked" image.
            PlayerPrefs.SetInt ("currentLangCode", (int)langCode);
            PlayerPrefs.Save ();
            SCSelectLanguagePopUp.getInstance ().languageChanged_ = true;
            if (PlayerPrefs.GetInt(Constants.FIRST_TIME_LANGUAGE_POPUP,0) == 1)
                SCMainController.sharedMainController ().checkToAddDailyLoginRaccon ();
            SCGameState.sharedGameState ().getUser ().setLanguageCode (currLang_);
            SCSelectLanguagePopUp.instance.titleLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR ("SELECT_LANGUAGE_TEXT");
            // Title, rows, shop labels and rewards data are refreshed in the new language before
            // the popup closes.
            SCSelectLanguagePopUp.instance.scroller.ReloadData (0);
            SCShopScene.Instance.updateLabels ();
            SCJsonManager.sharedSCJsonManager ().ReloadRewardsData ();
            SCSelectLanguagePopUp.instance.closeButtonPressed ();
        }
    }
}
