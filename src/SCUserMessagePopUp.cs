/*
 * Shows a message popup built from an SCUserMessageMeta and dispatches its buttons by the meta's
 * action event. The instance in the scene registers itself in Awake, and getInstance fills that
 * instance with the meta and builds its views, so Awake has to run first. With an image, the popup
 * shows the image and a short description; without one, it shows a large description alone. Close
 * quits only on a forced upgrade, and confirm maps each action to quitting, opening a URL,
 * dismissing the startup popup or opening a store or the shop.
 */
using UnityEngine;
using UnityEngine.UI;


public class SCUserMessagePopUp : SCBasePopUp {
    
    [SerializeField] private GameObject  buttonMenu_;
    [SerializeField] private Text lblLater_;
    [SerializeField] private Image imageSprite_;
    [SerializeField] private Text titleLable_;
    [SerializeField] private GameObject  laterBtn_;
    [SerializeField] private Text smallDescLable_;
    [SerializeField] private Text largeDescLable_;
    [SerializeField] private GameObject  crossButton_;
    [SerializeField]private  Text confirmButtonLabel_;
    private static SCUserMessagePopUp instance;
    /// <summary>
    /// Set to true on the paths that only dismiss the popup, and on a prestitial action that has no
    /// item id.
    /// </summary>
    private bool showAdsPopUp_=false;
    private bool shouldPerformUpdation_;
    
    private SCUserMessageMeta metaModel_;
    void Awake()
    {
        
        instance = this;
    }
    
    /// <summary>
    /// The meta is assigned before initView because initView reads every label from it. The update
    /// flag is stored after that.
    /// </summary>
    public static SCUserMessagePopUp getInstance(SCUserMessageMeta metaObject, bool shouldPerformUpdation)
    {
        instance.metaModel_ = metaObject;
        instance.initView();
        instance.shouldPerformUpdation_ = shouldPerformUpdation;
        return instance;
    }
    
    /// <summary>
    /// An empty image path switches to the text-only layout.
    /// </summary>
    private void initView()
    {
        string imagePath = metaModel_.getImagePath();
        bool present = true;
        if (imagePath.Equals(""))
        {
            present = false;
        }
        // An empty or null cancel text hides both the later button and its label; the label text
        // is still assigned below.
        if (string.IsNullOrEmpty(metaModel_.getCancelButtonText()))
        {
            laterBtn_.SetActive(false);
            lblLater_.enabled = false;
            
        }
        bool showCrossButton = metaModel_.showCrossButton();
        crossButton_.SetActive(showCrossButton);
        
        imageSprite_.enabled = present;
        
        smallDescLable_.enabled = present;
        largeDescLable_.enabled = (!present);
        
        // The message goes into the small label in both layouts, and also into the large label
        // when there is no image.
        if (!present)
        {
            largeDescLable_.text = metaModel_.getMessage();
        }
        titleLable_.text = metaModel_.getTitle();
        smallDescLable_.text = metaModel_.getMessage();
        lblLater_.text = metaModel_.getCancelButtonText();
        confirmButtonLabel_.text = metaModel_.getConfirmButtonText();
    }
    
    private void removePopUp()
    {
        kUserMessageActionEvent gameEvent = metaModel_.getActionButtonEvent();
    }
    
    /// <summary>
    /// Any event other than a forced upgrade only dismisses the startup popup; a forced upgrade
    /// quits the game, so the message cannot be skipped.
    /// </summary>
    private void closeButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        if (metaModel_.getActionButtonEvent() != kUserMessageActionEvent.kActionForceUpgrade)
        {
            showAdsPopUp_ = true;
            SCGameState.sharedGameState(true).getPopUpManager().removeStartUpPopUp();
            return;
        }
        ELUtil.quitGame();
    }
    
    private void confirmButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        
        kUserMessageActionEvent actionEvent = metaModel_.getActionButtonEvent();
        switch (actionEvent)
        {
            case kUserMessageActionEvent.kActionForceClose:
            {
                ELUtil.quitGame();
                break;
            }
                
            // An optional upgrade also quits after opening the game URL, just as a forced one
            // does.
            case kUserMessageActionEvent.kActionForceUpgrade:
            case kUserMessageActionEvent.kActionOptionalUpgrade:
            {
                string gameURL = VGLoadUtil.getConfigObj().getGameURL();
                ELUtil.openURL(gameURL);
                ELUtil.quitGame();
                break;
            }
            case kUserMessageActionEvent.kActionClosePopUp:
            {
                showAdsPopUp_ = true;
                SCGameState.sharedGameState(true).getPopUpManager().removeStartUpPopUp();
                break;
                
            }
            case kUserMessageActionEvent.kActionClaimGems:
            {
                int gemsToAdd = (int)metaModel_.getAwardedGemsCount();
                break;
            }
            // The gem store path does not close the attribute window, while the coin store path
            // below does.
            case kUserMessageActionEvent.kActionOpenGemStore:
            {
                SCGameState.sharedGameState(true).getPopUpManager().removeStartUpPopUp();
                SCInAppPopUp gemStorePopUp = SCInAppPopUp.instance_.getInstance(kGPremiumItemType.kItemGem);
                SoundManager.sharedSoundManager(true).playButtonTapMusic();
                SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(gemStorePopUp);
                break;
            }
            case kUserMessageActionEvent.kActionOpenCoinStore:
            {
                SCInAppPopUp coinStorePopUp = SCInAppPopUp.instance_.getInstance(kGPremiumItemType.kItemCoin);
                SoundManager.sharedSoundManager(true).playButtonTapMusic();
                SCMainController.sharedMainController(true).removeAttributeWindow(false);
                SCGameState.sharedGameState(true).getPopUpManager().removeStartUpPopUp();
                SCGameState.sharedGameState(true).getPopUpManager().addAndShowPopUp(coinStorePopUp);
                break;
            }
            // A non-empty item id opens the decoration shop at that item. The startup popup is
            // removed whether or not the id is empty.
            case kUserMessageActionEvent.kActionOpenShopForDecoration:
            {
                string decorationId = metaModel_.getNewItemId();
                if (!decorationId.Equals(""))
                {
                    SCControlLayer.sharedControlLayer(true).openShop(kGShopsCategoryType.kGDecorationsShop, decorationId);
                }
                
                SCGameState.sharedGameState(true).getPopUpManager().removeStartUpPopUp();
                break;
            }
            // Here the item id is used directly as a URL to open.
            case kUserMessageActionEvent.kActionShowPrestitial:
            {
                string itemId = metaModel_.getNewItemId();
                if (!itemId.Equals(""))
                {
                    ELUtil.openURL(itemId);
                }
                else
                {
                    // should show ad
                    showAdsPopUp_ =true;
                }
                
                SCGameState.sharedGameState(true).getPopUpManager().removeStartUpPopUp();
                break;
            }
            case kUserMessageActionEvent.kActionClaimDecoration:
            {
                break;
            }
            default:
            {
                showAdsPopUp_ = true;
                SCGameState.sharedGameState(true).getPopUpManager().removeStartUpPopUp();
                break;
            }
        }
    }
}
