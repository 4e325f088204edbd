using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown when the player reaches a new level: the level, its coin and gem rewards (granted by
/// SCLevelController) and the list of items the level unlocks.
/// </summary>
public class SCLevelUpPopup : SCBasePopUp, IEnhancedScrollerDelegate
{
    public static SCLevelUpPopup instance;

    public EnhancedScroller scroller;

    [SerializeField]
    private SCLevelUpCell cellViewPrefab;
    [SerializeField]
    private Text titleLabel_;
    [SerializeField]
    private Text levelLabel_;
    [SerializeField]
    private Text coinsLabel_;
    [SerializeField]
    private Text gemsLabel_;
    [SerializeField]
    private Text continueButtonLabel_;

    private ELArray unlockedItems_ = new ELArray();

    /// <summary>
    /// The scroller asks this instance for its cells, so it must be set before any ReloadData call.
    /// </summary>
    void Awake()
    {
        instance = this;
        scroller.Delegate = this;
    }

    /// <summary>
    /// Fills the popup for newLevel. When several levels were gained at once (fromLevel below
    /// newLevel - 1), the rewards and unlocks of every level after fromLevel are shown together.
    /// </summary>
    public SCLevelUpPopup getInstance(int newLevel, int fromLevel)
    {
        int firstLevel = (fromLevel > 0 && fromLevel < newLevel) ? fromLevel + 1 : newLevel;

        SCLevelManager levelManager = SCLevelManager.sharedSCLevelManager(true);
        int coins = 0;
        int gems = 0;
        unlockedItems_ = new ELArray();
        for (int level = firstLevel; level <= newLevel; level++)
        {
            coins += levelManager.getRewardCoinsForLevel(level);
            gems += levelManager.getRewardBucksForLevel(level);

            ELMap levelItems = levelManager.getUnlockedDtoItemsForLevelR(level);
            if (levelItems != null)
            {
                ELArray items = levelItems.getAllValuesN();
                for (int i = 0; i < items.count(); i++)
                {
                    unlockedItems_.addValue(items.getValueAtIndex(i));
                }
            }
        }

        titleLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("LEVEL_UP_TITLE");
        continueButtonLabel_.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("LEVEL_UP_CONTINUE");
        levelLabel_.text = "" + newLevel;
        coinsLabel_.text = "" + coins;
        gemsLabel_.text = "" + gems;

        SoundManager.sharedSoundManager(true).playLevelUpEffect();
        return this;
    }

    public void continueButtonPressed()
    {
        SoundManager.sharedSoundManager(true).playButtonTapMusic();
        Constants.LEVEL_UP_SHOWING = false;
        SCGameState.sharedGameState(true).getPopUpManager().removeCurrentPopUp();
    }

    #region Cell methods
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return unlockedItems_.count();
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row has a fixed height of 150.
        return 150;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        SCLevelUpCell cell = scroller.GetCellView(cellViewPrefab) as SCLevelUpCell;
        cell.updateCell((SCLevelUpCellInfo)unlockedItems_.getValueAtIndex(dataIndex));
        return cell;
    }
    #endregion
}
