using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The offers board opened from the news button: the custom offers of the downloaded offer list,
/// one cell each. Opening it marks the current offer list as seen.
/// </summary>
public class SCCustomOfferLayer : SCBasePopUp, IEnhancedScrollerDelegate
{
    private static SCCustomOfferLayer instance;

    [SerializeField]
    private EnhancedScroller scroller;
    [SerializeField]
    private SCCustomOfferCell cellViewPrefab;
    [SerializeField]
    private Text titleLabel_;
    [SerializeField]
    private Text emptyLabel_;

    private ELArray offers_ = new ELArray();

    /// <summary>
    /// The scroller asks this instance for its cells, so it must be set before any ReloadData call.
    /// </summary>
    void Awake()
    {
        instance = this;
        scroller.Delegate = instance;
    }

    public static SCCustomOfferLayer getInstance()
    {
        SCCustomOfferManager offerManager = SCGameState.sharedGameState(true).getCustomOfferManager();
        ELArray offers = offerManager.getOffersData();
        instance.offers_ = (offers != null) ? offers : new ELArray();
        offerManager.updateNotificationStatus();

        instance.titleLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("OFFERS_TITLE");
        instance.emptyLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("OFFERS_EMPTY");
        instance.emptyLabel_.enabled = instance.offers_.count() == 0;
        instance.scroller.ReloadData();
        return instance;
    }

    public void closeButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playCancelEffect();
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
    }

    #region Cell methods
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return offers_.count();
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every offer row has a fixed height of 260.
        return 260;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        SCCustomOfferCell cell = scroller.GetCellView(cellViewPrefab) as SCCustomOfferCell;
        cell.updateCell((SCCustomOfferModel)offers_.getValueAtIndex(dataIndex));
        return cell;
    }
    #endregion
}
