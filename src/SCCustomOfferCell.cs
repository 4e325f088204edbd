using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// List cell of the offers popup for one custom offer; its buy button hands the offer to the
/// custom offer manager.
/// </summary>
public class SCCustomOfferCell : EnhancedScrollerCellView
{
    [SerializeField]
    private Image offerImage_;
    [SerializeField]
    private Text titleLabel_;
    [SerializeField]
    private Text descLabel_;
    [SerializeField]
    private Text priceLabel_;

    private SCCustomOfferModel offerModel_;

    public void updateCell(SCCustomOfferModel offerModel)
    {
        offerModel_ = offerModel;
        offerImage_.sprite = SCUtil.LoadSprite(offerModel.getImageName());
        titleLabel_.text = offerModel.getTitleText();
        descLabel_.text = offerModel.getDescriptionText();
        priceLabel_.text = "" + offerModel.getPackagePrice();
    }

    public void buyButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        SCGameState.sharedGameState(true).getCustomOfferManager().handleCellTap(offerModel_);
    }
}
