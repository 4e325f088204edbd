/*
 * Warns that an action needs items, shows up to three item thumbnails and a message, and reports
 * the player's choice back to the layer that opened it. getInstance stores the caller layer and
 * the item map, hides the second and third images, renders the thumbnails and sets the texts,
 * using a localized message when msg equals a fixed token. Confirm closes the popup, checks the
 * resources again through SCResourceChecker and calls resourceNeededCallback(true) only when that
 * check passes, while cancel calls it with false.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCUseLastCrop : SCBasePopUp {
    public static SCUseLastCrop Instance;

    [SerializeField]
    private Image useItemImg1;
    [SerializeField]
    private Image useItemImg2;
    [SerializeField]
    private Image useItemImg3;
    [SerializeField]
    private Text titleLabel;
    [SerializeField]
    private Text descLabel;
    [SerializeField]
    private Image backgroundSprite_;

    private SCLayer refObj_;
    private ELMap itemsMap_;
    private string msgString_;

    void Awake() {
        if (SCUseLastCrop.Instance == null) {
            SCUseLastCrop.Instance = this;
        }
    }

    public SCUseLastCrop getInstance(ELArray resources, SCLayer obj, ELMap itemsMap, string msg) {
        // refObj_ is set on the static Instance while itemsMap_ is set on this object, so both
        // land on the same popup only when getInstance is called on Instance.
        SCUseLastCrop.Instance.refObj_ = obj;
        this.itemsMap_ = itemsMap;
        // Images two and three are hidden on every call so that a shorter list does not leave
        // thumbnails from an earlier call; renderImages turns on only the ones it fills.
        useItemImg2.enabled = false;
        useItemImg3.enabled = false;

        this.renderImages(resources);
        // msg must not be null, since Equals is called on it.
        if (msg.Equals("default_msg")) {
            msgString_ = ELLocaleManager.EL_LOCAL_VALUE_CHAR("MESSAGE_USE_LAST_CROP");
            descLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("MESSAGE_USE_LAST_CROP");
        } else {
            msgString_ = msg;
            descLabel.text = msg;
        }

        titleLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("WARNING_LABEL");
        return SCUseLastCrop.Instance;
    }

    void renderImages(ELArray resources) {
        int size = resources.count();
        // With 2 resources the remainder is 2 and the padding 1, so two images show; with 1 the
        // padding is 2 and only the first shows; with 3 the remainder is 0 and all three show;
        // with 4 the remainder is 1, the padding 2, and only the first shows.
        int remainder = size % 3;
        int padding = 0;
        if (remainder != 0) {
            padding = 3 - remainder;
        }

        // The first entry is read without a count check, so resources needs at least one item.
        SCResourceNeededInfo info1 = (SCResourceNeededInfo)resources.getValueAtIndex(0);
        string path = SCUtil.getThumnailImagePath(info1.getRequireItemKey());
        useItemImg1.sprite = SCUtil.LoadSprite(path);

        if (padding == 1) {
            //[-Second image (which would be populated as a second item)-]
            useItemImg2.enabled = true;
            SCResourceNeededInfo info2 = (SCResourceNeededInfo)resources.getValueAtIndex(1);
            string path2 = SCUtil.getThumnailImagePath(info2.getRequireItemKey());
            useItemImg2.sprite = SCUtil.LoadSprite(path2);
        } else if (padding == 2) {
            //[-enabled= false(no image)-]
        } else {
            useItemImg2.enabled = true;
            useItemImg3.enabled = true;
            //[-For Second Image and third image-]
            SCResourceNeededInfo info2 = (SCResourceNeededInfo)resources.getValueAtIndex(1);
            string path2 = SCUtil.getThumnailImagePath(info2.getRequireItemKey());
            useItemImg2.sprite = SCUtil.LoadSprite(path2);

            SCResourceNeededInfo info3 = (SCResourceNeededInfo)resources.getValueAtIndex(2);
            string path3 = SCUtil.getThumnailImagePath(info3.getRequireItemKey());
            useItemImg3.sprite = SCUtil.LoadSprite(path3);
        }
    }

    public void confirmButtonPressed() {
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
        PopupGUI.SetActive(false);
        // The popup is removed and PopupGUI hidden before the check, so when refObj_ is missing or
        // the check fails the caller gets no callback at all.
        if (refObj_ && new SCResourceChecker(refObj_).checkResourcesAvailablity(this.itemsMap_, msgString_, true)) {
            refObj_.resourceNeededCallback(true);
        }
    }

    public void cancelButtonPressed() {
        if (refObj_) {
            refObj_.resourceNeededCallback(false);
        }
        // Cancel calls back before removing the popup, the reverse of confirm's order.
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
    }
}
