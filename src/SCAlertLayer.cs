/*
 * Shows a pop-up with a title, a message and a localized OK label, in either a plain message mode
 * or a credit mode that lists up to three reward slots. Each getInstance overload fills the texts,
 * stores the delegate and the mode flag, and then calls checkAndVisibleValidViewFields. That order
 * matters, because the visibility step reads the availability flags that the credit overload of
 * setLabelTexts has just set. The credit overload also moves slot 1 or slot 3 to the middle slot's
 * position when only that one slot has content, and saves the layout positions the first time so
 * they can be restored.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCAlertLayer : SCBasePopUp
{
    private GameObject formNode;
    private GameObject buttonsMenu_;
    private Text titleLabel;
    private Image BackgroundSp_;
    private Button closeButton_;
    private Button tickButton;
    private Text emailLabel;
    private Text okButtonLabel;
    private Text userNameLabel;
    private Text messageLabel_;
    private Text emailTextLabel;
    private Text userNameTextLabel;
    private SCAlertLayerDelegate delegate_;
    private Image gemRewardRacon_;
    private Text gemRewardMsg_;
    private Image creditItemImg1_;
    private Image creditItemImg2_;
    private Image creditItemImg3_;
    private Text creditItemLabel1_;
    private Text creditItemLabel2_;
    private Text creditItemLabel3_;
    private bool isCreditPopup_;
    private bool isCreditItem1Available_;
    private bool isCreditItem2Available_;
    private bool isCreditItem3Available_;
    /// <summary>
    /// Set once the original slot 1 and slot 3 positions have been captured, so later calls restore
    /// those positions instead of saving a position that was already moved.
    /// </summary>
    private bool creditSlotPositionsSaved_;
    private Vector3 creditItemLabel1Pos_;
    private Vector3 creditItemImg1Pos_;
    private Vector3 creditItemLabel3Pos_;
    private Vector3 creditItemImg3Pos_;

    /// <summary>
    /// Holds the first SCAlertLayer that ran Awake; later instances do not replace it.
    /// </summary>
    public static SCAlertLayer instance_;

    private void Awake()
    {
        if (instance_ == null)
        {
            instance_ = this;
        }
    }

    /// <summary>
    /// Fills the labels and switches to plain message mode. The return value is the static
    /// instance_, which can be a different object from the one these fields were written on if more
    /// than one SCAlertLayer exists.
    /// </summary>
    public SCAlertLayer getInstance(string titleText, string messageText, SCAlertLayerDelegate __delegate)
    {
        setLabelTexts(titleText, messageText);
        delegate_ = __delegate;
        isCreditPopup_ = false;
        checkAndVisibleValidViewFields();
        return instance_;
    }

    /// <summary>
    /// Credit mode entry point: the three strings decide which reward slots are shown and where
    /// they are placed.
    /// </summary>
    public SCAlertLayer getInstance(string titleText, string messageText, string creditString1, string creditString2, string creditString3, SCAlertLayerDelegate delegate__)
    {
        setLabelTexts(titleText, messageText,  creditString1,  creditString2,  creditString3);
        delegate_ = delegate__;
        isCreditPopup_ = true;
        checkAndVisibleValidViewFields();
        return instance_;
    }

    /// <summary>
    /// Passes the base class result through unchanged; no setup is added here.
    /// </summary>
    public bool init()
    {
        if (!base.init())
        {
            return false;
        }
        return true;
    }

    public void removePopUp()
    {
    }

    public void showForm(string userName, string emailId)
    {
    }

    private void setLabelTexts(string titleText, string messageText)
    {
        titleLabel.text = titleText;
        messageLabel_.text = messageText;
        gemRewardMsg_.text = messageText;
        okButtonLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_OK");
    }

    /// <summary>
    /// The availability flags and the moved slot positions are reset on each call, so a slot is
    /// only visible when its string is not empty.
    /// </summary>
    private void setLabelTexts(string titleText, string messageText, string creditString1, string creditString2, string creditString3)
    {
        isCreditItem1Available_ = false;
        isCreditItem2Available_ = false;
        isCreditItem3Available_ = false;
        // The saved positions come from the scene layout on the first credit call. The next four
        // lines put slots 1 and 3 back there before any repositioning happens below.
        if (!creditSlotPositionsSaved_)
        {
            creditItemLabel1Pos_ = creditItemLabel1_.transform.position;
            creditItemImg1Pos_ = creditItemImg1_.transform.position;
            creditItemLabel3Pos_ = creditItemLabel3_.transform.position;
            creditItemImg3Pos_ = creditItemImg3_.transform.position;
            creditSlotPositionsSaved_ = true;
        }
        creditItemLabel1_.transform.position = creditItemLabel1Pos_;
        creditItemImg1_.transform.position = creditItemImg1Pos_;
        creditItemLabel3_.transform.position = creditItemLabel3Pos_;
        creditItemImg3_.transform.position = creditItemImg3Pos_;
        titleLabel.text = titleText;
        messageLabel_.text = messageText;
        // The credit mode shows gemRewardMsg_ instead of messageLabel_, so the message is written
        // to both labels.
        gemRewardMsg_.text = messageText;
        // A slot counts as available only for a non-null, non-empty string. For example, ("10
        // gems", "", null) enables slot 1 only.
        if (!string.IsNullOrEmpty(creditString1) && creditString1.Length > 0)
        {
            isCreditItem1Available_ = true;
            creditItemLabel1_.text = creditString1;
        }
        if (!string.IsNullOrEmpty(creditString2) && creditString2.Length > 0)
        {
            isCreditItem2Available_ = true;
            creditItemLabel2_.text = creditString2;
        }
        // The third string is not shown as text. It is passed to SCUtil.getThumnailImagePath as an
        // item key, and the result picks the slot 3 sprite.
        if (!string.IsNullOrEmpty(creditString3) && creditString3.Length > 0)
        {
            isCreditItem3Available_ = true;
            string creditItemThumnail = SCUtil.getThumnailImagePath(creditString3);
            // An empty path keeps whatever sprite slot 3 already had.
            if (creditItemThumnail != "")
            {
                creditItemImg3_.sprite = SCUtil.LoadSprite(creditItemThumnail);
            }
        }
        // When only slot 1 has content, it takes over slot 2's full position so the single entry
        // sits in the middle. For example, ("A", "", "") moves label 1 and image 1 to where label
        // 2 and image 2 are.
        if (isCreditItem1Available_ && !isCreditItem2Available_ && !isCreditItem3Available_)
        {
            creditItemLabel1_.transform.position = creditItemLabel2_.transform.position;
            creditItemImg1_.transform.position = creditItemImg2_.transform.position;
        }
        else if (!isCreditItem1Available_ && !isCreditItem2Available_ && isCreditItem3Available_)
        {
            // When only slot 3 has content, it keeps its own x, takes slot 2's y and sets z to 0.
            // Any other combination leaves the restored positions as they are.
            creditItemLabel3_.transform.position = new Vector3(creditItemLabel3_.transform.position.x, creditItemLabel2_.transform.position.y, 0);
            creditItemImg3_.transform.position = new Vector3(creditItemImg3_.transform.position.x, creditItemImg2_.transform.position.y, 0);
        }
        okButtonLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("NETWORK_ACTION_OK");
    }

    /// <summary>
    /// Turns on only the components for the current mode. In credit mode, each slot's image and
    /// label follow its availability flag; plain mode hides every credit and gem component.
    /// </summary>
    private void checkAndVisibleValidViewFields()
    {
        if(isCreditPopup_)
        {
            messageLabel_.enabled = false;
            gemRewardMsg_.enabled = true;
            gemRewardRacon_.enabled = true;
            creditItemImg1_.enabled = isCreditItem1Available_;
            creditItemImg2_.enabled = isCreditItem2Available_;
            creditItemImg3_.enabled = isCreditItem3Available_;
            creditItemLabel1_.enabled = isCreditItem1Available_;
            creditItemLabel2_.enabled = isCreditItem2Available_;
            creditItemLabel3_.enabled = isCreditItem3Available_;
        }
        else
        {
            messageLabel_.enabled = true;
            gemRewardMsg_.enabled = false;
            gemRewardRacon_.enabled = false;
            creditItemImg1_.enabled = false;
            creditItemImg2_.enabled = false;
            creditItemImg3_.enabled = false;
            creditItemLabel1_.enabled = false;
            creditItemLabel2_.enabled = false;
            creditItemLabel3_.enabled = false;
        }
    }
}
