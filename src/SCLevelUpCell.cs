using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// List cell of the level-up screen for one item the new level unlocks or allows more of.
/// </summary>
public class SCLevelUpCell : EnhancedScrollerCellView
{
    [SerializeField]
    private Image itemImage_;
    [SerializeField]
    private Text nameLabel_;
    [SerializeField]
    private Text countLabel_;
    [SerializeField]
    private GameObject newItemBadge_;

    /// <summary>
    /// A count of 0 (an item that is only new) hides the count.
    /// </summary>
    public void updateCell(SCLevelUpCellInfo info)
    {
        itemImage_.sprite = SCUtil.LoadSprite(info.getFilePath());
        nameLabel_.text = info.getName();
        countLabel_.text = "+" + info.getCount();
        countLabel_.enabled = info.getCount() > 0;
        newItemBadge_.SetActive(info.getIsNewItem());
    }
}
