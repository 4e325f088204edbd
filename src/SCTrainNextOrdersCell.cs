/*
 * Shows up to three upcoming order items as thumbnails and shows an information box for the one
 * that is tapped. The first instance is kept across scene loads as the shared cell. updateCell
 * stores the three item keys and hides any image whose key is empty. A pointer press picks a key
 * from the name of the element under the pointer.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SCTrainNextOrdersCell : MonoBehaviour, IPointerDownHandler
{
	private static SCTrainNextOrdersCell orderCell_;

	private string selectedKey_;

	private string item1Key_;

	private string item2Key_;

	private string item3Key_;

	public Image item1_image;

	public Image item2_image;

	public Image item3_image;

	public bool init()
	{
		return true;
	}

	public SCTrainNextOrdersCell()
	{
		item1Key_ = "";
		item2Key_ = "";
		item3Key_ = "";
		selectedKey_ = "";
	}

	private void Awake()
	{
		// Duplicates are destroyed, and DontDestroyOnLoad keeps the kept instance alive across
		// scene loads.
		if (orderCell_ == null)
		{
			orderCell_ = this;
		}
		else if (orderCell_ != this)
		{
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}

	public static SCTrainNextOrdersCell getInstance()
	{
		return orderCell_;
	}

	public void cellIconScaleDown(bool flag)
	{
		if (selectedKey_ == item1Key_)
		{
			Sprite item1iconSprite = item1_image.sprite;
		}
		else if (selectedKey_ == item2Key_)
		{
			Sprite item2iconSprite = item2_image.sprite;
		}
		else
		{
			Sprite item3iconSprite = item3_image.sprite;
		}
	}

	public bool cellIconTouched(Vector2 touchLocation)
	{
		return true;
	}

	/// <summary>
	/// Clears keys and sprites but leaves each image's enabled state as it was.
	/// </summary>
	public void emptyItems()
	{
		item1Key_ = "";
		item2Key_ = "";
		item3Key_ = "";
		item1_image.sprite = null;
		item2_image.sprite = null;
		item3_image.sprite = null;
	}

	public void updateCell(string key1, string key2, string key3)
	{
		item1Key_ = key1;
		item2Key_ = key2;
		item3Key_ = key3;
		SCControlLayer.sharedControlLayer(true).hideInformationBox(false);
		// An empty key hides that slot's image rather than showing a blank one.
		if (item1Key_ != "")
		{
			item1_image.enabled = true;
			string thumnailPath1 = SCUtil.getThumnailImagePath(item1Key_);
			item1_image.sprite = Resources.Load<Sprite>(thumnailPath1);
		}
		else
		{
			item1_image.enabled = false;
		}
		if (item2Key_ != "")
		{
			item2_image.enabled = true;
			string thumnailPath2 = SCUtil.getThumnailImagePath(item2Key_);
			item2_image.sprite = Resources.Load<Sprite>(thumnailPath2);
		}
		else
		{
			item2_image.enabled = false;
		}
		if (item3Key_ != "")
		{
			item3_image.enabled = true;
			string thumnailPath3 = SCUtil.getThumnailImagePath(item3Key_);
			item3_image.sprite = Resources.Load<Sprite>(thumnailPath3);
		}
		else
		{
			item3_image.enabled = false;
		}
	}

	/// <summary>
	/// Returns the first key matching the selection; if it matches neither of the first two,
	/// item3Key_ is returned whatever the selection is.
	/// </summary>
	public string getSelectedItemKey()
	{
		if (selectedKey_ == item1Key_)
		{
			return item1Key_;
		}
		if (selectedKey_ == item2Key_)
		{
			return item2Key_;
		}
		return item3Key_;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		string name = eventData.pointerEnter.name;
		Transform elemTransform = eventData.pointerEnter.transform;
		SCControlLayer.sharedControlLayer(true).hideInformationBox(false);
		// Reset on each press, so a tap on any element other than "Item1", "Item2" or "Item3"
		// clears the selection.
		selectedKey_ = "";
		if (name.Equals("Item1"))
		{
			selectedKey_ = item1Key_;
		}
		else if (name.Equals("Item2"))
		{
			selectedKey_ = item2Key_;
		}
		else if (name.Equals("Item3"))
		{
			selectedKey_ = item3Key_;
		}
		else if (name.Equals("CellsBg"))
		{
			SCControlLayer.sharedControlLayer(true).hideInformationBox(false);
		}
		// A slot whose key is empty shows no information box even when tapped.
		if (!selectedKey_.Equals(""))
		{
			SCControlLayer.sharedControlLayer(true).showInformationBox(selectedKey_, elemTransform.position, kInformationView.kDescriptiveView, 1);
		}
	}
}
