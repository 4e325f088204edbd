using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using System;

/// <summary>
/// Scrolling list that shows two languages per row.
/// </summary>
public class SCInviteFriends : SCBasePopUp, IEnhancedScrollerDelegate {
    public static SCInviteFriends instance;

    private ELArray languages;
    public bool languageChanged_;
    private SCLanguageCell selectedCell;
    public Text titleLabel;
    public SCLanguageCell cellViewPrefab;
    public EnhancedScroller scroller;

    /// <summary>
    /// Starts with an empty language list, so the scroller shows no rows until languages are added.
    /// </summary>
    void Awake ()
    {
        instance = this;
        languages = new ELArray ();
        scroller.Delegate = this;
    }

    /// <summary>
    /// Requires an instance that has already run Awake. Otherwise instance is null here.
    /// </summary>
    public static SCInviteFriends getInstance ()
    {
        instance.titleLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR ("INVITE_FRIENDS_SEND_INVITE_TEXT");
        return instance;
    }

    #region ENHANCEDSCROLLER DELEGATE
    public int GetNumberOfCells (EnhancedScroller scroller)
    {
        // Two languages per row, rounded up. For example, 5 languages gives 3 rows.
        return Mathf.CeilToInt (this.languages.count () / 2f);
    }

    /// <summary>
    /// This tells the scroller the size of a cell.
    /// </summary>
    /// <returns>The cell view size.</returns>
    /// <param name="scroller">Scroller.</param>
    /// <param name="dataIndex">Data index.</param>
    public float GetCellViewSize (EnhancedScroller scroller, int dataIndex)
    {
        // Every row has the same fixed height.
        return 259;
    }

    /// <summary>
    /// This function is called by the scroller when it requests a cell from us.
    /// </summary>
    /// <returns>The cell view.</returns>
    /// <param name="scroller">Scroller.</param>
    /// <param name="dataIndex">Data index.</param>
    /// <param name="cellIndex">Cell index.</param>
    public EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        int actualIndex = dataIndex;
        var cell = scroller.GetCellView (cellViewPrefab) as SCLanguageCell;
        // Row n holds languages 2n and 2n+1. For an odd count, the last row's second slot is null.
        int itemIndex1 = (dataIndex * 2);
        int itemIndex2 = (dataIndex * 2) + 1;
        if (itemIndex2 < this.languages.count ()) {
            cell.updateCell ((SCLanguageCellInfo)this.languages.getValueAtIndex (itemIndex1),
                (SCLanguageCellInfo)this.languages.getValueAtIndex (itemIndex2));
        }
        else {
            cell.updateCell ((SCLanguageCellInfo)this.languages.getValueAtIndex (itemIndex1), null);
        }
        return cell;
    }
    #endregion

    public void closeButtonPressed ()
    {
        SCGameState.sharedGameState ().getPopUpManager ().removeCurrentPopUp ();
    }
}
