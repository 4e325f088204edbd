/*
 * A singleton output slot. While empty it shows the localized empty label; renderOutputItemTexture
 * records an item key and swaps the label for its thumbnail, and showOutputSlotItemInfo opens the
 * descriptive info box only once a key is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SCOutputSprite : MonoBehaviour
{
    public static SCOutputSprite Instance;

    private string outPutItemKey = "";

    [SerializeField]
    private Image outputSprite;
    [SerializeField]
    private Image outputItemImage;
    [SerializeField]
    private Text outputLabel;

    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Clears the key and restores the label but leaves its text unchanged. Unity also calls a
    /// method named Reset in the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        this.outPutItemKey = "";
        this.outputItemImage.enabled = false;
        this.outputLabel.enabled = true;
    }

    /// <summary>
    /// Refreshes this object's label, then returns the static Instance, which may be a different
    /// object.
    /// </summary>
    public SCOutputSprite getInstance()
    {
        updateLabels();
        return SCOutputSprite.Instance;
    }

    public void updateLabels()
    {
        this.outputLabel.text = ELLocaleManager.EL_LOCAL_VALUE_CHAR("EMPTY_TEXT");
    }

    public void showOutputSlotItemInfo(int boostFactor = 1)
    {
        if (this.outPutItemKey.Equals(""))
        {
            return;
        }
        SCControlLayer.sharedControlLayer().showInformationBox(this.outPutItemKey, base.transform.position, kInformationView.kDescriptiveView, boostFactor);
    }

    public void renderOutputItemTexture(string itemKey)
    {
        this.outPutItemKey = itemKey;
        this.outputLabel.enabled = false;
        this.outputItemImage.enabled = true;
        string thumnailImagePath = SCUtil.getThumnailImagePath(itemKey);
        this.outputItemImage.sprite = SCUtil.LoadSprite(thumnailImagePath);
    }
}
