using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The seasonal offer bundle popup. Its offer is read at start from the "OfferBundle" text asset
/// ({"Offer":{...}}); SCControlLayer shows it after match-three rewards while the offer is enabled.
/// The purchase goes through SCInAppOverlay, which also grants what the product holds.
/// </summary>
public class OfferBundleScript : SCBasePopUp, SCInAppOverlayDelegate
{
    private const string OFFER_ASSET_NAME = "OfferBundle";

    private static OfferBundleScript instance;

    /// <summary>
    /// True once an offer was read; Data is only meaningful then.
    /// </summary>
    public bool OfferLoaded = false;

    public OfferJson Data;

    [SerializeField]
    private Text titleLabel_;
    [SerializeField]
    private Text descLabel_;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        TextAsset offerAsset = Resources.Load<TextAsset>(OFFER_ASSET_NAME);
        if (offerAsset != null)
        {
            Data = JsonUtility.FromJson<OfferJson>(offerAsset.text);
            OfferLoaded = (Data != null && Data.Offer != null);
        }
    }

    public static OfferBundleScript getInstance()
    {
        return instance;
    }

    public override void PopupAnimation()
    {
        titleLabel_.text = Data.Offer.title;
        descLabel_.text = Data.Offer.description;
        base.PopupAnimation();
    }

    public void buyButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        SCInAppOverlay.sharedInstance().buyItem(Data.Offer.productId, this, false);
    }

    public void closeButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playCancelEffect();
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
    }

    #region SCInAppOverlayDelegate
    /// <summary>
    /// A bought offer closes the popup; a failed one leaves it open.
    /// </summary>
    public void inAppSuccessForIdentifier()
    {
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
    }

    public void inAppSuccessForIdentifierBeforeForcePost()
    {
    }

    public void inAppPurchaseSuccessForIdentifier()
    {
    }

    public void inAppFailedForIdentifier()
    {
    }

    public void inAppRestoreSuccess()
    {
    }

    public void inAppRestoreFailed()
    {
    }
    #endregion
}
