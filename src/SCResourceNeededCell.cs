/*
 * Scroller cell for one required resource. updateCell stores the info and shows an icon plus an "x
 * N" count label, or hides both on null. cellIconTouched records a column from indices 1 to 3, but
 * only column 1 maps back to the stored info.
 */
using UnityEngine;
using UnityEngine.UI;


public class SCResourceNeededCell : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
{
	/// <summary>
	/// Set by the first cell to wake; later cells leave it as it is.
	/// </summary>
	public static SCResourceNeededCell Instance;
	private kSelectedColumn selectedColumn;
	private SCResourceNeededInfo resourceCellItem1;
	
	[SerializeField] Image item1_image;
	[SerializeField] Text item1_countLabel;

	
	void Awake()
	{
		
		if(Instance == null)
			Instance = this;
	}

	public SCResourceNeededCell getInstance()
	{
		return Instance;
	}
	

	/// <summary>
	/// true shrinks the selected icon to 0.6 scale, and false restores it to 1.
	/// </summary>
	private void cellIconScaleDown(bool flag)
	{
		Image spriteToZoom = null;
		if(selectedColumn == kSelectedColumn.kColumn1)
		{
			spriteToZoom = item1_image;
		}
		
		if(flag)
		{
			spriteToZoom.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
		}
		else
		{
			spriteToZoom.transform.localScale = new Vector3(1,1,1);
		}
		spriteToZoom = null;
	}

	public void cellIconTouched(int index)
	{
		if(index == 1)
		{
			selectedColumn = kSelectedColumn.kColumn1;
		}
		else if(index == 2)
		{
			selectedColumn = kSelectedColumn.kColumn2;
		}
		else if(index == 3)
		{
			selectedColumn = kSelectedColumn.kColumn3;
		}
	}

	private SCResourceNeededInfo getSelectedResourceInfo()
	{
		if(selectedColumn == kSelectedColumn.kColumn1)
		{
			return resourceCellItem1;
		}
		else
		return null;
	}
	
	public void updateCell(SCResourceNeededInfo resourceItem1)
	{
		resourceCellItem1= resourceItem1;
		if(resourceItem1 != null)
		{
			item1_countLabel.GetComponent<Text>().enabled = true;
			item1_image.enabled = true;
			item1_countLabel.text = "x "+resourceItem1.getRequireItemCount();
			
			// The coin icon is the default. The voucher store key switches to the gift tag icon,
			// "2_2_1" keeps the coin, and any other key uses its thumbnail path.
			string imagePath = "Common/large_coin_icon";
			string imageKey = resourceItem1.getRequireItemKey();
			if(imageKey.Equals(Constants.STRING_VOUCHER_STORE_KEY))
			{
				imagePath = "gift_tag_icon";
			}
            else if( !imageKey.Equals( "2_2_1" ) ) 
			{
				imagePath = SCUtil.getThumnailImagePath(imageKey); 
			}
			
			item1_image.sprite = SCUtil.LoadSprite(imagePath);

		} else
		{
			item1_image.enabled = false;
			item1_countLabel.GetComponent<Text>().enabled = false;
		}

	}
	
}
