/*
 * Popup for choosing how many dynamite items to use in the mole mine. getInstance prepares the
 * shared instance by loading the dynamite icon, resetting the count and labels, and playing a tap
 * sound. The plus and minus buttons move currentCount_ between the manager's limits, and
 * updatePopUpValues refreshes the wait time, the count colour and the button states after each
 * change. Confirming checks stock through SCResourceChecker and, if enough is available, starts
 * the manager's processing coroutine and closes the popup. The resourceNeededCallback override
 * does the same start after closing.
 */
using UnityEngine;
using UnityEngine.UI;

/* $class
 	@classname SCMoleMinePopUp
  	@created Sep 24, 2014
	@description Displays the mole mine popup
*/

public class SCMoleMinePopUp : SCLayer
{
    /// <summary>
    /// Set in Awake; getInstance dereferences it, so the popup must have woken first.
    /// </summary>
    private static SCMoleMinePopUp mine;
    /// <summary>
    /// Upper limit fetched from the mole mine manager in each updatePopUpValues call.
    /// </summary>
    private int maxCount_;
    /// <summary>
    /// Count chosen by the player. A value of 0 or below is replaced by the manager's minimum on
    /// the next refresh.
    /// </summary>
    private int currentCount_;

    [SerializeField]
    private Image itemIcon_;

    [SerializeField]
    private Text descLabel_;

    [SerializeField]
    private Text itemCount_;

    [SerializeField]
    private Text timeLabel_;

    [SerializeField]
    private Text titleLable_;

    [SerializeField]
    private Image backgroundSp_;

    [SerializeField]
    private Text confirmButtonLabel_;

    [SerializeField]
    private Button plusButton_;

    [SerializeField]
    private Button minusButton_;

    [SerializeField]
    private GameObject mole_image_;

    void Awake()
    {
        mine = this;
    }

    public static SCMoleMinePopUp getInstance()
    {
        mine.initView();
        mine.updateTextLabels();
        SoundManager.sharedSoundManager().playButtonTapMusic();

        return mine;
    }

    public sc_kObjectType getObjectType()
    {
        return sc_kObjectType.sc_kObjectTypeMolePopUp;
    }

    /// <summary>
    /// The popup is closed whatever the result, and processing starts with the current count only
    /// when the result is true.
    /// </summary>
    public override void resourceNeededCallback(bool result, int gemUsed)
    {
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();

        if (result)
        {
            string itemId = SCGameConstants.sharedGameConstants().getTGDynamiteKey();
            StartCoroutine(SCGameState.sharedGameState().getMoleMineManager().startProcessing(itemId, currentCount_));
        }
    }

    private void initView()
    {
        mole_image_.SetActive(true);
        
        string itemId = SCGameConstants.sharedGameConstants().getTGDynamiteKey();

        // The icon is changed only when both the dynamite key and its thumbnail path are
        // non-empty; otherwise the previous sprite stays.
        if (itemId.Length > 0)
        {
            string thumnailPath = SCUtil.getThumnailImagePath(itemId);
            
            if (thumnailPath.Length > 0)
            {
                itemIcon_.sprite = SCUtil.LoadSprite(thumnailPath);
            }
        }
        
        // Minus starts disabled, and updatePopUpValues may then re-enable it depending on the
        // count.
        minusButton_.interactable = false;
        updatePopUpValues();
    }

    public void updateTextLabels()
    {
        descLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_MINE_POPUP_DESC);
        titleLable_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_MINE_POPUP_TITLE);
        confirmButtonLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR(Constants.LOCALIZE_KEY_MINE_POPUP_CONFIRM_LABEL);
    }

    public void plusButtonPressed()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();

        // The limit comes from the last refresh; for example, with max 5 a count of 5 stays at 5.
        if (currentCount_ < maxCount_)
        {
            currentCount_++;
            updatePopUpValues();
        }
    }

    public void closeButtonPressed()
    {
        SoundManager.sharedSoundManager().playCancelEffect();
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
    }

    public void updatePopUpValues()
    {
        SCMoleMineManager moleMgr = SCGameState.sharedGameState().getMoleMineManager();
        maxCount_ = moleMgr.getMaxDynamiteUseLimit();
        // Example: with a manager minimum of 1, a count of 0 becomes 1, while a count of 3 is
        // kept.
        currentCount_ = currentCount_ <= 0 ? moleMgr.getMinDynamiteUseLimit() : currentCount_;

        string formattedWaitTime = SCUtil.getFormattedTime(moleMgr.getWaitTime(currentCount_));
        timeLabel_.text = formattedWaitTime;

        //update Item Count
        string itemId = SCGameConstants.sharedGameConstants().getTGDynamiteKey();
        SCCentralStorageWrapper storageWrapper = SCCentralStorageWrapper.sharedStorageWrapper();

        string imagePath = SCUtil.getThumnailImagePath(itemId);
        int availableCount = storageWrapper.getCountForKey(itemId);

        string formattedItemCount = "x" + currentCount_;
        itemCount_.text = formattedItemCount;

        // The count text uses the fixed RGB colour while the stock covers the chosen amount, and
        // the red constructor otherwise.
        if (currentCount_ <= availableCount)
        {
            itemCount_.color = new Color(102f / 255f, 53f / 255f, 0f);
        }
        else
        {
            itemCount_.color = new Color(255, 0, 0);
        }

        // Button rules: a count of 1 or less enables only plus, a count strictly between 1 and max
        // enables both, and the max check below runs last so it wins. For example, with max 1 and
        // count 1, plus ends disabled and minus enabled.
        if (currentCount_ <= 1)
        {
            plusButton_.interactable = true;
            minusButton_.interactable = false;
        }
        else if (currentCount_ < maxCount_ && currentCount_ > 1)
        {
            plusButton_.interactable = true;
            minusButton_.interactable = true;
        }

        if (currentCount_ == maxCount_)
        {
            plusButton_.interactable = false;
            minusButton_.interactable = true;
        }
    }

    public void minusButtonPressed()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();

        // Decrementing to 0 is allowed here, because updatePopUpValues then lifts 0 back to the
        // manager's minimum.
        if (currentCount_ > 0)
        {
            currentCount_--;
            updatePopUpValues();
        }
    }

    public void confirmButtonPressed()
    {
        mole_image_.SetActive(false);

        SoundManager.sharedSoundManager().playButtonTapMusic();
        SCResourceChecker resourceChecker = new SCResourceChecker(this);
        SCMainController.sharedMainController().showResourceNeedOnCollide = true;
        
        //create error msg
        string errorMessage = ELLocaleManager.EL_LOCAL_VALUE_CHAR("MESSAGE_NOT_ENOUGH_TOOL_DYNAMITE");
        
        string itemId = SCGameConstants.sharedGameConstants().getTGDynamiteKey();
        
        // The checker is given this popup and an error text for missing dynamite. When it reports
        // false, the popup stays open with the mole image already hidden.
        bool hasAvailableResources = resourceChecker.checkResourcesAvailablity(itemId, currentCount_, errorMessage);
        
        if (hasAvailableResources)
        {
            // The processing coroutine runs on this popup's MonoBehaviour and is started before
            // the popup is removed.
            StartCoroutine(SCGameState.sharedGameState().getMoleMineManager().startProcessing(itemId, currentCount_));
            SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
        }
    }
}
