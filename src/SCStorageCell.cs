/*
 * Scroller cell showing up to three storage items side by side. updateCell stores each item with
 * its meta id, count and thumbnail, or hides that slot's image, background and label when the item
 * is null. A touch records the selected column, enlarges its icon and shows an information box for
 * that slot's meta key. HideInformationBox reverses both, and cellclicked opens the sale layer for
 * the selected key.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class SCStorageCell : EnhancedScrollerCellView {

	private string metaKey1;
	private string metaKey2;
	private string metaKey3;
	private kSelectedColumn selectedColumn;
	private SCStorageItemModel storageCellItem1;
	private SCStorageItemModel storageCellItem2;
	private SCStorageItemModel storageCellItem3;
	
	[SerializeField] GameObject item1_bg;
	[SerializeField] GameObject item2_bg;
	[SerializeField] GameObject item3_bg;

	[SerializeField] Image item1_image;
	[SerializeField] Image item2_image;
	[SerializeField] Image item3_image;
	[SerializeField] Text item1_countLabel;
	[SerializeField] Text item2_countLabel;
	[SerializeField] Text item3_countLabel;

	
	public SCStorageCell getInstance()
	{
		return this;
	}
	
	/// <summary>
	/// Columns 1 and 2 map to their own keys; any other column value falls through to metaKey3.
	/// </summary>
	private string getMetaKey()
	{
		if(selectedColumn == kSelectedColumn.kColumn1)
		{
			return metaKey1;
		}
		else if(selectedColumn == kSelectedColumn.kColumn2)
		{
			return metaKey2;
		}
		else
		return metaKey3;
		
		
	}
	
	private bool isThirdItemSelected()
	{
		if(selectedColumn == kSelectedColumn.kColumn3)
		{
			return true;
		}
		else
		return false;

	}
	/// <summary>
	/// Uses the same fallback as getMetaKey, so any other column scales item3_image. true enlarges
	/// it to 1.1 and false restores it to 1.
	/// </summary>
	public void cellIconScaleUp(bool flag)
	{
		Image spriteToZoom = null;
		if(selectedColumn == kSelectedColumn.kColumn1)
		{
			spriteToZoom = item1_image;

		} else if(selectedColumn == kSelectedColumn.kColumn2)
		{
			spriteToZoom = item2_image;

		} else
		{
			spriteToZoom = item3_image;

		}
		
		if(flag)
		{
			spriteToZoom.transform.localScale = new Vector3(1.1f,1.1f,1.1f);

		}
		else{
			spriteToZoom.transform.localScale = Vector3.one;

		}
		spriteToZoom = null;
	}
	
	
	/// <summary>
	/// Touch indices are zero-based here: 0, 1 and 2 select columns 1, 2 and 3, and any other value
	/// changes nothing. The column must be set before getMetaKey and the scaling run, since both
	/// read it.
	/// </summary>
	public void cellIconTouched(int ItemNoTouched)
	{
		switch(ItemNoTouched)
		{
		case 0:
			selectedColumn = kSelectedColumn.kColumn1;
			cellIconScaleUp(true);
			SCControlLayer.sharedControlLayer().showInformationBox(getMetaKey(), transform.position, kInformationView.kDescriptiveView, 1);
			
			break;
		case 1:
			selectedColumn = kSelectedColumn.kColumn2;
			SCControlLayer.sharedControlLayer().showInformationBox(getMetaKey(), transform.position, kInformationView.kDescriptiveView, 1);
			cellIconScaleUp(true);
			break;
			
		case 2:
			selectedColumn = kSelectedColumn.kColumn3;
			SCControlLayer.sharedControlLayer().showInformationBox(getMetaKey(), transform.position, kInformationView.kDescriptiveView, 1);
			
			cellIconScaleUp(true);
			break;
			
		}
		
		
	}

	/// <summary>
	/// Uses the column left by the most recent touch; the sale layer gets the storage popup
	/// instance and that key.
	/// </summary>
	public void cellclicked(){
		SCItemSaleLayer.getInstance(SCStoragePopUp.Instance,getMetaKey());
	}
	
	public void HideInformationBox()
	{
		cellIconScaleUp(false);
		SCControlLayer.sharedControlLayer().hideInformationBox();
		
	}
	
	/// <summary>
	/// Each slot is filled or hidden on its own. A meta key is only written for a non-null item, so
	/// a slot left empty keeps the key from whatever the cell showed before the scroller reused it.
	/// </summary>
	public void updateCell(SCStorageItemModel storageItem1,SCStorageItemModel storageItem2,SCStorageItemModel storageItem3)
	{
		storageCellItem1 = storageItem1;
		storageCellItem2 = storageItem2;
		storageCellItem3 = storageItem3;
        if(storageItem1 != null)
		{
			metaKey1 = storageItem1.getMetaId();
			item1_countLabel.text = storageItem1.getCount().ToString();
			
			string imagePath = SCUtil.getThumnailImagePath(storageItem1.getMetaId());
			
			// An empty thumbnail path keeps the sprite already on the image instead of loading a
			// new one.
			if(imagePath != "")
			{   
				item1_image.sprite = SCUtil.LoadSprite(imagePath);
			}
			
			item1_image.enabled = true;
			item1_bg.SetActive(true);
			item1_countLabel.enabled = true;
		}
		else
		{
			item1_image.enabled = false;
			item1_bg.SetActive(false);
			item1_countLabel.enabled = false;
		}
		
		
		if(storageItem2 != null)
		{
			metaKey2 = storageItem2.getMetaId();
			item2_countLabel.text = storageItem2.getCount().ToString();
			
			string imagePath = SCUtil.getThumnailImagePath(storageItem2.getMetaId());


			if(imagePath != "")
			{
				item2_image.sprite = SCUtil.LoadSprite(imagePath);
			}
			
			item2_image.enabled = true;
			item2_bg.SetActive(true);
			item2_countLabel.enabled = true;
		}
		else
		{
			item2_image.enabled = false;
			item2_bg.SetActive(false);
			item2_countLabel.enabled = false;
		}
		
		
		if(storageItem3 != null)
		{
			metaKey3 = storageItem3.getMetaId();
			item3_countLabel.text = storageItem3.getCount().ToString();
			
			string imagePath = SCUtil.getThumnailImagePath(storageItem3.getMetaId());


			if(imagePath != "")
			{
				item3_image.sprite = SCUtil.LoadSprite(imagePath);
			}
			
			item3_image.enabled = true;
			item3_bg.SetActive(true);
			item3_countLabel.enabled = true;
		}
		else
		{
			item3_image.enabled = false;
			item3_bg.SetActive(false);
			item3_countLabel.enabled = false;
		}
		
	}
	
}
