/*
 * Fills a two-slot reward cell in which each slot shows an icon and a "+count" label. An empty key
 * hides that slot by disabling its background image. The static instance is set in Start, and
 * getInstance hands it out to callers. The key decides which of the three counts a slot shows and
 * where its icon is loaded from.
 */
using System;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class SCInAppCustomCell : EnhancedScrollerCellView
{
    [SerializeField]
    private Image cellOneBg_;

    [SerializeField]
    private Image spItemOne_;

    [SerializeField]
    private Text itemOneName_;

    [SerializeField]
    private Text itemOneCount_;

    [SerializeField]
    private Image cellTwoBg_;

    [SerializeField]
    private Image spItemTwo_;

    [SerializeField]
    private Text itemTwoName_;

    [SerializeField]
    private Text itemTwoCount_;

    private static SCInAppCustomCell instance;

	private void Start()
	{
		instance = this;
    }

	/// <summary>
	/// Returns the cell whose Start ran last and hides both name labels on every call; before any
	/// Start has run, the static field is still null.
	/// </summary>
	public static SCInAppCustomCell getInstance()
    {
        instance.itemOneName_.enabled = false;
        instance.itemTwoName_.enabled = false;
        return instance;
	}

    /// <summary>
    /// Key "large_gem_icon" shows the gem count with the gem icon, and "2_2_1" shows the coin count
    /// with the coin icon. Any other key shows pCount with that key's thumbnail. Example:
    /// itemTwoKey "2_2_1" with coins 250 gives "+250".
    /// </summary>
    public void updateCell(String itemOneKey, String itemTwoKey, int pCount, int gems, int coins)
    {
        if (!itemOneKey.Equals(""))
        {
            int iCount = 0;

            Sprite itemIcon = null;
            if(itemOneKey == "large_gem_icon")
                {
                int gemCount = gems;
                iCount = gemCount;
                itemIcon = SCUtil.LoadSprite("Common/large_gem_icon");
                    
            }
            else if(itemOneKey.Equals("2_2_1"))
                    {
                        int coinCount = coins;
                        iCount =coinCount;
                        itemIcon = SCUtil.LoadSprite("Common/large_coin_icon");
                    }
            else
                    {
                iCount = pCount;
                        itemIcon = SCUtil.LoadSprite(SCUtil.getThumnailImagePath(itemOneKey));
                    }

            spItemOne_.sprite = itemIcon;

            string itemCountString = string.Format("+{0}", iCount);
            itemOneCount_.text = itemCountString;
            cellOneBg_.enabled = true;
        }
        else
        {
            // Only the background is disabled; the icon and count keep whatever values they held
            // before.
            cellOneBg_.enabled = false;
        }


        if (!itemTwoKey.Equals(""))
        {
            Sprite itemIcon = null;
            int iCount = 0;
            if (itemTwoKey == "large_gem_icon")
            {
                int gemCount = gems;
                iCount = gemCount;
                itemIcon = SCUtil.LoadSprite("Common/large_gem_icon");

            }
            else if (itemTwoKey == "2_2_1")
            {
                int coinCount = coins;
                iCount = coinCount;
                itemIcon = SCUtil.LoadSprite("Common/large_coin_icon");
            }
            else
            {
                iCount = pCount;
                itemIcon = SCUtil.LoadSprite(SCUtil.getThumnailImagePath(itemTwoKey));
            }

            spItemTwo_.sprite = itemIcon;
            string itemCountString = string.Format("+{0}", iCount);
            itemTwoCount_.text = itemCountString;
            cellTwoBg_.enabled = true;
        }
        else
        {
            cellTwoBg_.enabled = false;
        }
    }

    private void completedAnimationSequenceNamed(char name)
	{
	}

	private void playAnimation(char animationSequenceName, float duration)
	{
	}
}
