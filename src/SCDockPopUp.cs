using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sends the fishing boat out from the dock: the player picks how many hooks, with one bait each,
/// to use; more hooks take longer and bring more catch.
/// </summary>
public class SCDockPopUp : SCLayer
{
    private static SCDockPopUp dock;
    private int maxCount_;
    private int currentCount_;

    [SerializeField]
    private Image hookIcon_;
    [SerializeField]
    private Image baitIcon_;
    [SerializeField]
    private Text hookCount_;
    [SerializeField]
    private Text baitCount_;
    [SerializeField]
    private Text timeLabel_;
    [SerializeField]
    private Text titleLable_;
    [SerializeField]
    private Text descLabel_;
    [SerializeField]
    private Text confirmButtonLabel_;
    [SerializeField]
    private Button plusButton_;
    [SerializeField]
    private Button minusButton_;

    void Awake()
    {
        dock = this;
    }

    /// <summary>
    /// Resets the count to the dock's minimum and refreshes the icons and labels each time the
    /// popup is fetched.
    /// </summary>
    public static SCDockPopUp getInstance()
    {
        dock.currentCount_ = 0;
        dock.initView();
        SoundManager.sharedSoundManager().playButtonTapMusic();
        return dock;
    }

    private void initView()
    {
        SCGameConstants gameConstants = SCGameConstants.sharedGameConstants();
        hookIcon_.sprite = SCUtil.LoadSprite(SCUtil.getThumnailImagePath(gameConstants.getHookKey()));
        baitIcon_.sprite = SCUtil.LoadSprite(SCUtil.getThumnailImagePath(gameConstants.getBaitKey()));

        titleLable_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("DOCK_POPUP_TITLE");
        descLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("DOCK_POPUP_DESC");
        confirmButtonLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("DOCK_POPUP_CONFIRM_LABEL");

        updatePopUpValues();
    }

    /// <summary>
    /// Keeps the count within the dock's limits and shows the wait it gives. A count shows red
    /// when the player has fewer hooks or baits than it needs; choosing it is still allowed, and
    /// the confirm offers to buy the rest.
    /// </summary>
    public void updatePopUpValues()
    {
        SCDockManager dockManager = SCGameState.sharedGameState().GetDockManager();
        maxCount_ = dockManager.getMaxDynamiteUseLimit();
        int minCount = dockManager.getMinDynamiteUseLimit();
        currentCount_ = currentCount_ < minCount ? minCount : currentCount_;

        timeLabel_.text = SCUtil.getFormattedTime(dockManager.getWaitTime(currentCount_));

        SCGameConstants gameConstants = SCGameConstants.sharedGameConstants();
        SCCentralStorageWrapper storageWrapper = SCCentralStorageWrapper.sharedStorageWrapper();
        updateCountLabel(hookCount_, storageWrapper.getCountForKey(gameConstants.getHookKey()));
        updateCountLabel(baitCount_, storageWrapper.getCountForKey(gameConstants.getBaitKey()));

        minusButton_.interactable = currentCount_ > minCount;
        plusButton_.interactable = currentCount_ < maxCount_;
    }

    private void updateCountLabel(Text countLabel, int availableCount)
    {
        countLabel.text = "x" + currentCount_;
        if (currentCount_ <= availableCount)
        {
            countLabel.color = new Color(102f / 255f, 53f / 255f, 0f);
        }
        else
        {
            countLabel.color = new Color(1f, 0f, 0f);
        }
    }

    public void plusButtonPressed()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();
        if (currentCount_ < maxCount_)
        {
            currentCount_++;
            updatePopUpValues();
        }
    }

    public void minusButtonPressed()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();
        currentCount_--;
        updatePopUpValues();
    }

    public void closeButtonPressed()
    {
        SoundManager.sharedSoundManager().playCancelEffect();
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
    }

    /// <summary>
    /// With enough hooks and baits the boat leaves at once; otherwise the resource checker offers
    /// to buy the missing ones and answers through resourceNeededCallback.
    /// </summary>
    public void confirmButtonPressed()
    {
        SoundManager.sharedSoundManager().playButtonTapMusic();
        SCResourceChecker resourceChecker = new SCResourceChecker(this);
        SCMainController.sharedMainController().showResourceNeedOnCollide = true;

        SCGameConstants gameConstants = SCGameConstants.sharedGameConstants();
        ELMap neededItems = new ELMap();
        neededItems.setKeyValue(gameConstants.getHookKey(), new ELInt(currentCount_));
        neededItems.setKeyValue(gameConstants.getBaitKey(), new ELInt(currentCount_));

        if (resourceChecker.checkResourcesAvailablity(neededItems, ELLocaleManager.EL_LOCAL_VALUE_CHAR("MESSAGE_NOT_ENOUGH_HOOK_BAIT")))
        {
            startFishing();
            SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
        }
    }

    /// <summary>
    /// The popup is removed first either way; the boat leaves only when the missing items were
    /// bought.
    /// </summary>
    public override void resourceNeededCallback(bool result, int gemUsed)
    {
        SCGameState.sharedGameState().getPopUpManager().removeCurrentPopUp();
        if (result)
        {
            startFishing();
        }
    }

    private void startFishing()
    {
        SCGameConstants gameConstants = SCGameConstants.sharedGameConstants();
        StartCoroutine(SCGameState.sharedGameState().GetDockManager().startProcessing(gameConstants.getHookKey(), gameConstants.getBaitKey(), currentCount_));
    }
}
